/*
 * Runs one deck icon button. SetIconData loads a DeckPocket into the sprites and the shoulder, and
 * GetIconDisplayNum turns a sort mode into the label text. Show, Hide, SetAlpha, Lock and Unlock
 * control how the icon looks and whether it takes input. The Kyouka press handler registers a
 * per-frame closure with EnterFrameController that measures touch movement and sends "StartDrag"
 * to the grid two levels up once the press reads as a hold or a vertical drag. The click and
 * release handlers remove that closure and send "OnClickShousaiBtn" or "EndIconDrag" up the parent
 * chain. PressRenderFunc holds the live closure and count counts its frames; a negative count
 * makes most handlers return early.
 */
using System;
using UnityEngine;

public class DeckIconBtnController : MonoBehaviour
{
    public DeckIconBtnControllerData deckIconBtnControllerData;

    public int i;
    public DeckPocket pocketdata;
    public UISprite gtp;
    public UISprite newmark;
    public UISprite star;
    public DeckIconShoulderController shoulder;

    /// <summary>
    /// Stays -1 until SetIconData copies the pocket's badge number.
    /// </summary>
    private int _badgenum = -1;

    private bool initialized = false;
    /// <summary>
    /// The per-frame closure registered by the last Kyouka press; every handler removes it first so
    /// that two movement trackers never run together.
    /// </summary>
    private System.Action PressRenderFunc = null;
    /// <summary>
    /// Frames elapsed since the last Kyouka press. It is reset to 0 on press, and a negative value
    /// blocks the click, press and release handlers.
    /// </summary>
    public int count = 0;

    public bool isLocked = false;
    
    public UISprite waku;
    public UISprite badge;
    public UISprite image;
    public UISprite image_siro;
    public UISprite kuro;
    public UISprite image_hatena;
    public UISprite sozai;
    public UISprite moto;

    public UILabel label_num;

    [SerializeField]
    private float _alpha = 1.0f;

    /// <summary>
    /// Sort modes 1, 2, 3, 8 and 9 show the level, or "MAX" once level &gt;= maxLevel; 4 to 7 show
    /// HP, attack, heal and cost; any other mode gives an empty string. For example, level 12 with
    /// maxLevel 40 gives "Lv.12", and level 40 gives "MAX". pocketdata must already be set by
    /// SetIconData. Each call also sets the label to half scale.
    /// </summary>
    public string GetIconDisplayNum(int sortnum)
    {
        label_num.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        if (sortnum == 1) {
            if (pocketdata.m_pocket.level >= pocketdata.m_weapon.maxLevel) {
                return "MAX";
            }
            return "Lv." + pocketdata.m_pocket.level + "";
        }
        
        if (sortnum == 2) {
            if (pocketdata.m_pocket.level >= pocketdata.m_weapon.maxLevel) {
                return "MAX";
            }
            return "Lv." + pocketdata.m_pocket.level + "";
        }

        if (sortnum == 3) {


            if (pocketdata.m_pocket.level >= pocketdata.m_weapon.maxLevel) {
                return "MAX";
            }
            return "Lv." + pocketdata.m_pocket.level + "";
        }

        if (sortnum == 4) {
            return pocketdata.m_pocket.currentHp + "";
        }

        if (sortnum == 5) {
            return pocketdata.m_pocket.currentAtk + "";
        }

        if (sortnum == 6) {
            return pocketdata.m_pocket.currentHeal + "";
        }

        if (sortnum == 7) {
            return pocketdata.m_pocket.cost + "";
        }

        if (sortnum == 8) {
            if (pocketdata.m_pocket.level >= pocketdata.m_weapon.maxLevel) {
                return "MAX";
            }
            return "Lv." + pocketdata.m_pocket.level + "";
        }

        if (sortnum == 9) {
            if (pocketdata.m_pocket.level >= pocketdata.m_weapon.maxLevel) {
                return "MAX";
            }
            return "Lv." + pocketdata.m_pocket.level + "";
        }
        return string.Empty;
	}

    public void UpdateIconDisplayNum(int sortnum)
    {
        label_num.text = string.Empty + GetIconDisplayNum(sortnum);
    }

    /// <summary>
    /// Shows image_siro and hides image_hatena, kuro and waku, then loads the weapon's icon. The
    /// shoulder is reset before it gets the new pocket and favorite flag, so no state from a
    /// previous pocket carries over.
    /// </summary>
    public void SetIconData(DeckPocket pocketdata)
    {
        Util.Active(image_hatena.gameObject, false);
        Util.Active(image_siro.gameObject, true);
        Util.Active(kuro.gameObject, false);

        //アイコンスプライト
        this.pocketdata = pocketdata;
        this.badgenum = pocketdata.badgenum;
        IconManager.SetIconAt(image, pocketdata.m_weapon.id, false);
        this.level = pocketdata.m_pocket.level;
        
		//通常のアイコンは最初非表示
		Util.Active(waku.gameObject, false);
		
        // Shoulder
        if (this.shoulder != null) {
            this.shoulder.Reset();
            this.shoulder.pocket = this.pocketdata.m_pocket;
            this.shoulder.b_star = DeckMasterDataManagerProxy.IsFavoriteID(this.pocketdata.m_pocket.id);
            this.shoulder.Show();
        }
    }

    /// <summary>
    /// Acts only when the object is inactive, so repeated calls don't show the shoulder twice. The
    /// shoulder's pocket is refreshed first when pocketdata is present.
    /// </summary>
    public void Show()
    {
        if (this.gameObject.activeSelf == false) {
            if (this.shoulder != null) {
                if (this.pocketdata != null) {
                    this.shoulder.pocket = this.pocketdata.m_pocket;
                }
                this.shoulder.Show();
            }
            this.gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (this.gameObject.activeSelf == true) {
            if (this.shoulder != null) {
                this.shoulder.Hide();
            }
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The initialized guard makes the badge and NEW mark get hidden only on the first call.
    /// </summary>
    public void Initialize()
    {
        if (initialized == false) {
            initialized = true;

            // バッジ
            this.badge.gameObject.SetActive(false);

            // NEWマーク
            this.newmark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reading this requires pocketdata to be set.
    /// </summary>
    public int level
    {
        get {
            return pocketdata.m_pocket.level;
        }
        
        set {
            int level = value;
            if (level > 99) {
                level = 99;
            }
        }
    }
    
    public int badgenum
    {
        get {
            return _badgenum;
        }
        set {
            _badgenum = value;
        }
    }

    //共通
    //共通
    //共通
    void OnClickIconBtn_Kyouka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }
        
        Transform card_container = this.transform.parent;
        Transform card_folder_grid = card_container.transform.parent;
        Transform card_folder_scrollview = card_folder_grid.transform.parent;
        Transform card_folder = card_folder_scrollview.transform.parent;
        Transform deck_kyouka = card_folder.transform.parent;

        if (count >= 0) {
            card_folder.gameObject.SendMessage("OnClickShousaiBtn", this.pocketdata);
        }
        card_folder_grid.SendMessage("EndIconDrag", "click");
    }

    /// <summary>
    /// Input.GetTouch(0) needs at least one active touch.
    /// </summary>
    public Vector3 GetTouchPoint()
    {
        Vector3 touchpoint = Input.GetTouch(0).position;
        return touchpoint;
    }

    /// <summary>
    /// For the four tutorial states checked below (mode 1 at step 41, mode 3 at steps 103 and 106,
    /// mode 4 at step 203), the tutorial advances and the drag starts at once, skipping movement
    /// detection. Otherwise a closure is registered that decides each frame whether to start a
    /// drag.
    /// </summary>
    void OnPressIconBtn_Kyouka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }

        DeckViewController v = DeckViewController.instance;
        int step = v.GetGlobalTutoralStep();
        if (v.isPlayingTut == 1 && step == 41) {
            v.root.tutorial.HidePointArrow();
            v.root.tutorial.Next(null);
            print ("41>42 ドロップをうながすアテンション");
            print ("stepId:" + v.root.tutorial.stepId);
            Transform card_container = this.transform.parent;
            Transform card_folder_grid = card_container.transform.parent;
            card_folder_grid.SendMessage("StartDrag", this);
            return;
        } else if (v.isPlayingTut == 3 && v.GetGlobalTutoralStep() == 103) {
            print ("103>104 ベースをせんたく > ドロップへ");
            v.root.tutorial.HidePointArrow();
            v.root.tutorial.Next(null);
            Transform card_container = this.transform.parent;
            Transform card_folder_grid = card_container.transform.parent;
            card_folder_grid.SendMessage("StartDrag", this);
            return;
        } else if (v.isPlayingTut == 3 && v.GetGlobalTutoralStep() == 106) {
            print ("106>107 そざいせんたく > ドロップへ");
            v.root.tutorial.HidePointArrow();
            v.root.tutorial.Next(null);
            Transform card_container = this.transform.parent;
            Transform card_folder_grid = card_container.transform.parent;
            card_folder_grid.SendMessage("StartDrag", this);
            return;
        } else if (v.isPlayingTut == 4 && v.GetGlobalTutoralStep() == 203) {
            print ("203>204 ベースをせんたく > ドロップへ");
            v.root.tutorial.HidePointArrow();
            v.root.tutorial.Next(null);
            Transform card_container = this.transform.parent;
            Transform card_folder_grid = card_container.transform.parent;
            card_folder_grid.SendMessage("StartDrag", this);
            return;
        }

        // A negative count leaves the press without a tracker.
        if (this.count < 0) {
            return;
        }
        this.count = 0;
        
        Vector3 startpos = this.GetTouchPoint();

        float dx_total = 0.0f;
        float dy_total = 0.0f;
        
        // Each frame adds the absolute touch movement to the running totals and stops itself if
        // the icon has been deactivated.
        System.Action render_func = delegate() {
            if (this.gameObject != null && this.gameObject.activeSelf == false) {
                EnterFrameController.markAsRemovalFunc(PressRenderFunc);
                return;
            }

            count++;
            Vector3 pos = GetTouchPoint();
            
            var x = pos.x - startpos.x;
            var y = pos.y - startpos.y;
            dx_total += Mathf.Abs(x);
            dy_total += Mathf.Abs(y);

            startpos = pos;

            // After more than two frames, a small combined movement with almost no horizontal
            // drift counts as a hold. For example, moves of (1,3), (0,2) and (0,1) give dx 1 and
            // dy 6, so dtotal is about 6.08, which is under 12, and dx is under 2, so the drag
            // starts.
            if (this.count > 2) {
                float dtotal = Mathf.Sqrt(dx_total * dx_total + dy_total * dy_total);
                if (dtotal < 12.0f) {
                    if (Mathf.Abs(dx_total) < 2.0f) {
                        EnterFrameController.markAsRemovalFunc(PressRenderFunc);
                        Transform card_container0 = this.transform.parent;
                        Transform card_folder_grid0 = card_container0.transform.parent;
                        if (card_folder_grid0 != null) {
                            card_folder_grid0.SendMessage("StartDrag", this);
                        }
                    }
                }
            }
            
            //もしくは変位が一定の値を超えても同じ。
            if (dy_total > 88) {
                //お前は上下にスクロールしとるんじゃないんけ．だったらドラッグして移動だ！
                EnterFrameController.markAsRemovalFunc(PressRenderFunc);
                Transform card_container = this.transform.parent;
                Transform card_folder_grid = card_container.transform.parent;
                if (card_folder_grid != null) {
                    card_folder_grid.SendMessage("StartDrag", this);
                }
            }
            
            return;
        };


        EnterFrameController.AddEnterframe(render_func);
        PressRenderFunc = render_func;
    }

    /// <summary>
    /// Ends the press, then tells the grid the drag ended by release unless count is negative.
    /// </summary>
    void OnReleaseIconBtn_Kyouka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }

        if (this.count < 0) {
            return;
        }
        
        Transform card_container = this.transform.parent;
        Transform card_folder_grid = card_container.transform.parent;
        card_folder_grid.SendMessage("EndIconDrag", "release");
    }

    /// <summary>
    /// Works like the Kyouka click, but the drag end goes to the scrollview, three levels up, and a
    /// negative count suppresses both messages.
    /// </summary>
    void OnClickIconBtn_Sinka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }

        if (this.count < 0) {
            return;
        }
        
        Transform card_container = this.transform.parent;
        Transform card_folder_grid = card_container.transform.parent;
        Transform card_folder_scrollview = card_folder_grid.transform.parent;
        Transform card_folder = card_folder_scrollview.transform.parent;
        
        card_folder.gameObject.SendMessage("OnClickShousaiBtn", this.pocketdata);
        
        card_folder_scrollview.SendMessage("EndIconDrag", "click");
    }
    
    /// <summary>
    /// Starts a drag on the scrollview right away, without tracking movement.
    /// </summary>
    void OnPressIconBtn_Sinka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }

        if (this.count < 0) {
            return;
        }

        Transform card_container = this.transform.parent;
        Transform card_folder_grid = card_container.transform.parent;
        Transform card_folder_scrollview = card_folder_grid.transform.parent;
        card_folder_scrollview.SendMessage("StartDrag", this);
    }
    
    void OnReleaseIconBtn_Sinka()
    {
        if (PressRenderFunc != null) {
            EnterFrameController.markAsRemovalFunc(PressRenderFunc);
        }

        if (this.count < 0) {
            return;
        }
        
        Transform card_container = this.transform.parent;
        Transform card_folder_grid = card_container.transform.parent;
        Transform card_folder_scrollview = card_folder_grid.transform.parent;
        card_folder_scrollview.SendMessage("EndIconDrag", "release");
    }
    
    /// <summary>
    /// The frame, label and badge fade with x while image and image_siro stay fully opaque. kuro is
    /// shown below 1 with alpha 1 - x, so x = 0.4 puts it at 0.6. The activeSelf checks avoid
    /// redundant SetActive calls.
    /// </summary>
    public void SetAlpha(float x)
    {
        this._alpha = x;
        this.waku.alpha = x;
        this.label_num.alpha = x;
        this.badge.alpha = x;
        
        if (x < 1.0f) {
            if (!this.kuro.gameObject.activeSelf) {
                this.kuro.gameObject.SetActive(true);
            }
        } else {
            if (this.kuro.gameObject.activeSelf) {
                this.kuro.gameObject.SetActive(false);
            }
        }

        this.kuro.alpha = 1.0f - x;
        this.image.alpha = 1.0f;

        this.image_siro.alpha = 1.0f;
    }
    
    /// <summary>
    /// Disables only a BoxCollider on this object itself, which stops the button from receiving
    /// touches.
    /// </summary>
    public void Lock()
    {
        this.isLocked = true;
        BoxCollider box = this.gameObject.GetComponent<BoxCollider>();
        if (box != null) {
            box.enabled = false;
        }
    }
    
    public void Unlock()
    {
        this.isLocked = false;
        // GetComponentInChildren also checks this object itself, so a collider that Lock disabled
        // here is found again.
        BoxCollider box = this.gameObject.GetComponentInChildren<BoxCollider>();
        if (box != null) {
            box.enabled = true;
        }
    }
    
    /// <summary>
    /// Each assigned widget has its component and then its GameObject destroyed, and its field is
    /// nulled; the null checks skip references that were never set.
    /// </summary>
    private void OnDestroy()
    {
        if (this.label_num != null) {
            GameObject.Destroy(this.label_num);
            GameObject.Destroy(this.label_num.gameObject);
            this.label_num = null;
        }
        if (this.moto != null) {
            GameObject.Destroy(this.moto);
            GameObject.Destroy(this.moto.gameObject);
            this.moto = null;
        }
        if (this.sozai != null) {
            GameObject.Destroy(this.sozai);
            GameObject.Destroy(this.sozai.gameObject);
            this.sozai = null;
        }
        if (this.image != null) {
            GameObject.Destroy(this.image);
            GameObject.Destroy(this.image.gameObject);
            this.image = null;
        }
        if (this.badge != null) {
            GameObject.Destroy(this.badge);
            GameObject.Destroy(this.badge.gameObject);
            this.badge = null;
        }
     
        if (this.star != null) {
            GameObject.Destroy(this.star);
            GameObject.Destroy(this.star.gameObject);
            this.star = null;
        }
        if (this.waku != null) {
            GameObject.Destroy(this.waku);
            GameObject.Destroy(this.waku.gameObject);
            this.waku = null;
        }
        if (this.pocketdata != null) {
            pocketdata = null;
        }
    }

    // Use this for initialization
    void Awake () {
        // Hides the badge when the object loads, before Initialize runs.
        this.badge.gameObject.SetActive(false);
    }
	
	void Start () {

    }

    void Update () {

    }
}
