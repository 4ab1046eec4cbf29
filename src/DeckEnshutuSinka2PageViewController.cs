using UnityEngine;

/// <summary>
/// The second part of the evolution animation: s5 shows the evolved card (DeckViewController
/// puts its art on s5's materials and follows its frames), with a caption that goes and the
/// weapon's evolution line that comes.
/// </summary>
public class DeckEnshutuSinka2PageViewController : DeckPageViewController
{
	public Camera cam;
	public SsSprite s5;
	public UILabel label_text;   // the caption over the animation
	public UILabel label_serif;  // the evolved weapon's line

	private bool initialized;

	/// <summary>
	/// Does nothing before Initialize.
	/// </summary>
	override public void Show()
	{
		if (!initialized) return;
		cam.gameObject.SetActive(true);
		cam.enabled = true;
		s5.gameObject.SetActive(true);
		s5.AnimFrame = 0f;
		s5.UpdateAlways();
		s5.Play();
		label_text.gameObject.SetActive(true);
		label_serif.text = string.Empty;
		label_serif.gameObject.SetActive(false);
	}

	override public void Hide()
	{
		s5.gameObject.SetActive(false);
		label_text.gameObject.SetActive(false);
		label_serif.gameObject.SetActive(false);
		cam.gameObject.SetActive(false);
		cam.enabled = false;
	}

	public void HideLabelText()
	{
		label_text.gameObject.SetActive(false);
	}

	public void ShowSerif(string serif)
	{
		label_serif.text = serif;
		label_serif.gameObject.SetActive(true);
	}

	public override void Initialize()
	{
		initialized = true;
		cam.enabled = false;
		cam.gameObject.SetActive(false);
	}

	void Awake()
	{
		Hide();
	}
}
