/*
 * Front for the free gacha page that hands show, hide and reset to the GachaCommonShowHide on the
 * same object. Initialize finds the point label, gacha button and back button by name, locks
 * scroll dragging and then hides the page. The point setter writes to that label, so it needs
 * Initialize first.
 */
using UnityEngine;

public class FreeGachaComponent : MonoBehaviour
{
	/*! 説明
	 * 	ガシャメインページクラス
	 * 
	 */

	private GameObject freegacyapoint;				//myポイント
	private GameObject freegacyaBtn;				//ガチャを回すイメージ
	private GameObject backBtn;						//ガチャトップに戻るボタン
	public GameObject scrollView;
	
	private int _freegacyapointnum;					//ガチャ一回分
	private int _freegachafee;						//ガチャ一回分

	public GachaCommonShowHide commonshowhide_cs;
	public UISprite currentpoint_cs;
	
	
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
		freegacyapoint = GameObject.Find("Freepoint");
		freegacyaBtn = GameObject.Find("FreeGachaButton");
		backBtn = GameObject.Find("BackButton");

		scrollView.GetComponent<UIDraggablePanel>().enabled = false;

		// Replaces any Inspector-assigned value with the component on this object.
		commonshowhide_cs = gameObject.GetComponent<GachaCommonShowHide>();
		commonshowhide_cs.InitSetting();

		Reset();
	}

	public void Reset()
	{
		commonshowhide_cs.ReSetting();
	}

	public void ObjectDestory()
	{
		commonshowhide_cs.ObjectDestory();
		commonshowhide_cs = null;

		currentpoint_cs = null;
	
		Destroy(freegacyapoint);
		Destroy(freegacyaBtn);
		Destroy(backBtn);
		
		Destroy(this);
	}

	//フェードイン
	public void FadeIn(double time = 0,double delay = 0)
	{
		commonshowhide_cs.FadeIn(time,delay);
	}
	
	//フェードアウト
	public void FadeOut(double time = 0,double delay = 0)
	{
		commonshowhide_cs.FadeOut(time,delay);
	}  
	
	public void SetBtn(bool type)
	{
	}

	public int freegacyapointnum
	{
		get
		{
			return _freegacyapointnum;
		}
		set 
		{
			_freegacyapointnum = value;		
			// N0 adds group separators and no decimals, so 12345 shows as "12,345" under a culture
			// that groups with commas.
			freegacyapoint.GetComponent<UILabel>().text = string.Format("{0:N0}", _freegacyapointnum);
		}
	}
	public int freegachafee
	{
		set 
		{
			_freegachafee = value;
		}
	}
}
