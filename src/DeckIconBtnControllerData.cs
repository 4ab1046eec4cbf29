/*
 * Keeps the state of a deck icon button without any sprites or input: pocket, badge number, alpha,
 * lock and showing flags. It copies the display rules of DeckIconBtnController, and its input
 * handlers and UpdateIconDisplayNum are empty.
 */
using System;
using UnityEngine;

public class DeckIconBtnControllerData
{
    public Vector3 localPosition = new Vector3(0.0f, 0.0f, 0.0f);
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
    private System.Action PressRenderFunc = null;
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

    /// <summary>
    /// Starts as true and is changed only by Show and Hide.
    /// </summary>
    public bool isShowing = true;

    /// <summary>
    /// Uses the same sort-mode mapping as the button, with "MAX" at level &gt;= maxLevel, but
    /// without scaling a label. pocketdata must be set first, or reading it throws.
    /// </summary>
    public string GetIconDisplayNum(int sortnum)
    {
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
    }

    /// <summary>
    /// Stores the pocket and copies its badge number; unlike the button, no sprites change.
    /// </summary>
    public void SetIconData(DeckPocket pocketdata)
    {
        //アイコンスプライト
        this.pocketdata = pocketdata;
        this.badgenum = pocketdata.badgenum;
        this.level = pocketdata.m_pocket.level;
    }
    
    public void Show()
    {
        isShowing = true;
    }
    
    public void Hide()
    {
        isShowing = false;
    }
    
    public void Initialize()
    {
        if (initialized == false) {
            initialized = true;
        }
    }
    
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
    }
    
    /// <summary>
    /// Input.GetTouch(0) needs at least one active touch.
    /// </summary>
    public Vector3 GetTouchPoint()
    {
        Vector3 touchpoint = Input.GetTouch(0).position;
        return touchpoint;
    }
    
    void OnPressIconBtn_Kyouka()
    {
    }
    
    void OnReleaseIconBtn_Kyouka()
    {
    }
    
    void OnClickIconBtn_Sinka()
    {
    }
    
    void OnPressIconBtn_Sinka()
    {
    }
    
    void OnReleaseIconBtn_Sinka()
    {
    }
    
    /// <summary>
    /// Kept only for GetAlpha to read back; it defaults to fully opaque.
    /// </summary>
    private float alpha = 1.0f;
    public void SetAlpha(float x)
    {
        alpha = x;
    }
    
    public float GetAlpha()
    {
        return alpha;
    }
    
    /// <summary>
    /// Lock and Unlock only flip the flag and touch no collider.
    /// </summary>
    public void Lock()
    {
        this.isLocked = true;
    }
    
    public void Unlock()
    {
        this.isLocked = false;
    }
    
    private void OnDestroy()
    {
   
        // Dropping the pocket reference is all the cleanup this class does.
        if (this.pocketdata != null) {
            pocketdata = null;
        }
    }

    // Use this for initialization
    void Awake () {
        this.badge.gameObject.SetActive(false);
    }
    
    void Start () {
        
    }
    
    void Update () {
        
    }
}
