/*
 * Scales parts of the game result screen to the screen's height-to-width ratio. It does this in
 * Awake, again in Start, and whenever the view's scale has drifted from 1.
 */
using UnityEngine;

public class GameResultDisplayScale : MonoBehaviour
{
	public GameObject btnblock_obj;
	public GameObject carddetailbtn_obj;
	public GameObject carddetail_obj;
	public GameObject charatext_obj;
	public GameObject getanimeeffect_obj;
	public GameObject new_getanienormal_obj;
	public GameObject new_getanimered_obj;
	public GameObject new_getanimerare_obj;
	public GameObject new_getanimesuper_obj;
	public GameObject resultdetailcard_obj;
	public GameObject resultcomponent_obj;

    public GameObject view;

    void Awake()
    {
        Resize();
    }

	// Use this for initialization
    void Start()
    {
        Resize();
    }

    /// <summary>
    /// Applies two thresholds on h / w. Above 1.56, the four get-animation objects go to 1.2. Above
    /// 1.6, the button block and effect go to 1.2 and the card detail goes to 2.2 instead of 2.
    /// 1080 x 1920 (≈1.78) meets both thresholds; 1536 x 2048 (≈1.33) meets neither.
    /// carddetailbtn_obj and resultcomponent_obj are written only in the lower branch.
    /// </summary>
    public void Resize()
    {
        int w = Screen.width;
        int h = Screen.height;
        // Casting both sides to float keeps the division from truncating to an integer.
        float ratio = (float) h / (float)w;


        view.transform.localScale = new Vector3(1f, 1f, 1f);

        if (ratio > 1.56f)
        {
            new_getanienormal_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            new_getanimered_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            new_getanimerare_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            new_getanimesuper_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
        }
        else {
            new_getanienormal_obj.transform.localScale = new Vector3(1f,1f,1f);
            new_getanimered_obj.transform.localScale = new Vector3(1f,1f,1f);
            new_getanimerare_obj.transform.localScale = new Vector3(1f,1f,1f);
            new_getanimesuper_obj.transform.localScale = new Vector3(1f,1f,1f);
        }

        if (ratio > 1.6f)
        {
		    Debug.Log(" ================== 結果リサイズ 1.5F ===================================");

		    btnblock_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		    getanimeeffect_obj.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		    carddetail_obj.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
        }
        else {
            Debug.Log(" ================== 結果リサイズ なし ===================================");

            btnblock_obj.transform.localScale = new Vector3(1f,1f,1f);
            carddetailbtn_obj.transform.localScale = new Vector3(1f,1f,1f);
            getanimeeffect_obj.transform.localScale = new Vector3(1f,1f,1f);
            resultcomponent_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            carddetail_obj.transform.localScale = new Vector3(2f, 2f, 2f);
        }

        Debug.Log("GameResuletScene : GetAnime scale = " + getanimeeffect_obj.transform.localScale);
    }

    /// <summary>
    /// Resize sets the view's scale back to 1, so any other change to its x scale is undone on the
    /// next frame and the layout is reapplied.
    /// </summary>
    void Update()
    {
        if (view.transform.localScale.x != 1f)
        {
            Resize();
        }
    }
}
