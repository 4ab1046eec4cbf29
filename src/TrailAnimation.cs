using UnityEngine;

public class TrailAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
	
    // Update is called once per frame
    void Update ()
    {
    }

    public void Initialize()
    {
		//表示状態にしておく
		iTween.FadeTo(gameObject, iTween.Hash("alpha",1,"time",0.0f ,"delay",0.00f));
    }
	
	//非表示にする
	public void DisAppear()
	{
		// Fades out over 0.3 s; DisAppearEnd runs after.
		iTween.FadeTo(gameObject, iTween.Hash("alpha",0,"time",0.30f ,"delay",0.00f
		                                      ,"easetype", iTween.EaseType.easeOutSine
		                                      ,"oncomplete", "DisAppearEnd"));
	}
	
	//消え終わり
	public void DisAppearEnd()
	{
	}
}
