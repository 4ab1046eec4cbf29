/*
 * Plays the SS animation that runs before the evolution effect, on a page driven by the deck view.
 * Awake hides every sprite and the camera, and Initialize marks the page ready while keeping the
 * camera off. Show does nothing until Initialize has run. Show rewinds and starts the sprites,
 * then listens for a user-data key on the "user_data" part of s4. The first such key while playing
 * hands over to deckview.CreateSinkaAnimation2, and Hide blocks that handover by clearing
 * isPlaying.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/**
 * シンカ演出の前に流すSS演出を表示するページ
 */
public class DeckEnshutuSinkaPageViewController : DeckPageViewController
{
    public GameObject node;
    public Camera cam;

    public SsSprite s0;
    public SsSprite s1;
    public SsSprite s2;
    public SsSprite s3;
    public SsSprite s4;

    void Start ()
    {

    }

    void Update ()
    {

    }

    public bool isPlaying;

    /// <summary>
    /// Set by Initialize and never cleared; Show returns early while it is false.
    /// </summary>
    private bool initiaized;

    /// <summary>
    /// Destroys each referenced component together with its GameObject, then drops the reference.
    /// </summary>
    void OnDestroy ()
    {
        if (initialVisibleDict != null) {
            initialVisibleDict = null;
        }
        if (cam != null) {
            GameObject.Destroy (cam);
            GameObject.Destroy (cam.gameObject);
            cam = null;
        }
        if (node != null) {
            GameObject.Destroy (node);
            GameObject.Destroy (node.gameObject);
            node = null;
        }
        if (s0 != null) {
            GameObject.Destroy (s0);
            GameObject.Destroy (s0.gameObject);
            s0 = null;
        }
        if (s1 != null) {
            GameObject.Destroy (s1);
            GameObject.Destroy (s1.gameObject);
            s1 = null;
        }
        if (s2 != null) {
            GameObject.Destroy (s2);
            GameObject.Destroy (s2.gameObject);
            s2 = null;
        }
        if (s3 != null) {
            GameObject.Destroy (s3);
            GameObject.Destroy (s3.gameObject);
            s3 = null;
        }
        if (s4 != null) {
            GameObject.Destroy (s4);
            GameObject.Destroy (s4.gameObject);
            s4 = null;
        }
    }

	override public void Show ()
	{
		if (!initiaized == true) {
			// Initialize()が済んでいない状態で呼ばれた場合は何もしない
			return;
		}
        s0.gameObject.SetActive (true);
        s1.gameObject.SetActive (true);
        s2.gameObject.SetActive (true);
        s3.gameObject.SetActive (true);
        s4.gameObject.SetActive (true);

        cam.gameObject.SetActive (true);
        cam.enabled = true;

        // Only s0, s1, s2 and s4 are rewound to frame 0 and played; s3 is just activated.
        s4.AnimFrame = 0f;

        s0.AnimFrame = 0f;
        s1.AnimFrame = 0f;
        s2.AnimFrame = 0f;
        s0.UpdateAlways ();
        s1.UpdateAlways ();
        s2.UpdateAlways ();
                
        s4.UpdateAlways ();

        s0.Play ();
        s1.Play ();
        s2.Play ();        

        s4.Play ();
        isPlaying = true;

        SsPart spartn = s4.GetPart ("user_data");

        // Removing the handler before adding it keeps a single subscription when Show is called
        // again, so one key cannot trigger the handover twice.
        spartn.OnUserDataKey -= OnUserDataKeyEvent_WhiteOutComplete;
        spartn.OnUserDataKey += OnUserDataKeyEvent_WhiteOutComplete;

		return;
	}

    /// <summary>
    /// SSがホワイトアウトが完了したタイミングでイベントを発火する
    /// </summary>
    /// <param name="part"></param>
    /// <param name="value"></param>
    void OnUserDataKeyEvent_WhiteOutComplete (SsPart part, SsAttrValueInterface value)
    {
        // Hide clears isPlaying, so a key that arrives after hiding is ignored. The handler also
        // unsubscribes itself, so the next animation is created once per Show.
        if (isPlaying) {
            part.OnUserDataKey -= OnUserDataKeyEvent_WhiteOutComplete;
            this.deckview.CreateSinkaAnimation2();
        }
	}

	override public void Hide ()
	{
        s0.gameObject.SetActive (false);
        s1.gameObject.SetActive (false);
        s2.gameObject.SetActive (false);
        s3.gameObject.SetActive (false);
        s4.gameObject.SetActive (false);

        isPlaying = false;

        cam.gameObject.SetActive (false);
        cam.enabled = false;

		if (initiaized == false) {
			return;
		}
	}

    private Dictionary<GameObject,bool> initialVisibleDict = new Dictionary<GameObject, bool>();

    public override void Initialize ()
    {
		if (initiaized == false) {
			initiaized = true;
			
		}
        this.cam.enabled = false;
        this.cam.gameObject.SetActive (false);

    }

    void Awake ()
    {
        Hide ();
    }
}
