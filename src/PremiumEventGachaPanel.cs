/*
 * Drives one premium gacha panel: it lays out the paid-draw buttons, shows ticket counts, cycles
 * the panel's banner images and fades the panel in. Initialize must run first, because every other
 * method reads the RootManager, GachaViewController, schedule data and path list it sets. From the
 * schedule's three enable flags it picks a button layout and stores it in panelpattern, which
 * SetPremiumTicketNum reads later. ImgLoading loads the current image from the local cache or
 * downloads and caches it, then fades it into whichever of two stacked textures is active. Wait
 * then holds the image for four seconds, advances the index, swaps the textures and hands control
 * back through gachaViewController.SetNextImageLoadPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class PremiumEventGachaPanel : MonoBehaviour
{
    public delegate void onCompleteDelegate();

    public event onCompleteDelegate onCompleteFadeIn;
	
    public UILabel gachaName;

    private string filename = string.Empty;	// データの名前
    /// <summary>
    /// Which of the two stacked textures (1 or 2) receives the next image. Wait flips it only when
    /// there are at least two panel images.
    /// </summary>
    private int activetexture = 1;
	
    public UISprite singlemode_11_MultiBtn;			//有料シングル選択で11連ボタン表示制御用
    public UISprite singlemode_22_MultiBtn;			//有料シングル選択で22連ボタン表示制御用
    public UISprite singlemode_SingleBtn;			//有料シングル選択でSingleボタン表示制御用
    public UISprite singlemode_MultiTicketLabel;	//有料シングル選択でマルチチケットテキスト表示制御用
    public UISprite singlemode_SingleTicketLabel;	//有料シングル選択でシングルチケットテキスト表示制御用
    public UILabel singlemode_MultiTicketNum;		//有料シングル選択でマルチチケットカウント表示制御用
    public UILabel singlemode_SingleTicketNum;		//有料シングル選択でシングルチケットカウント表示制御用

    public GameObject multimode_obj;			    //有料R・SR選択ボタン郡親オブジェクト制御用
    public UISprite multimode_MultiBtn_1;			//有料R・SR選択でマルチボタン１表示制御用
    public UISprite multimode_MultiBtn_2;			//有料R・SR選択でマルチボタン２表示制御用
    public UISprite muttimode_MultiBtn2_Num;        //有料ＲＳＲ選択で含むけど表示だけ
    public UISprite multimode_SingleBtn;			//有料R・SR選択でシングルボタン表示制御用
    public UISprite multimode_MultiTicketLabel_1;	//有料R・SR選択でマルチボタン１チケットカウント表示制御用
    public UISprite multimode_MultiTicketLabel_2;	//有料R・SR選択でマルチボタン２チケットカウント表示制御用
    public UISprite  multimode_SingleTicletLabel;   //有料R・SR選択でシングルボタンチケットカウント表示制御用
    public UILabel multimode_MultiTicketNum_1;		//有料R・SR選択でマルチボタン１テキスト表示制御用
    public UILabel multimode_MultiTicketNum_2;		//有料R・SR選択でマルチボタン２テキスト表示制御用
    public UILabel multimode_SingleTicketNum;		//有料R・SR選択でシングルボタンテキスト表示制御用

    public GameObject singlemode_obj;			    //有料シングル選択ボタン郡親オブジェクト制御用
    public UISprite multimode_MultiBtn_1_text;	    //有料R・SR選択でマルチボタン１テキスト表示制御用
    public UISprite multimode_MultiBtn_2_text;	    //有料R・SR選択でマルチボタン２テキスト表示制御用

    public UISprite single_fee;                     //ガチャ料金表示用
    public UISprite multi_fee_1;                    //ガチャ料金表示用
    public UISprite multi_fee_2;                    //ガチャ料金表示用
    public UISprite weaponlistBtn;			        //排出枠確認ボタン

    public UITexture texture1;						//表示画像
    public UITexture texture2;						//表示画像

    public PanelLoading loading;					//ロード表示用
    public Texture errorimg1;					    //ダウンロードエラー時のテクスチャ1
    public Texture errorimg2;					    //ダウンロードエラー時のテクスチャ2

    /// <summary>
    /// Draw count that MultiBtn_1_Click sends. It stays 0 unless an Initialize branch sets it.
    /// </summary>
    float gachaplaycount1 = 0;  //ガチャレアリティ選択で追加する場合追加するガチャの1回目のプレイカウント
    /// <summary>
    /// Draw count that MultiBtn_2_Click sends. It stays 0 unless the pattern 3 or pattern 4 branch
    /// sets it.
    /// </summary>
    float gachaplaycount2 = 0;  //ガチャレアリティ選択で追加する場合追加するガチャの2回目のプレイカウント

    private RootManager root = null;
    private GachaViewController gachaViewController = null;
    private GachaMultiStaging gachamultistaging = null;

    private GachaScheduleData scheduledata = null;

    /// <summary>
    /// Cleared once the first image has loaded. ResumeImageLoad uses it to choose between loading
    /// at once and waiting with Wait2, and Wait uses it to choose between reloading and rotating.
    /// </summary>
    private bool firstload = true;
    /// <summary>
    /// Button layout picked in Initialize: 1 is single draw only, 2 is only the 11 draw or only the
    /// 22 draw, 3 is single plus 11 or 22, and 4 is both 11 and 22. It stays 0 during the tutorial
    /// or when no flag combination matches, and then SetPremiumTicketNum writes nothing.
    /// </summary>
    private int panelpattern = 0;
    private int maximagenum = 0;
    /// <summary>
    /// Index of the image being shown, shared with scheduleimgfilelist and scheduledata.panels.
    /// Wait wraps it back to 0 after the last image.
    /// </summary>
    private int imageloadcnt = 0;
    /// <summary>
    /// Set by ResumeImageLoad(false). It only makes ImgLoading do nothing, so loads and fades
    /// already running still finish.
    /// </summary>
    bool pausestate = false;
    private string targetimgdirectory = string.Empty;
    /// <summary>
    /// Full local cache path of each panel image, in the same order as scheduledata.panels. Because
    /// of that order, LoadServerData can use the same index to build the download URL and file
    /// name.
    /// </summary>
    List<string> scheduleimgfilelist = new List<string>();
    string targetfile = string.Empty;
    /// <summary>
    /// Refilled on every Reset and FadeUpdate call, so the array only holds the hierarchy as it
    /// stood at the last call.
    /// </summary>
    private Transform[] child_obj_transform;
    /// <summary>
    /// True until the first FadeIn has finished. During that first fade, sprites named Img or Text
    /// fade as well, and the UITextures are left alone.
    /// </summary>
    private bool isFirst = true;

	void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// Looks up the three managers by GameObject name, so those objects must exist in the scene. It
    /// stores the schedule, builds the cache paths, hides both textures, starts the spinner and
    /// chooses the button layout.
    /// </summary>
    public void Initialize(GachaScheduleData data)
    {
        root = GameObject.Find("RootManager").GetComponent<RootManager>();
        gachaViewController = GameObject.Find("GachaViewController").GetComponent<GachaViewController>();
        gachamultistaging = GameObject.Find("GachaMultiStaging").GetComponent<GachaMultiStaging>();

        scheduledata = data;

        maximagenum = scheduledata.panels.Length;
        // For example, a resourcePath of R, a schedule id of 5 and a panel named a.png give the
        // directory R/Temp/5 and the file path R/Temp/5/a.png.
        targetimgdirectory = root.api.resourcePath + "/Temp/" + scheduledata.id;

        // AddRange appends to the existing list, so the loop below rewrites each entry in place
        // into its full path.
        scheduleimgfilelist.AddRange(scheduledata.panels);

        for (int i = 0; i < scheduleimgfilelist.Count; ++i)
            scheduleimgfilelist[i] = targetimgdirectory + "/" + scheduleimgfilelist[i];

        // テクスチャ初期Alpha設定
        texture1.alpha = 0;
        // Both textures start transparent, so the first load always passes the alpha != 1 check
        // and fades in from zero.
        texture2.alpha = 0;

        // The spinner is stopped only when an image load finishes or fails, or when loading is
        // paused.
        loading.Initialize();		// ローディングアイコン初期設定
        loading.StartProgress();	// ローディングアイコンを有効にします

        // Before the quest tutorial is finished, a fixed layout is used. It has a fixed name and
        // the single and second multi buttons, with the second one disabled. panelpattern stays 0,
        // so SetPremiumTicketNum leaves the labels "1" and "0" set here unchanged.
        if (!root.questTutorialFinished)
        {
            //ガチャ名
            this.gachaName.text = "プレミアムガチャ";

            //コンテンツ解放までラスボスポーションガチャのみの形態
            singlemode_obj.SetActive(false);
            multimode_SingleBtn.gameObject.SetActive(true);
            multimode_SingleTicletLabel.gameObject.SetActive(true);
            multimode_MultiBtn_2.gameObject.SetActive(true);
            multimode_MultiTicketLabel_2.gameObject.SetActive(true);
            multi_fee_1.gameObject.SetActive(true);
            multi_fee_2.gameObject.SetActive(true);
            multimode_MultiBtn_1.gameObject.SetActive(false);
            multimode_MultiTicketLabel_1.gameObject.SetActive(false);
            single_fee.gameObject.SetActive(false);

            muttimode_MultiBtn2_Num.gameObject.SetActive(false);
            multimode_SingleTicketNum.text = "1";
            multimode_MultiTicketNum_2.text = "0";

            multi_fee_1.spriteName = "multipanel_singlefee_android";
            multi_fee_2.spriteName = "multipanel_11renfee_android";

            //排出枠リストは無効
            weaponlistBtn.GetComponent<UIImageButton>().isEnabled = false;
            multimode_MultiBtn_2.GetComponent<UIImageButton>().isEnabled = false;
        }
        else
        {
            Debug.Log(" イベントガチャ名 : " + scheduledata.name);

            this.gachaName.text = scheduledata.name;
            gachaName.MakePixelPerfect();

            //排出枠リスト有効
            weaponlistBtn.GetComponent<UIImageButton>().isEnabled = true;
            muttimode_MultiBtn2_Num.gameObject.SetActive(true);

            //有料ガチャ時のボタン表示分け Ｒだけ解禁中
            if (scheduledata.enableSingleLot == 1 && scheduledata.enable11SequenceLot == 0 && scheduledata.enable22SequenceLot == 0)
            {
                singlemode_obj.SetActive(true);
                singlemode_SingleBtn.gameObject.SetActive(true);
                singlemode_SingleTicketLabel.gameObject.SetActive(true);

                single_fee.gameObject.SetActive(true);
                single_fee.spriteName = "multipanel_singlefee_android";
                single_fee.MakePixelPerfect();

                singlemode_11_MultiBtn.gameObject.SetActive(false);
                singlemode_22_MultiBtn.gameObject.SetActive(false);
                singlemode_MultiTicketLabel.gameObject.SetActive(false);

                multimode_obj.SetActive(false);
                multi_fee_1.gameObject.SetActive(false);
                multi_fee_2.gameObject.SetActive(false);

                // The single button itself always sends a count of 1 through SingleBtnClick. The
                // value stored here is not read by that path.
                gachaplaycount1 = 1;
                panelpattern = 1;
            }

            //有料ガチャ時のボタン表示分け １１だけ解禁中
            if (scheduledata.enableSingleLot == 0 && scheduledata.enable11SequenceLot == 1 && scheduledata.enable22SequenceLot == 0)
            {
                singlemode_obj.SetActive(true);
                singlemode_11_MultiBtn.gameObject.SetActive(true);
                singlemode_MultiTicketLabel.gameObject.SetActive(true);

                multi_fee_2.gameObject.SetActive(true);
                multi_fee_2.spriteName = "multipanel_11renfee_android";
                multi_fee_2.MakePixelPerfect();

                singlemode_22_MultiBtn.gameObject.SetActive(false);
                singlemode_SingleBtn.gameObject.SetActive(false);
                singlemode_SingleTicketLabel.gameObject.SetActive(false);

                multimode_obj.SetActive(false);
                single_fee.gameObject.SetActive(false);
                multi_fee_1.gameObject.SetActive(false);

                // This layout stores its draw count in gachaplaycount1, which MultiBtn_1_Click
                // reads.
                gachaplaycount1 = 11;
                panelpattern = 2;
            }

            //有料ガチャ時のボタン表示分け ２２だけ解禁中
            if (scheduledata.enableSingleLot == 0 && scheduledata.enable11SequenceLot == 0 && scheduledata.enable22SequenceLot == 1)
            {
                singlemode_obj.SetActive(true);
                singlemode_22_MultiBtn.gameObject.SetActive(true);
                singlemode_MultiTicketLabel.gameObject.SetActive(true);

                multi_fee_2.gameObject.SetActive(true);
                multi_fee_2.spriteName = "multipanel_22renfee_android";
                multi_fee_2.MakePixelPerfect();

                singlemode_SingleBtn.gameObject.SetActive(false);
                singlemode_11_MultiBtn.gameObject.SetActive(false);
                singlemode_SingleTicketLabel.gameObject.SetActive(false);

                multimode_obj.SetActive(false);
                single_fee.gameObject.SetActive(false);
                multi_fee_1.gameObject.SetActive(false);

                gachaplaycount1 = 22;
                panelpattern = 2;
            }

            //有料ガチャ時のボタン表示分け ＲＳＲ解禁中
            if (scheduledata.enableSingleLot == 1 && scheduledata.enable11SequenceLot == 1 && scheduledata.enable22SequenceLot == 0)
            {
                // Pattern 3 uses the multimode group: a single button, and a second multi button
                // whose caption sprite and fee sprite show 11 here and 22 in the next branch. Only
                // gachaplaycount2 changes between those two branches.
                multimode_obj.SetActive(true);
                multimode_SingleBtn.gameObject.SetActive(true);
                multimode_MultiBtn_2.gameObject.SetActive(true);
                multimode_MultiBtn_2_text.spriteName = "premium_gacha_multi11";
                multimode_SingleTicletLabel.gameObject.SetActive(true);
                multimode_MultiTicketLabel_2.gameObject.SetActive(true);

                multi_fee_1.gameObject.SetActive(true);
                multi_fee_2.gameObject.SetActive(true);

                multi_fee_1.spriteName = "multipanel_singlefee_android";
                multi_fee_2.spriteName = "multipanel_11renfee_android";

                multi_fee_1.MakePixelPerfect();
                multi_fee_2.MakePixelPerfect();

                singlemode_obj.SetActive(false);
                multimode_MultiBtn_1.gameObject.SetActive(false);
                multimode_MultiTicketLabel_1.gameObject.SetActive(false);
                single_fee.gameObject.SetActive(false);

                gachaplaycount2 = 11;
                panelpattern = 3;
            }

            //有料ガチャ時のボタン表示分け ＲＳＳ解禁中
            if (scheduledata.enableSingleLot == 1 && scheduledata.enable11SequenceLot == 0 && scheduledata.enable22SequenceLot  == 1)
            {
                multimode_obj.SetActive(true);
                multimode_SingleBtn.gameObject.SetActive(true);
                multimode_MultiBtn_2.gameObject.SetActive(true);
                multimode_MultiBtn_2_text.spriteName = "premium_gacha_multi22";
                multimode_SingleTicletLabel.gameObject.SetActive(true);
                multimode_MultiTicketLabel_2.gameObject.SetActive(true);

                multi_fee_1.gameObject.SetActive(true);
                multi_fee_2.gameObject.SetActive(true);

                multi_fee_1.spriteName = "multipanel_singlefee_android";
                multi_fee_2.spriteName = "multipanel_22renfee_android";

                multi_fee_1.MakePixelPerfect();
                multi_fee_2.MakePixelPerfect();

                singlemode_obj.SetActive(false);
                multimode_MultiBtn_1.gameObject.SetActive(false);
                multimode_MultiTicketLabel_1.gameObject.SetActive(false);
                single_fee.gameObject.SetActive(false);

                gachaplaycount2 = 22;
                panelpattern = 3;
            }

            //有料ガチャ時のボタン表示分け SRRSS解禁中
            if (scheduledata.enableSingleLot == 0 && scheduledata.enable11SequenceLot == 1 && scheduledata.enable22SequenceLot == 1)
            {
                // Pattern 4 uses two multi buttons: the first one draws 11 using gachaplaycount1,
                // and the second one draws 22 using gachaplaycount2.
                multimode_obj.SetActive(true);
                multimode_MultiBtn_1.gameObject.SetActive(true);
                multimode_MultiBtn_2.gameObject.SetActive(true);
                multimode_MultiBtn_1_text.spriteName = "premium_gacha_multi11";
                multimode_MultiBtn_2_text.spriteName = "premium_gacha_multi22";
                multimode_MultiTicketLabel_1.gameObject.SetActive(true);
                multimode_MultiTicketLabel_2.gameObject.SetActive(true);

                multi_fee_1.gameObject.SetActive(true);
                multi_fee_2.gameObject.SetActive(true);

                multi_fee_1.spriteName = "multipanel_11renfee_android";
                multi_fee_2.spriteName = "multipanel_22renfee_android";

                singlemode_obj.SetActive(false);
                multimode_SingleBtn.gameObject.SetActive(false);
                multimode_SingleTicletLabel.gameObject.SetActive(false);

                single_fee.gameObject.SetActive(false);

                gachaplaycount1 = 11;
                gachaplaycount2 = 22;

                panelpattern = 4;
            }
        }
    }

    //有料ガチャの残りチケット枚数文字列を表示に反映させる
    public void SetPremiumTicketNum()
    {
        //マルチチケットと無料ガチャは総数999まで
        //パネル切り替えタイミングでも999越えてる場合は999で書き換わる

        //ガチャチケット
        int ticketnum = root.data.userStatus.gachaTicket;
        //レアチケット
        int tickettwonum = root.data.userStatus.gachaTicket2;

        // Counts are capped for display. For example, 1200 tickets are shown as "999". The stored
        // status is not changed.
        if (ticketnum > 999)
            ticketnum = 999;

        if (tickettwonum > 999)
            tickettwonum = 999;

        // The labels written match the buttons made visible for that panelpattern. Pattern 0
        // writes nothing.
        switch (panelpattern)
        { 
            //１つのスプライトの中にワンセットならんでるから、文字列反映してくだけでおｋ
            case 1:
                this.singlemode_SingleTicketNum.text = ticketnum.ToString();
                break;

            case 2:
                this.singlemode_MultiTicketNum.text = ticketnum.ToString();
                break;

            //この辺は出るカード違うから文字列の更新が必要
            case 3:
                // The single-draw label shows gachaTicket, and the second multi button shows
                // gachaTicket2.
                this.multimode_SingleTicketNum.text = ticketnum.ToString();
                this.multimode_MultiTicketNum_2.text = tickettwonum.ToString();
                break;

            case 4:

                // In pattern 4 both multi buttons show the same gachaTicket2 count.
                this.multimode_MultiTicketNum_1.text = tickettwonum.ToString();   //Rのほうが1
                this.multimode_MultiTicketNum_2.text = tickettwonum.ToString();   //SRのほうが２
             
                break;
        }
    }


    /// <summary>
    /// Writes "0" to all five count labels whatever the panelpattern, including labels on hidden
    /// buttons.
    /// </summary>
    public void SetPremiumTicketZero()
    {
        singlemode_SingleTicketNum.text = "0";
        singlemode_MultiTicketNum.text = "0";
        multimode_SingleTicketNum.text = "0";
        multimode_MultiTicketNum_1.text = "0";
        multimode_MultiTicketNum_2.text = "0";
    }

    //ＨＴＭＬ表示
    private void WeaponListBtnClick()
    {
        // Does nothing before the tutorial is finished, matching the disabled button that
        // Initialize sets for that case.
        if (root.questTutorialFinished)
        {
            root.sound.PlaySE("se_button_tap_1");
            // The URL is htmlDomain + "contents" + rateHtmlUrl with no separator added, so
            // rateHtmlUrl must supply any leading slash. The callback closes the web view.
            root.popup.WebViewWillAppear(WebViewType.SPECIAL, (root.api.htmlDomain + "contents" + scheduledata.rateHtmlUrl), () =>
            {
                root.popup.WebViewWillDisappear();
            });
        }
    }

    //シングル有料ガチャ選択時
    private void SingleBtnClick()
    {
        Debug.Log(" ★ 有料 Single Btn Click");

        // The staging title is set before the request so it shows this schedule's name.
        gachamultistaging.gachaname.text = scheduledata.name;
        // The draw count passed is always 1, whatever the layout.
        gachaViewController.GetPaidGacya(scheduledata.name, scheduledata.id, 1);
    }

    //マルチ有料ガチャ選択時 １
    private void MultiBtn_1_Click()
    {
        Debug.Log(" ★ 有料 Multi_1_Btn Click");

        gachamultistaging.gachaname.text = scheduledata.name;
        // Sends gachaplaycount1, which is 11 or 22 depending on the layout, or 0 if Initialize set
        // neither.
        gachaViewController.GetPaidGacya(scheduledata.name, scheduledata.id, gachaplaycount1);
    }

    //マルチ有料ガチャ選択時 ２
    private void MultiBtn_2_Click()
    {
        Debug.Log(" ★ 有料 Multi_2_Btn Click");

        gachamultistaging.gachaname.text = scheduledata.name;
        // Sends gachaplaycount2, which is 11 or 22 in patterns 3 and 4.
        gachaViewController.GetPaidGacya(scheduledata.name, scheduledata.id, gachaplaycount2);
    }


    /// <summary>
    /// Entry point for showing the current image. Each successful load ends in Texture1Complte and
    /// then Wait, which calls gachaViewController.SetNextImageLoadPanel.
    /// </summary>
    public void ImgLoading()
    {
        if (!pausestate)
        {
            // With an index out of range, for example when the schedule has no panels, it skips
            // loading and passes control straight back to the view controller.
            if (imageloadcnt < maximagenum)
            {

                //ロードするファイルのパス設定とローカルに同じものがあるかの判定
                targetfile = scheduleimgfilelist[imageloadcnt];

                // A file already in the cache is read from disk. Otherwise it is downloaded, and
                // LoadServerData saves it to this same path for later cycles.
                if (File.Exists(targetfile))
                    StartCoroutine("LoadLocalData");
                else
                    LoadServerData();
            }
            else
                gachaViewController.SetNextImageLoadPanel();   //念のため
        }
    }


    private IEnumerator LoadLocalData()
    {
        WWW www = new WWW("file://" + scheduleimgfilelist[imageloadcnt]);

        yield return www;

        // An error ends the coroutine with the exception, so none of the display steps below run
        // for this image.
        if (www.error != null)
            throw new Exception("ガチャ名 : " + scheduledata.name + " ダウンロードにエラー = " + www.error);

        if (firstload)
            firstload = false;

        // Puts the active texture in front (depth 4 over 3), so the new image fades in over the
        // previous one still showing.
        if (activetexture == 1)
        {
            texture1.depth = 4;
            texture2.depth = 3;

            // A texture already at alpha 1 skips the texture swap and the fade and goes straight
            // to the hold. This happens when a single image stays on screen or an error image was
            // set.
            if (texture1.alpha != 1)
            {
                texture1.mainTexture = www.texture;
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.0f, "delay", 0.0f, "easetype", iTween.EaseType.easeOutQuad,
                    "onupdate", "Texture1Update", "oncompletetarget", gameObject, "oncomplete", "Texture1Complte"));
            }
            else
                Texture1Complte();
        }
        else
        {
            texture1.depth = 3;
            texture2.depth = 4;

            if (texture2.alpha != 1)
            {
                texture2.mainTexture = www.texture;
                // This fade animates texture2 but completes into the same Texture1Complte, which
                // starts Wait for both textures.
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.0f, "delay", 0.0f, "easetype", iTween.EaseType.easeOutQuad,
                    "onupdate", "Texture2Update", "oncompletetarget", gameObject, "oncomplete", "Texture1Complte"));
            }
            else
                Texture1Complte();
        }

        www.Dispose();
        // Frees assets no longer referenced, such as a texture that has just been replaced on the
        // active UITexture.
        Resources.UnloadUnusedAssets();
        loading.StopProgress();
    }
	
	
    /// <summary>
    /// Downloads the current panel image, saves it into the cache folder and shows it the same way
    /// LoadLocalData does.
    /// </summary>
    private void LoadServerData()
    {
        // For example, an id of 5 and a panel named a.png give resourceDomain +
        // "contents/gacha_panel/5/a.png".
        string imagepath = root.api.resourceDomain + "contents/gacha_panel/" + scheduledata.id + "/" + scheduledata.panels[imageloadcnt];
        // This is the same folder as targetimgdirectory, so the next ImgLoading for this index
        // finds the file and takes the local branch.
        string savepath = root.api.resourcePath + "/Temp/" + scheduledata.id + "/";
        string filename = scheduledata.panels[imageloadcnt];
		
        Debug.Log("サーバーロード ガチャ名 : " + scheduledata.name + ",イメージパス = " + imagepath);
        // The lambda runs only after a successful download, and DownloadAndAction disposes the WWW
        // once the lambda returns.
        StartCoroutine(DownloadAndAction(imagepath, ((www) =>
        {
            // ファイル保存
            File.WriteAllBytes(savepath + filename, www.bytes);

            loading.StopProgress();

            if (firstload)
                firstload = false;

            if (activetexture == 1)
            {
                texture1.depth = 4;
                texture2.depth = 3;

                if (texture1.alpha != 1)
                {
                    texture1.mainTexture = www.texture;
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.0f, "delay", 0.0f, "easetype", iTween.EaseType.easeOutQuad,
                        "onupdate", "Texture1Update", "oncompletetarget", gameObject, "oncomplete", "Texture1Complte"));
                }
                else
                    Texture1Complte();
            }
            else
            {
                texture1.depth = 3;
                texture2.depth = 4;

                if (texture2.alpha != 1)
                {
                    texture2.mainTexture = www.texture;
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.0f, "delay", 0.0f, "easetype", iTween.EaseType.easeOutQuad,
                        "onupdate", "Texture2Update", "oncompletetarget", gameObject, "oncomplete", "Texture1Complte"));
                }
                else
                    Texture1Complte();
            }

        })));
    }

    /// <summary>
    /// Callback that receives the finished request. It must take what it needs, such as the bytes
    /// and texture, before returning.
    /// </summary>
    delegate void DownloadAction(WWW www);
    private IEnumerator DownloadAndAction(string url, DownloadAction act)
    {
        using (WWW www = new WWW(url))
        {
            // Polls once per frame and stops early when an error appears, so a failed request does
            // not wait for isDone.
            while (!www.isDone && string.IsNullOrEmpty(www.error))
                yield return null;

            // On failure both textures get the fallback image at full alpha, and control passes on
            // without Texture1Complte or Wait. A panelTypeId of 1 selects errorimg1, and any other
            // value selects errorimg2.
            if (www.error != null)
            {
                Debug.Log("サーバーロード ガチャ名 : " + scheduledata.name + " ダウンロードがうまくできない");
                loading.StopProgress();

                if (scheduledata.panelTypeId == 1)
                {
                    texture1.mainTexture = errorimg1;
                    texture2.mainTexture = errorimg1;
                }
                else
                {
                    texture1.mainTexture = errorimg2;
                    texture2.mainTexture = errorimg2;
                }

                // At alpha 1, later loads into these textures take the no-fade branch.
                texture1.alpha = 1;
                texture2.alpha = 1;
                gachaViewController.SetNextImageLoadPanel();
            }
            else if (act != null)
            {
                act(www);
            }
        }
    }
	
	
    /// <summary>
    /// Reached from the end of either texture fade and from the already-visible branch. It starts
    /// the hold by name.
    /// </summary>
    private void Texture1Complte()
    {
        StartCoroutine("Wait");
    }

	
    /// <summary>
    /// Holds the shown image for four seconds, then prepares the next one and returns control to
    /// the view controller.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(4);

        if (firstload)
            ImgLoading();
        else
        {
            // With only one image, nothing flips and the index stays at 0, so the next load finds
            // alpha 1 and skips the fade.
            if (maximagenum >= 2)
            {
                if (activetexture == 1)
                {
                    activetexture = 2;
                    // Clears the texture that becomes active, so the next image fades in from zero
                    // on top of the one now behind it.
                    texture2.alpha = 0;
                }
                else
                {
                    activetexture = 1;
                    texture1.alpha = 0;
                }

                // Wraps the index. For example, with 3 images index 2 goes back to 0.
                if (imageloadcnt < maximagenum - 1)
                    ++imageloadcnt;
                else
                    imageloadcnt = 0;
            }
        }

        // 次のテクスチャ読み込み
        gachaViewController.SetNextImageLoadPanel();
    }

	
    /// <summary>
    /// Resume path used after the first image has shown: it waits five seconds before loading
    /// again.
    /// </summary>
    private IEnumerator Wait2()
    {
        yield return new WaitForSeconds(5);
        ImgLoading();
    }


    /// <summary>
    /// true clears the pause and loads at once, or after Wait2 if an image has already been shown.
    /// false sets the pause and stops the spinner.
    /// </summary>
    public void ResumeImageLoad(bool type)
    {
 
        if (type){
            pausestate = false;

            if (firstload)
            {
                ImgLoading();
            }
            else
            {
                StartCoroutine("Wait2");
            }
        }
        else{
            pausestate = true;
            loading.StopProgress();
        }
    }



    /// <summary>
    /// onupdate target of the texture1 fade tween. It receives values from 0 to 1.
    /// </summary>
    void Texture1Update(float val)
    {
        texture1.alpha = val;
    }


    /// <summary>
    /// onupdate target of the texture2 fade tween.
    /// </summary>
    void Texture2Update(float val)
    {
        texture2.alpha = val;
    }
	
    // イージング処理用初期化処理
    public void Reset()
    {
        // Collects this object and its active children. Every sprite, label and texture found is
        // set to alpha 0, except sprites named Img or Text.
        child_obj_transform = null;
        child_obj_transform = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var obj in child_obj_transform)
        {

            GameObject nextobj = obj.gameObject;
            if (nextobj.GetComponent<UISprite>() != null)
            {

                if (nextobj.name != "Img" && nextobj.name != "Text")
                {
                    nextobj.GetComponent<UISprite>().alpha = 0;
                }
            }

            if (nextobj.GetComponent<UILabel>() != null)
            {
                nextobj.GetComponent<UILabel>().alpha = 0;
            }

            if (nextobj.GetComponent<UITexture>() != null)
            {
                nextobj.GetComponent<UITexture>().alpha = 0;
            }
        }
    }

    // イージングして表示
    public void FadeIn()
    {
        // Tweens from 0 to 1 over 0.7 s, calling FadeUpdate at each step and FadeInOnComplete at
        // the end.
        Hashtable hashTable = iTween.Hash(
            "from", 0,
            "to", 1,
            "time", 0.7f,
            "easeType", iTween.EaseType.easeInSine,
            "onupdate", "FadeUpdate",
            "oncomplete", "FadeInOnComplete",
            "delay", 0);

        iTween.ValueTo(gameObject, hashTable);
    }

    void FadeUpdate(float val)
    {
        // The hierarchy is queried again on every tween step, so objects activated after Reset are
        // also faded.
        child_obj_transform = null;
        child_obj_transform = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var obj in child_obj_transform)
        {
            GameObject nextobj = obj.gameObject;
            if (nextobj.GetComponent<UISprite>() != null)
            {
                // On the first fade every sprite follows the value. After that, sprites named Img
                // or Text keep their own alpha.
                if (isFirst)
                {
                    nextobj.GetComponent<UISprite>().alpha = val;
                }
                else if (nextobj.name != "Img" && nextobj.name != "Text")
                {
                    nextobj.GetComponent<UISprite>().alpha = val;
                }
            }

            if (nextobj.GetComponent<UILabel>() != null)
            {
                nextobj.GetComponent<UILabel>().alpha = val;
            }

            // UITextures are skipped on the first fade so the banner textures keep the alpha that
            // image loading gave them. On later fades they follow the value.
            if (nextobj.GetComponent<UITexture>() != null &&
                (!isFirst))
            {
                nextobj.GetComponent<UITexture>().alpha = val;
            }
        }
    }

    /// <summary>
    /// From here on, FadeUpdate swaps to its later-fade rules for sprites and textures.
    /// </summary>
    void FadeInOnComplete()
    {
        isFirst = false;
    }
	
	
    public void ObjectDestroy()
    {
        Debug.Log(" パネル : ObjectDestory = " + scheduledata.id);
        // Stops this object's tweens before tear-down, so no FadeUpdate or texture update runs
        // against destroyed parts.
        iTween.Stop(gameObject);

        root = null;
        gachaViewController = null;
        scheduledata = null;
        scheduleimgfilelist.Clear();
        loading.ObjectDestroy();

        // Destroying a component removes only that component. The GameObjects themselves go with
        // multimode_obj, singlemode_obj and the final Destroy(gameObject), which also removes
        // children.
        Destroy(singlemode_11_MultiBtn);
        Destroy(singlemode_22_MultiBtn);
        Destroy(singlemode_SingleBtn);
        Destroy(singlemode_MultiTicketLabel);
        Destroy(singlemode_SingleTicketLabel);

        Destroy(multimode_obj);
        Destroy(singlemode_MultiTicketNum);
        Destroy(singlemode_SingleTicketNum);
        Destroy(multimode_MultiBtn_1);
        Destroy(multimode_MultiBtn_2);
        Destroy(multimode_SingleBtn);
        Destroy(multimode_MultiTicketLabel_1);
        Destroy(multimode_MultiTicketLabel_2);
        Destroy(multimode_SingleTicletLabel);
        Destroy(multimode_MultiTicketNum_1);
        Destroy(multimode_MultiTicketNum_2);
        Destroy(multimode_SingleTicketNum);

        Destroy(singlemode_obj);
        Destroy(multimode_MultiBtn_1_text);
        Destroy(multimode_MultiBtn_2_text);

        Destroy(single_fee);
        Destroy(multi_fee_1);
        Destroy(multi_fee_2);
        Destroy(texture1);
        Destroy(texture2);
        Destroy(weaponlistBtn);

        // Destroying this component also ends its running coroutines.
        Destroy(this);
        Destroy(gameObject);
    }
}
