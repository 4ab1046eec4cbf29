/*
 * Drives the present box screen: when it appears it requests the present list, builds one strip
 * per present under a grid, and opens a floating panel when a strip is chosen. Receiving one
 * present or all of them goes through root.api.RecievePresent; the completion handler unsubscribes
 * itself, refetches the list, rebuilds the strips and shows a confirmation alert. viewWillAppear
 * defers its base call until the list has arrived. Update eases strips toward 100-unit rows,
 * counts frames that throttle receive-all, and handles the Android back key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PresentViewController : ViewController
{
    /// <summary>
    /// Makes Initialize hide the floats only on its first call.
    /// </summary>
    private bool initialized = false;
    public FadeController fade;
	/// <summary>
	/// Holds copies of the presents sent in the latest receive request, read by ShowDidReceive.
	/// </summary>
	public List<PresentData> receivedPresentDatas = new List<PresentData>();
	public PresentFloatMessage float_msg;
	public PresentFloatPresent float_pst;
	public PresentFloatDidReceive float_receive;
	/// <summary>
	/// Template cloned for every strip; OnDestroy only drops this reference and does not destroy
	/// it.
	/// </summary>
	public PresentStripController prefab_strip;

	public UIPanel panel;
	public UIGrid gridroot;
	public UISprite backGround;
	public GameObject header;

	public UIPanel xbasePanel;
	public UIImageButton btn_message_sakujo;
	public UIImageButton btn_present_uketori;
   public GameObject scrollBar;

	/// <summary>
	/// Live strip instances; the index is the row, and Update moves strip i toward y = -100*i.
	/// </summary>
	public List<PresentStripController> strips;

	/// <summary>
	/// Values above 999 make ShowDidReceive use the bulk-receive wording; ReceiveStrip stores the
	/// attachment count, ReceiveAll forces 9999.
	/// </summary>
	private int receivedPresentCount;

	/// <summary>
	/// Incremented each Update; ReceiveAll returns until it reaches 30 and then resets it, so a
	/// bulk receive runs at most once per 30 frames.
	/// </summary>
	private int preventUserInteractionTime;
	/// <summary>
	/// Y_Scroll_list is the panel y restored after each rebuild, and Y_range the clip-range y set
	/// with it.
	/// </summary>
	private int Y_Scroll_list = 87;
    private int Y_range = -167;
	private bool isConnecting;

	/// <summary>
	/// Lets base.viewWillAppear run once per appearance; viewDidDisappear clears it.
	/// </summary>
	private bool isViewAppeared = false;
	public bool isShowing = false;
	/// <summary>
	/// Destroys each referenced UI component and its GameObject and nulls the field; the null
	/// checks let fields that are unassigned or already cleared pass.
	/// </summary>
	private void OnDestroy (){

		isShowing = false;
		if(fade != null)
		{
			Destroy(fade);
			Destroy(fade.gameObject);
			fade = null;
		}
		if(btn_present_uketori != null)
		{
			Destroy(btn_present_uketori);
			Destroy(btn_present_uketori.gameObject);
			btn_present_uketori = null;
		}
		if(btn_message_sakujo != null)
		{
			Destroy(btn_message_sakujo);
			Destroy(btn_message_sakujo.gameObject);
			btn_message_sakujo = null;
		}
		if(xbasePanel != null)
		{
			Destroy(xbasePanel);
			Destroy(xbasePanel.gameObject);
			xbasePanel = null;
		}
		if(header != null)
		{
			Destroy(header);
			Destroy(header.gameObject);
			header = null;
		}
		if(backGround != null)
		{
			Destroy(backGround);
			Destroy(backGround.gameObject);
			backGround = null;
		}
		if(gridroot != null)
		{
			Destroy(gridroot);
			Destroy(gridroot.gameObject);
			gridroot = null;
		}
		if(panel != null)
		{
			Destroy(panel);
			Destroy(panel.gameObject);
			panel = null;
		}
		if(prefab_strip != null)
		{
			prefab_strip = null;
		}
		if(float_receive != null)
		{
			Destroy(float_receive);
			Destroy(float_receive.gameObject);
			float_receive = null;
		}
		if(float_pst != null)
		{
			Destroy(float_pst);
			Destroy(float_pst.gameObject);
			float_pst = null;
		}
		if(float_msg != null)
		{
			Destroy(float_msg);
			Destroy(float_msg.gameObject);
			float_msg = null;
		}

		if(strips !=null)
		{
			strips.Clear();
			strips = null;
		}
	}

	/// <summary>
	/// Called from viewDidLoad; later calls return at once.
	/// </summary>
	public void Initialize()
	{
		if(initialized) return;

		isConnecting = false;

		float_msg.Hide();
		float_pst.Hide();
		float_receive.Hide();

		initialized = true;
	}


	/// <summary>
	/// Rebuilds the strips from root.data.presentList.list. Reverse works in place on that shared
	/// list, so the new order is also what root.data holds afterwards.
	/// </summary>
	private void CreatePresentDataList()
	{
		gridroot.Reposition();
		gridroot.repositionNow = true;

		//先にクリアする
		int count = strips.Count;
		// Old strips are destroyed before the list is replaced; Unity finishes Destroy at the end
		// of the frame.
		for(int i=0; i<count; i++)
		{
			Destroy(strips[i].gameObject);
			Destroy(strips[i]);
		}

		//プレゼントを作る
		List<PresentData> thePresentList = root.data.presentList.list;
		count = thePresentList.Count;
		thePresentList.Reverse();   // 新しいものを上に表示する

		strips = new List<PresentStripController>();

		//　すべてうけとって　無効がデフォ
		btn_present_uketori.gameObject.SetActive(true);
		// The receive-all button is shown but disabled until the loop finds a present with
		// isImportant 0.
		btn_present_uketori.isEnabled = false;

		// アイテムボタン化
		for(int i=0; i<count; i++)
		{
			PresentStripController strip = Instantiate(prefab_strip, new Vector3(0f,0f,0f), Quaternion.identity) as PresentStripController;
			strip.transform.parent = gridroot.transform;
			strip.transform.localScale = Vector3.one;

			// Every strip starts at y 0; Update then eases it to its row.
			strip.transform.localPosition = new Vector3(0f,0f,-10f);
			strip.viewController = this;

			PresentData p = thePresentList[i];

			strip.Show(p);
			strips.Add(strip);

			//受取可能なプレゼントが一個でもあったら一括受け取りのボタンを有効にする。一件しかないときは無効にする
			if(p.isImportant == 0) btn_present_uketori.isEnabled = true;
		}

		gridroot.Reposition();

		// One present never enables receive-all: if that present has isImportant 0 the loop
		// enables the button and this line disables it again; with zero presents it stays
		// disabled.
		if(count <= 1) btn_present_uketori.isEnabled = false;     // 一個の時は透過にする
	}

	// プレゼントのメッセージを表示
	public void ShowData(PresentStripController strip)
	{
		PresentData p = strip.data;

		// A present with at least one attachment opens the float that has a receive button,
		// otherwise the message-only float; z -11 puts it in front of strips at -10.
		if (p.attachList != null && p.attachList.Count > 0)
		{
			//プレゼントを受け取るボタン付き
			float_pst.transform.localPosition = new Vector3(0f,0f,-11f);
			float_pst.Show(strip);
		}
		else
		{
			//プレゼントを受け取るボタンなし
			float_msg.transform.localPosition = new Vector3(0f,0f,-11f);
			float_msg.Show(strip);
		}
	}

	private void HideFloat()
	{
		float_msg.Hide();
		float_pst.Hide();
	}

	/// <summary>
	/// Shows the receive confirmation; its cancel action only hides the alert. E.g. ReceiveStrip
	/// with 3 attachments leaves receivedPresentCount at 3 and gives the single-receive text, while
	/// ReceiveAll's 9999 gives the bulk text.
	/// </summary>
	public void ShowDidReceive ()
	{
		System.Action onCancel = () => {
			root.alert.HideAlert();
		};

		string title_str;
		string msg_str;

		title_str = "プレゼント";

		int p_count = receivedPresentDatas.Count;	// PresentDataが何個あるか
		int a_count = 0;							// PresentData1つに付き、どれだけattachListがあるか
		int allAttachCount = 0;						// 一括で受け取った場合 attachListの数はいくつになるのか
        for(int i=0; i<p_count; i++)
        {
			a_count = receivedPresentDatas[i].attachList.Count;
			allAttachCount += a_count;
		}

		msg_str = "プレゼントをうけとりました。";

		if (receivedPresentCount > 999) msg_str = "一括でプレゼントをうけとりました。";

		root.alert.ShowAlert(AlertType.NORMAL, title_str, msg_str, onCancel);
	}

	// 「受け取りとメッセージ消す」ボタン
	public void DeleteStrip (PresentStripController strip)
	{
		// This request is sent without a completion handler, so the list is rebuilt below from
		// local data rather than refetched.
		root.api.RecievePresent(strip.data.id);	//プレゼント受取

		//内容削除　メッセージ削除してリストを新しく作り直す
		int t_count = strips.Count;
		List<PresentData> p_lists = new List<PresentData>();

		t_count = strips.Count;
		for(int i=0; i<t_count; i++)
		{
			if(strips[i] == strip)  // 本を消すと直す
			{

			}
			else  // ほかのは作り直し
			{
				p_lists.Add(strips[i].data);
			}

			// Every strip is destroyed, kept or not; the kept ones are recreated below.
			Destroy(strips[i].gameObject);
			Destroy(strips[i]);
		}

		panel.transform.localPosition = new Vector3(0, Y_Scroll_list, 0);	// スクロールバーの位置を最上部に持ってくる
        // Resets the clip y to Y_range with a fixed 615 by 448 size.
        panel.clipRange = new Vector4(0, Y_range, 615,448);

		strips = new List<PresentStripController>();

		t_count = p_lists.Count;
		for(int i=0; i<t_count; i++)
		{
			PresentStripController new_strip = Instantiate(prefab_strip, new Vector3(0f,0f,0f), Quaternion.identity) as PresentStripController;
			new_strip.transform.parent = gridroot.transform;
			new_strip.transform.localScale = Vector3.one;

			// New strips start at their row, y = -100*i, e.g. the third at -200.
			new_strip.transform.localPosition = new Vector3(0f,0f - (float)(i*100),-10f);
			new_strip.viewController = this;
			new_strip.data = p_lists[i];

			new_strip.Show(new_strip.data);
			strips.Add(new_strip);
		}
		gridroot.Reposition();
		gridroot.repositionNow = true;

		t_count = strips.Count;

		HideFloat();
	}

	/// <summary>
	/// Copies only message and sender; id, attachList and the rest keep PresentData's defaults.
	/// </summary>
	private PresentData ClonePresentData(PresentData d0)
	{
		PresentData d1 = new PresentData();

		d1.message = d0.message;
		d1.sender = d0.sender;

		return d1;
	}

	/// <summary>
	/// Receives one present; onCancel unsubscribes the completion handler, clears isConnecting and
	/// the frame counter, and hides the floats.
	/// </summary>
	public void ReceiveStrip (PresentStripController strip)
	{
		receivedPresentDatas.Clear();
		receivedPresentDatas.Add (ClonePresentData(strip.data));
		receivedPresentCount = strip.data.attachList.Count;

		System.Action onCancel = () => {
			print ("通信エラーによるキャンセル処理:プレゼントうけとり");

			root.api.onCompleteRecievePresent -= OnCompleteReceivePresent;	// 一応このアクションを解除する。
			isConnecting = false;
			preventUserInteractionTime = 0;
			HideFloat();
		};

		isConnecting = true;
		preventUserInteractionTime = 0;
		// Removing first keeps a single subscription; -= on a handler that is not attached does
		// nothing.
		root.api.onCompleteRecievePresent -= OnCompleteReceivePresent;	// 一応このアクションを解除する。
		root.api.onCompleteRecievePresent += OnCompleteReceivePresent;	// 受取の通信が終わった  受け取りに移る
		root.api.RecievePresent(strip.data.id, onCancel);
	}

	/// <summary>
	/// Shared completion for single and bulk receives. The alert is shown at once, before the
	/// refetched list arrives and OnCompleteGetPresentListRefresh rebuilds the strips.
	/// </summary>
	public void OnCompleteReceivePresent ()
	{

		isConnecting = false;
		print("OnCompleteReceivePresent");
		root.api.onCompleteRecievePresent -= OnCompleteReceivePresent;
		root.api.onCompleteGetPresentList += OnCompleteGetPresentListRefresh;

		root.api.GetPresentList();    //　リストの再取得

		HideFloat();

		ShowDidReceive();
	}

    /// <summary>
    /// Bulk receive: copies every strip whose present has isImportant 0, then sends -1 as the id.
    /// Its onCancel, unlike ReceiveStrip's, leaves the floats as they are.
    /// </summary>
    private void ReceiveAll()
    {
        // Returns until 30 frames have passed since the counter was last reset.
        if (preventUserInteractionTime < 30) return;
        preventUserInteractionTime = 0;
		root.sound.PlaySE("se_button_tap_1");

        // 受け取ったプレゼントの枚数、カードの枚数をチェックしておく。
		receivedPresentCount = 0;
		receivedPresentDatas.Clear();
		int count = strips.Count;

        for (int i = 0; i < count; i++ )
        {
			PresentStripController strip = strips[i];
			PresentData p = strip.data;
			// すべてうけとるをしてアラート表示する対象は、受け取り可能なものと、受け取りボタンがあるもの
			if(p.isImportant == 0)
			{
				receivedPresentCount += p.attachList.Count;   // 受け取ったプレゼントの合計件数 footerに

				PresentData cloneData = ClonePresentData(p);
				receivedPresentDatas.Add(cloneData);
			}
        }

		//boolean型は0なら受け取り可能、1ならnull（拒否）
		receivedPresentCount = 9999;	// 一括受け取りのメッセージを出す

		isConnecting = true;
		System.Action onCancel = () => {
			print ("通信エラーによるキャンセル処理:プレゼント一括受け取り");

			root.api.onCompleteRecievePresent -= OnCompleteReceivePresent;	// 一応このアクションを解除する。
			isConnecting = false;
			preventUserInteractionTime = 0;
		};

		root.api.onCompleteRecievePresent -= OnCompleteReceivePresent;	// 一応このアクションを解除する。
		root.api.onCompleteRecievePresent += OnCompleteReceivePresent;	// 受取の通信が終わった  受け取りに移る
		root.api.RecievePresent(- 1, onCancel);
    }

	/// <summary>
	/// Destroys every strip and recreates one per data item in the same order; neither the data nor
	/// root.data changes.
	/// </summary>
	private void OnClickMessageSakujo()
	{
		gridroot.Reposition();
		gridroot.repositionNow = true;

		int count = strips.Count;
		List<PresentData> p_lists = new List<PresentData>();

		for(int i=0; i<count; i++)				// ストリップの中身を複製
		{
			p_lists.Add(strips[i].data);

			Destroy(strips[i].gameObject);
			Destroy(strips[i]);
		}

		strips = new List<PresentStripController>();	// もとのを全消去してから作り直し

		count = p_lists.Count;
		for(int i=0; i<count; i++)
		{
			PresentStripController strip = Instantiate(prefab_strip, new Vector3(0f,0f,0f), Quaternion.identity) as PresentStripController;
			strip.transform.parent = gridroot.transform;
			strip.transform.localScale = Vector3.one;

			strip.transform.localPosition = new Vector3(0f,0f,-10f);
			strip.viewController = this;

			PresentData p = p_lists[i];

			strip.Show(p);
			strips.Add(strip);
		}

		gridroot.Reposition();
	}
    /// <summary>
    /// Performs the same rebuild as OnClickMessageSakujo.
    /// </summary>
    private void OnClickPresentUketori()
    {
        gridroot.Reposition();
        gridroot.repositionNow = true;

        int count = strips.Count;
        List<PresentData> p_lists = new List<PresentData>();

        for (int i = 0; i < count; i++)             // ストリップの中身を複製
        {
            p_lists.Add(strips[i].data);

            Destroy(strips[i].gameObject);
            Destroy(strips[i]);
        }

        strips = new List<PresentStripController>();    // もとのを全消去してから作り直し

        count = p_lists.Count;
        for (int i = 0; i < count; i++)
        {
            PresentStripController strip = Instantiate(prefab_strip, new Vector3(0f, 0f, 0f), Quaternion.identity) as PresentStripController;
            strip.transform.parent = gridroot.transform;
            strip.transform.localScale = Vector3.one;

            strip.transform.localPosition = new Vector3(0f, 0f, -10f);
            strip.viewController = this;

            PresentData p = p_lists[i];

            strip.Show(p);
            strips.Add(strip);
        }

        gridroot.Reposition();
    }

	public void OnClickBack()
	{
		root.sound.PlaySE("se_button_tap_2");
		root.navigation.PushViewController("QuestScene");
	}
	/// <summary>
	/// After the increment completes, the list is refetched and the strips rebuilt.
	/// </summary>
	private void OnClickDebugAdd()
	{
		root.api._onCompleteIncrement += OnCompleteIncrementDebugTest;
		root.api._IncGachaPoint(500,1);
	}
	private void OnClickDebugAdd_gacha()
	{
		root.api._onCompleteIncrement += OnCompleteIncrementDebugTest;
		root.api._IncCredit(1000,1);
	}

	private void OnCompleteIncrementDebugTest()
	{
		// Unsubscribing first means each increment triggers one refresh.
		root.api._onCompleteIncrement -= OnCompleteIncrementDebugTest;
		
		root.api.onCompleteGetPresentList += OnCompleteGetPresentListRefresh;
		root.api.GetPresentList();    //　リストの再取得
	}
	/// <summary>
	/// Rebuilds and resets the scroll like OnCompleteGetPresentList, but never calls
	/// base.viewWillAppear.
	/// </summary>
	private void OnCompleteGetPresentListRefresh()
	{
		root.api.onCompleteGetPresentList -= OnCompleteGetPresentListRefresh;
		CreatePresentDataList();

		panel.transform.localPosition = new Vector3(0, Y_Scroll_list, 0);	// スクロールバーの位置を最上部に持ってくる
        Vector4 myVector = panel.clipRange;
        myVector.y = Y_range;
        panel.clipRange = myVector;
	}

    private void Awake()
    {
		// hierarchy and the fade are set here and again in viewDidLoad.
		hierarchy = 2;
		fade.To (1f, true);
    }

    private void Start()
    {
		print ("PresentView.Start");
    }

	
	public void OnBackKeyPressed ()
	{
		isShowing = false;
		root.navigation.PushViewController("QuestScene");
	}

	
    public void Update()
    {
		// Feeds the 30-frame throttle in ReceiveAll.
		preventUserInteractionTime++;

		int count = strips.Count;
		for (int i=0; i<count; i++)
		{
			Vector3 pos = strips[i].transform.localPosition;
			// Each frame a strip covers 99.9% of the distance to y = -100*i; e.g. strip 2 at y 0
			// moves to 0 + (-200 - 0) * 0.999 = -199.8.
			pos.y = pos.y + ((float)(-i*100) - pos.y) * (0.999f);
			strips[i].transform.localPosition = pos;
		}

        // The Android back key acts only while showing, while fade.destAlpha is not above 0 and
        // while no alert is open.
        if (isShowing && Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
			if(fade.destAlpha > 0.0f)
				return;
			if(root.alert.isOpened)
				return;
			OnBackKeyPressed ();
		}		
	}

    /// <summary>
    /// ビュー読み込み直後
    /// </summary>
    public override void viewDidLoad()
    {
        print("PresentView.viewDidLoad");

		// スクロールバーを一度ここで初期化。
		Vector3 scroll_pos = scrollBar.transform.localPosition;
		// The scroll bar sits at x 268 when this object's x scale exceeds 1, else at 295, and
		// starts with alpha 0.
		scroll_pos.x = gameObject.transform.localScale.x > 1 ? 268f : 295f;
		scrollBar.transform.localPosition = scroll_pos;
		scrollBar.GetComponent<UIScrollBar>().alpha = 0f;

		// root is looked up here, so the methods that use root.api and root.navigation need
		// viewDidLoad to have run first.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		hierarchy = 2;

        Initialize();
		fade.To (1f, true);
        base.viewDidLoad();
    }

    /// <summary>
    /// ビュー表示前
    /// </summary>
    public override void viewWillAppear()
    {
		print ("Present.viewWillAppear");
		fade.To (1f, true);

        // The receive-all button stays hidden until CreatePresentDataList shows it again.
        btn_present_uketori.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        gridroot.gameObject.SetActive(true);
        backGround.gameObject.SetActive(true);
        header.SetActive(true);
        xbasePanel.gameObject.SetActive(true);  // UIRootを表示する。ページ遷移すると消えるから。

		// base.viewWillAppear waits for this response and runs in OnCompleteGetPresentList.
		root.api.onCompleteGetPresentList += OnCompleteGetPresentList;
		root.api.GetPresentList();    //　リストの受け取りから始める
    }

	private void OnCompleteGetPresentList()
	{
		root.api.onCompleteGetPresentList -= OnCompleteGetPresentList;
		CreatePresentDataList();
		//データを受け取ってからリストを作る

		panel.transform.localPosition = new Vector3(0, Y_Scroll_list, 0);	// スクロールバーの位置を最上部に持ってくる
        Vector4 myVector = panel.clipRange;
        myVector.y = Y_range;
        panel.clipRange = myVector;

		// A later list response in the same appearance rebuilds the strips without repeating the
		// base call.
		if(!isViewAppeared)
		{
			isViewAppeared = true;
			base.viewWillAppear();
		}
	}

    /// <summary>
    /// ビュー表示直後
    /// </summary>
    public override void viewDidAppear()
    {
        print("PresentView.viewDidAppear");
		isConnecting = false;
		fade.To (0f, false);
		// From here on Update accepts the Android back key.
		isShowing = true;
        base.viewDidAppear();
    }

    /// <summary>
    /// ビュー非表示直前
    /// </summary>
    public override void viewWillDisappear()
    {
        print("PresentView.viewWillDisappear");

        float_msg.Hide();
        float_pst.Hide();
        float_receive.Hide();

		// Cleared before the views are hidden, so the back key stops working at once.
		isShowing = false;
        panel.gameObject.SetActive(false);
        gridroot.gameObject.SetActive(false);
        backGround.gameObject.SetActive(false);
        header.SetActive(false);
        xbasePanel.gameObject.SetActive(false);

        base.viewWillDisappear();
    }

    /// <summary>
    /// ビュー非表示直後
    /// </summary>
    public override void viewDidDisappear()
    {
        print("PresentView.viewDidDisappear");
		// Lets the next list response call base.viewWillAppear again.
		isViewAppeared = false;
        base.viewDidDisappear();
    }

    /// <summary>
    /// クリーンアップ後
    /// </summary>
    public override void viewDidUnload()
    {
        print("PresentView.viewDidUnload");
        base.viewDidUnload();
    }
}
