/*
 * Background strip that is shown at once and slid vertically with iTween. A texttype of 1 uses the
 * upper positions (y 290 in, 182 out), and any other value uses the lower ones (y -326 in, -201
 * out).
 */
using UnityEngine;

public class FlickBG : MonoBehaviour
{
	private	UISprite	uisprite;

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void Initialize(int texttype)
	{
		uisprite = gameObject.GetComponent<UISprite>();
		uisprite.alpha = 0;
		uisprite.width = 320;
		uisprite.height = 485;
	}

	public void FadeIn(double time, double delay, int texttype)
	{
		// Alpha jumps straight to 1; only the position is tweened, over a fixed 0.25 s.
		uisprite.alpha = 1;
		if(texttype == 1)
		{
			iTween.MoveTo(gameObject, iTween.Hash("y",290,"time",0.25f,"delay",delay,"islocal",true));
		}else{
			iTween.MoveTo(gameObject, iTween.Hash("y",-326,"time",0.25f,"delay",delay,"islocal",true));
		}
	}
	
	public void FadeOut(double time, double delay, int texttype)
	{
		if(texttype == 1)
		{
			// The fade-out is a 0.3 s move that leaves alpha at 1.
			iTween.MoveTo(gameObject, iTween.Hash("y",182,"time",0.3f,"delay",delay,"islocal",true));
		}else{
			iTween.MoveTo(gameObject, iTween.Hash("y",-201,"time",0.3f,"delay",delay,"islocal",true));
		}
	}
	
	void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}
	
	
	
}
