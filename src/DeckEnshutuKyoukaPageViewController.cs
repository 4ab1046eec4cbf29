using UnityEngine;

/// <summary>
/// The page that plays the enhance animation (SpriteStudio sprites s0 to s2; DeckViewController
/// dresses them with the cards). When s1 has played once, the result page follows.
/// </summary>
public class DeckEnshutuKyoukaPageViewController : DeckPageViewController
{
	public Camera cam;

	public SsSprite s0;
	public SsSprite s1;
	public SsSprite s2;

	public bool isPlaying;

	private bool initialized;

	/// <summary>
	/// Does nothing before Initialize.
	/// </summary>
	override public void Show()
	{
		if (!initialized) return;
		cam.gameObject.SetActive(true);
		cam.enabled = true;
		foreach (SsSprite s in new SsSprite[] { s0, s1, s2 })
		{
			s.gameObject.SetActive(true);
			s.PlayCount = 1;
			s.AnimFrame = 0f;
			s.UpdateAlways();
			s.Play();
		}
		s1.AnimationFinished = OnAnimationFinished;
		isPlaying = true;
	}

	private void OnAnimationFinished(SsSprite sprite)
	{
		if (isPlaying)
		{
			deckview.CreateOnCompleteKyoukaResult();
		}
	}

	/// <summary>
	/// Also runs from Awake, before Initialize.
	/// </summary>
	override public void Hide()
	{
		s0.gameObject.SetActive(false);
		s1.gameObject.SetActive(false);
		s2.gameObject.SetActive(false);
		isPlaying = false;
		cam.gameObject.SetActive(false);
		cam.enabled = false;
	}

	/// <summary>
	/// The camera stays off until Show.
	/// </summary>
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
