/*
 * Shows and hides a card detail screen by toggling its buttons and a floating status view, with no
 * tween: each fade method changes visibility at once and raises its event within the same call.
 * Initialize must run before FadeIn, because it looks up the RootManager whose
 * questTutorialFinished flag picks which button FadeIn shows. FadeIn is the entry from a gacha
 * result, with back and caption buttons, and FadeIn2 is the entry from a list, showing only the
 * list back button.
 */
using UnityEngine;

public class CardDetailComponent : MonoBehaviour 
{
	public delegate void onCompletedelegate();
	public event onCompletedelegate onCompleteDidFadeIn;					// フェードイン用イベント
	public event onCompletedelegate onCompleteDidFadeOut;					// フェードアウト用イベント
	
	public GameObject morebtn_obj;
	public GameObject carddetailbackbtn_obj;
	public GameObject listbackbtn_obj;
	public GameObject tutorialdomybtn_obj;
	public GameObject captionbtn_obj;
	private RootManager root;
	
	private Vector3 returnBtnVec;
	
	public DeckCommonShousaiFloatViewController shousaifloatview_cs;
	
	void Start () 
	{
	}
	void Update () {}

	public void Initialize()
	{
		// GameObject.Find returns null when no object has that name, and GetComponent on it would
		// then throw.
		root = GameObject.Find ("RootManager").GetComponent<RootManager>();
		shousaifloatview_cs.Initialize();
		morebtn_obj.SetActive(false);
		carddetailbackbtn_obj.SetActive(false);
		captionbtn_obj.SetActive(false);
		tutorialdomybtn_obj.SetActive(false);
		listbackbtn_obj.SetActive(false);
	}
	
	public void Reset()
	{
		morebtn_obj.SetActive(false);
		carddetailbackbtn_obj.SetActive(false);
		tutorialdomybtn_obj.SetActive(false);
		captionbtn_obj.SetActive(false);
		listbackbtn_obj.SetActive(false);
		shousaifloatview_cs.Hide();
	}
	
	public void ObjectDestroy()
	{
		shousaifloatview_cs = null;
		Destroy(morebtn_obj);
		Destroy(carddetailbackbtn_obj);
		Destroy(captionbtn_obj);
		Destroy(listbackbtn_obj);
		Destroy(this);
	}

	public void TutorialMode()
	{
	}

	//カードのステータス画面の設定
	public void SetCardDetailInfo( WeaponPocketData pocketdata, RootManager root )
	{
		// Uses the root passed in, not the one cached by Initialize.
		shousaifloatview_cs.ShowData( pocketdata, root, false, true );
	}
	
	// フェードイン（ガチャ結果から飛んできた際の）
	public void FadeIn()
	{
		// When the tutorial is finished the more button appears; otherwise the tutorial button is
		// shown instead.
		if (root.questTutorialFinished) 
		{
			morebtn_obj.SetActive(true);																// btnを表示
		}
		else
		{
			tutorialdomybtn_obj.SetActive(true);
		}
		listbackbtn_obj.SetActive(false);
		carddetailbackbtn_obj.SetActive(true);
		captionbtn_obj.SetActive(true);
		shousaifloatview_cs.Show();
		
		if(onCompleteDidFadeIn != null){
			onCompleteDidFadeIn();
		}
	}
	
	// フェードイン（リストから飛んできた際の）
	public void FadeIn2()
	{
		tutorialdomybtn_obj.SetActive(false);
		morebtn_obj.SetActive(false);																	// ボタンを隠す
		captionbtn_obj.SetActive(false);
		carddetailbackbtn_obj.SetActive(false);
		listbackbtn_obj.SetActive(true);
		shousaifloatview_cs.Show();
		
		if(onCompleteDidFadeIn != null){
			onCompleteDidFadeIn();
		}
	}
	
	// フェードアウト
	public void FadeOut()
	{
		morebtn_obj.SetActive(false);
		carddetailbackbtn_obj.SetActive(false);
		tutorialdomybtn_obj.SetActive(false);
		captionbtn_obj.SetActive(false);
		listbackbtn_obj.SetActive(false);
		shousaifloatview_cs.Hide();
		
		if(onCompleteDidFadeOut != null){
			onCompleteDidFadeOut();
		}
	}
}
