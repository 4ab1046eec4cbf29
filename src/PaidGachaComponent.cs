/*
 * Sets up the paid gacha screen: it shows the coin name and amount, positions and clips the scroll
 * view, and passes fading and teardown to the GachaCommonShowHide component on the same
 * GameObject. Initialize must run first, because it sets root and commonshowhide_cs, which the
 * other methods use. It also offers a tutorial mode that locks the back button, a button that
 * opens the gacha web page, and a write-only ticket count that updates its label.
 */
using UnityEngine;
using Mobage.Unity.Api;
using Mobage.Unity.Inventory;

public class PaidGachaComponent : MonoBehaviour {
	private GameObject paidgachaBtn;    //プレミアムコイン一回両目ガチャボタンオブジェクト
	
	public GameObject scrollView;       //スクロールビュー
	public GameObject backbtn_obj;      //戻るボタンオブジェクト
	public GameObject premiumCoinName_obj;      //プレミアムコイン文字画像
	public GameObject premiumCoin_obj;      //プレミアムコイン文字画像
	public GameObject ikkai_string_obj;      //プレミアムコイン文字画像
	
	private RootManager root;
	
	public GachaCommonShowHide commonshowhide_cs;   //共通処理のカメラ演出などのスクリプト
	
	public UILabel premiumcoin_cs;      //持ちプレミアムコイン
	public UILabel premiumcoinname_cs;  //プレミアムコイン文字画像
	public UILabel premiumticket_cs;    //持ちプレミアムこいんチケット
	
	private int _currentgachaticketnum; //持ち
	
	////////////////////////////////////////init/////////////////////////////////////////////
	void Start () {
    
	}
	
	////////////////////////////////////////update/////////////////////////////////////////////
    void Update()
    {

    }
	
	////////////////////////////////////////initialized/////////////////////////////////////////////
	public void Initialize () {
		// Both lookups are by GameObject name, so an object named "GachaButton" must exist in the
		// scene when this runs.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		paidgachaBtn = GameObject.Find("GachaButton");
		// The coin label is filled with the fixed value 500 here.
		premiumcoin_cs.text = 500.ToString("");
		

		// This replaces any inspector assignment with the GachaCommonShowHide on this same
		// GameObject.
		commonshowhide_cs = this.gameObject.GetComponent<GachaCommonShowHide>();
		commonshowhide_cs.InitSetting();
		
		premiumcoinname_cs.text =  "モバコイン";
		Reset ();
	}
	public void Reset(){
		commonshowhide_cs.ReSetting();
		scrollView.transform.localPosition = new Vector3(0,-275.0f,0);
		// The NGUI clip range is the clip centre followed by its size, so this clips a 538 by 1510
		// area centred at y = 326 - 76 = 250.
		scrollView.GetComponent<UIPanel>().clipRange = new Vector4(0,326.0f - 76,538,1510);
	}
	
	
	
	////////////////////////////////////////destroy/////////////////////////////////////////////
	public void ObjectDestroy()
	{
		// The shared component tears itself down first. Then the label references are dropped, and
		// the button found in Initialize and this component are destroyed.
		commonshowhide_cs.ObjectDestory();
		commonshowhide_cs = null;

		premiumcoin_cs = null;
		premiumcoinname_cs = null;
		premiumticket_cs = null;
		GameObject.Destroy(this.paidgachaBtn);
		GameObject.Destroy(this);
	}

    public void TutorialMode()
    {
        // Disabling the UIButtonMessage stops the back button from sending its click, and the
        // sprite swap marks it as the tutorial version.
        backbtn_obj.GetComponent<UIButtonMessage>().enabled = false;
        backbtn_obj.GetComponent<UISprite>().spriteName = "returnbtn_tutorial";
        premiumCoinName_obj.SetActive(false);
        premiumCoin_obj.SetActive(false);
        ikkai_string_obj.SetActive(false);
    }
	
	////////////////////////////////////////fade/////////////////////////////////////////////


	
	
	public void FadeIn(double time = 0 ,double delay = 0)
	{
		commonshowhide_cs.FadeIn(time, delay);
	}
	public void FadeOut(double time = 0 , double delay = 0)
	{
		commonshowhide_cs.FadeOut (time, delay);
	}
	public void SetBtn(bool type)
	{
	}

	
	
	////////////////////////////////////////shopBtn/////////////////////////////////////////////
	public void WeaponListBtnClick()
	{
        // The web page opens only after the quest tutorial is finished. Before that, the click
        // does nothing.
        if (root.questTutorialFinished)
        {
            Debug.Log("WeponBtnClick!");

            //SE//
            root.sound.PlaySE("se_button_tap_1");
            // Opens the gacha contents page under the API resource domain. Its close callback
            // dismisses the same web view.
            root.popup.WebViewWillAppear(
                WebViewType.SPECIAL,
                root.api.resourceDomain + "contents/gacha/",
                () =>
                {
                    //closecallback
                    root.popup.WebViewWillDisappear();
                }
           );
        }
    }
	
	////////////////////////////////////////プロパティ/////////////////////////////////////////////
	public int currentgachaticketnum {
		// Write-only. The N0 format adds group separators and no decimals, so 12345 shows as
		// "12,345" under a culture that uses commas.
		set { _currentgachaticketnum = value; premiumticket_cs.text = string.Format("{0:N0}", _currentgachaticketnum);  }
	}
	
	
}
