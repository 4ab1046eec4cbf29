/*
 * Shows the result of a weapon strengthening: before and after stats, a level and experience bar
 * that plays through each level gained, limit-break stars and a card image. Initialize must run
 * before Show or Hide do anything, because it records which children start active. Show fills the
 * stars and starts the _Show coroutine, which sets labels and the bar's starting scale. Update
 * then advances the bar a step per frame, pops a level-up sprite per level, and handles the
 * tutorial step and the two-stage tap skip. The animation state lives in the bar, level and skip
 * fields shared by _Show and Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckResultKyoukaPageViewController : DeckPageViewController
{
    private bool visible;
    /// <summary>
    /// Frame count when the page opened or when the last skip happened; Update measures its tap and
    /// tutorial delays from it.
    /// </summary>
    private int time;
    public RootManager root;
    public UILabel label_atk_before;
    public UILabel label_atk_after;
    public UILabel label_kaifuku_before;
    public UILabel label_kaifuku_after;
    public UILabel label_life_before;
    public UILabel label_life_after;
    public UITexture cardimage;
    public Texture2D maintex;
    public UILabel label_cost;
    public UILabel label_currentExp;
    public UILabel label_nextExp;
    public UILabel label_nextExp2;
    public UILabel label_level;
    public UILabel label_levelmax;
    public UISprite bar;
    public UISprite sprite_bar_exp;
    public UISprite sprite_exp2;
    public UISprite sprite_gtp;
    public UILabel label_gtp;
    /// <summary>
    /// Star sprites in display order; star counts above this list's size are capped to it.
    /// </summary>
    public List<UISprite> gtp_stars = new List<UISprite>();
    /// <summary>
    /// Each direct child's activeSelf, recorded once by Initialize, so _Show reactivates only
    /// children that started active.
    /// </summary>
    private Dictionary<GameObject, bool> initialVisibleDict = new Dictionary<GameObject, bool>();
    private DeckWeaponPocketDataClone _before;
    private WeaponPocketData _after;
    /// <summary>
    /// Frames Update waits before animating; _Show sets it to 4.
    /// </summary>
    private int waitcount;
    private WeaponData weapondata;
    private bool initiaized;
    public string weapon_pocket_id_target = string.Empty;
    /// <summary>
    /// 0 while the bar is still animating; 1 once it has jumped or run to the final result, after
    /// which a tap leaves the page.
    /// </summary>
    private int skiplevel;
    /// <summary>
    /// Bar units added per frame: a hundredth of the bar maximum on the final level, a thirty-third
    /// on each intermediate level.
    /// </summary>
    private float increment = 1f;
    /// <summary>
    /// Experience that fills the bar at the level being played, which is 223 pixels wide.
    /// </summary>
    private float currentBarMax = 33f;
    private bool isMaxTanren;
    private float currentPlayingLevel;
    private float currentBarValue;

    /// <summary>
    /// Object.Destroy is deferred to the end of the frame, so reading gameObject from a component
    /// just passed to it still works.
    /// </summary>
    private void OnDestroy()
    {
        if (root != null)
        {
            root = null;
        }
        if (label_atk_before != null)
        {
            Object.Destroy(label_atk_before);
            Object.Destroy(label_atk_before.gameObject);
            label_atk_before = null;
        }
        if (label_atk_after != null)
        {
            Object.Destroy(label_atk_after);
            Object.Destroy(label_atk_after.gameObject);
            label_atk_after = null;
        }
        if (label_kaifuku_before != null)
        {
            Object.Destroy(label_kaifuku_before);
            Object.Destroy(label_kaifuku_before.gameObject);
            label_kaifuku_before = null;
        }
        if (label_kaifuku_after != null)
        {
            Object.Destroy(label_kaifuku_after);
            Object.Destroy(label_kaifuku_after.gameObject);
            label_kaifuku_after = null;
        }
        if (label_life_before != null)
        {
            Object.Destroy(label_life_before);
            Object.Destroy(label_life_before.gameObject);
            label_life_before = null;
        }
        if (label_life_after != null)
        {
            Object.Destroy(label_life_after);
            Object.Destroy(label_life_after.gameObject);
            label_life_after = null;
        }
        if (cardimage != null)
        {
            Object.Destroy(cardimage);
            Object.Destroy(cardimage.gameObject);
            cardimage = null;
        }
    }

    /// <summary>
    /// Stars are reset before drawing: every star is hidden, then the first maxLimitBreakCount are
    /// shown off, and the first limitBreakCount are switched on. For example, with 4 stars, a
    /// maximum of 5 and a count of 2, all 4 show and the first 2 are on.
    /// </summary>
    public void Show(DeckWeaponPocketDataClone before, WeaponPocketData after)
    {
        if (!initiaized)
        {
            return;
        }
        _before = before;
        _after = after;
        // StartCoroutine with a string looks the method up by name, so renaming _Show breaks this
        // call.
        base.StartCoroutine("_Show");
        sprite_gtp.gameObject.SetActive(true);
        sprite_gtp.gameObject.SetActive(false);
        label_gtp.text = after.limitBreakCount + "/" + after.maxLimitBreakCount;
        int count = gtp_stars.Count;
        for (int i = 0; i < count; i++)
        {
            gtp_stars[i].gameObject.SetActive(true);
            gtp_stars[i].gameObject.SetActive(false);
        }
        count = after.maxLimitBreakCount;
        if (count > gtp_stars.Count)
        {
            count = gtp_stars.Count;
        }
        for (int i = 0; i < count; i++)
        {
            gtp_stars[i].gameObject.SetActive(true);
            gtp_stars[i].spriteName = "gtp_star_off";
        }
        count = after.limitBreakCount;
        if (count > gtp_stars.Count)
        {
            count = gtp_stars.Count;
        }
        for (int i = 0; i < count; i++)
        {
            gtp_stars[i].spriteName = "gtp_star_on";
        }
    }

    /// <summary>
    /// Copies the pair passed to Show, fills the labels, and picks the bar scale by whether a level
    /// was gained. It then waits on the card download and may start the limit-break sprite
    /// animation.
    /// </summary>
    private IEnumerator _Show()
    {
        DeckWeaponPocketDataClone before = _before;
        WeaponPocketData after = _after;
        this.visible = true;
        int childCount = base.transform.childCount;
        int i = 0;
        while (i < childCount)
        {
            GameObject child = base.transform.GetChild(i).gameObject;
            // Every current child must have been present when Initialize ran, or this dictionary
            // lookup throws.
            if (this.initialVisibleDict[child])
            {
                child.SetActive(true);
            }
            i = (i + 1);
        }
        this.time = Time.frameCount;
        WeaponPocketData pocket = DeckMasterDataManagerProxy.GetWeaponPocketData(this.weapon_pocket_id_target);
        ComposeAwardData award = this.root.data.composeAwardData;
        WeaponData master = DeckMasterDataManagerProxy.GetMasterWeaponData(pocket.weaponId);
        this.weapondata = master;
        this.label_atk_before.text = string.Empty + before.currentAtk;
        this.label_kaifuku_before.text = string.Empty + before.currentHeal;
        this.label_life_before.text = string.Empty + before.currentHp;
        this.label_atk_after.text = string.Empty + after.currentAtk;
        this.label_kaifuku_after.text = string.Empty + after.currentHeal;
        this.label_life_after.text = string.Empty + after.currentHp;
        this.label_cost.text = after.cost + string.Empty;
        this.label_currentExp.text = string.Empty + after.totalExp;
        this.label_nextExp.text = string.Empty + after.currentNeedExp;
        this.label_nextExp2.text = string.Empty + after.currentNeedExp;
        // The level label first shows the after level and is replaced with the before level a few
        // lines down, where the bar starts.
        this.label_level.text = string.Empty + NumberUtil.StepDegits(after.level, 2);
        this.label_levelmax.text = "( 最大Lv." + master.maxLevel + " )";
        this.waitcount = 4;
        this.currentBarMax = 33f;
        this.increment = 0f;
        float barWidth = 223 * after.exp / (after.currentNeedExp + after.exp);
        this.bar.width = (int)barWidth;
        this.currentPlayingLevel = before.level;
        this.label_level.text = string.Empty + NumberUtil.StepDegits((int)this.currentPlayingLevel, 2);
        // On the same level, the bar spans currentNeedExp and fills in 100 steps. On a level gain,
        // the bar spans the need for the before level, taken from the rarity's growth table, and
        // each level fills in 33 steps.
        if (before.level == after.level)
        {
            Debug.Log("レベルアップなし");
            this.currentBarMax = this.deckview.pocketAfter.currentNeedExp;
            this.increment = this.currentBarMax / 100f;
        }
        else
        {
            Debug.Log("レベルアップするはず");
            GrowthData needExpGrowth = this.root.masterData.growthNeedExp.GetGrowthDataById(this.weapondata.rarity);
            int needExp = needExpGrowth.CalcValue(this.weapondata.needExp, (int)this.currentPlayingLevel, 1);
            this.currentBarMax = needExp;
            this.increment = this.currentBarMax / 33f;
        }
        // Rescales the before fill to the chosen bar maximum. For example, 30 of 120 experience
        // with a maximum of 200 gives 0.25 × 200 = 50.
        this.currentBarValue = before.exp * 1f / before.currentNeedExp * 1f;
        this.currentBarValue *= this.currentBarMax;
        this.label_nextExp.text = string.Empty + (before.currentNeedExp - before.exp);
        this.label_nextExp2.text = string.Empty + (before.currentNeedExp - before.exp);
        barWidth = this.currentBarValue / this.currentBarMax;
        this.RenderBar(barWidth);
        this.RefreshLabels((int)this.currentPlayingLevel);
        this.skiplevel = 0;
        this.isMaxTanren = false;
        // A weapon already at maxLevel shows 0 remaining, and Update jumps straight to the final
        // result.
        this.isMaxTanren = this._before.level >= this.weapondata.maxLevel;
        if (this.isMaxTanren)
        {
            this.label_nextExp2.text = string.Empty + 0;
            this.label_nextExp.text = string.Empty + 0;
        }
        // The card stays transparent while the download is pending and is shown at full alpha once
        // it finishes.
        this.cardimage.alpha = 0f;
        string url = WWWPath.card(pocket);
        WWW www = new WWW(url);
        yield return www;
        string texName = DeckMasterDataManagerProxy.Get_TexNameFromWeaponID(pocket.weaponId);
        Debug.Log("DeckResultKyoukaPageViewController:" + texName);
        cardimage.mainTexture = this.maintex;

        if (www.assetBundle != null)
        {
            // Unload(false) frees the bundle but keeps objects already loaded from it;
            // UnloadUnusedAssets then frees whatever nothing references.
            www.assetBundle.Unload(false);
        }
        www.Dispose();
        Resources.UnloadUnusedAssets();

        this.cardimage.alpha = 1f;
        this.sprite_gtp.gameObject.SetActive(false);
        this.sprite_gtp.alpha = 0f;
        // The badge animates only when limit breaks rose in this result.
        if (after.limitBreakCount > before.limitBreakCount && after.limitBreakCount > 0)
        {
            this.sprite_gtp.gameObject.SetActive(true);
            this.sprite_gtp.alpha = 0f;
            Vector3 gtpPosition = this.sprite_gtp.transform.localPosition;
            gtpPosition.y = -193f;
            // Starts at -33, so the first 33 calls do nothing and act as a delay. After that each
            // call raises the sprite 2 units, capped at -141, and adds 0.15 alpha. The callback
            // removes itself once the counter reaches 60.
            int gtpFrame = -33;
            // Declared as null first so the lambda can refer to itself when it unregisters.
            System.Action hoge = null;
            hoge = () =>
            {
                gtpFrame++;
                if (gtpFrame < 0)
                {
                    return;
                }
                Vector3 w = this.sprite_gtp.transform.localPosition;
                w.y += 2f;
                if (w.y >= -141f)
                {
                    w.y = -141f;
                }
                this.sprite_gtp.transform.localPosition = w;
                this.sprite_gtp.alpha += 0.15f;
                if (gtpFrame >= 60)
                {
                    EnterFrameController.markAsRemovalFunc(hoge);
                }
            };
            EnterFrameController.AddEnterframe(hoge);
            this.isMaxTanren = this._before.level >= this.weapondata.maxLevel;
            this.label_nextExp2.text = string.Empty + 0;
            this.label_nextExp.text = string.Empty + 0;
        }
    }

    public override void Hide()
    {
        if (!initiaized)
        {
            return;
        }
        this.visible = false;
        // Moves the page off-screen instead of deactivating its children; visible = false stops
        // Update.
        base.transform.localPosition = new Vector3(-1000f, 0f, 0f);
    }

    /// <summary>
    /// Only the first call records the children, so calling again cannot add a duplicate key.
    /// </summary>
    public void Initialize()
    {
        if (!initiaized)
        {
            initiaized = true;
            int count = base.transform.childCount;
            int i = 0;
            while (i < count)
            {
                GameObject child = base.transform.GetChild(i).gameObject;
                initialVisibleDict.Add(child, child.activeSelf);
                i = (i + 1);
            }
        }
    }

    /// <summary>
    /// Sets only the after labels, using the given level and the after limit-break count, so they
    /// count up as the bar plays through levels.
    /// </summary>
    private void RefreshLabels(int lv)
    {
        GrowthData growth = root.masterData.growth.GetGrowthDataById(this.weapondata.growthId);
        int hp = growth.CalcValue(this.weapondata.hp, lv, this.weapondata.hpGrowthRate);
        int atk = growth.CalcValue(this.weapondata.atk, lv, this.weapondata.atkGrowthRate);
        int heal = growth.CalcValue(this.weapondata.heal, lv, this.weapondata.healGrowthRate);
        string hpPrefix = string.Empty;
        this.label_life_after.text = hpPrefix + this.weapondata.GetGrownHpByLevel(lv, this._after.limitBreakCount);
        string atkPrefix = string.Empty;
        this.label_atk_after.text = atkPrefix + this.weapondata.GetGrownAtkByLevel(lv, this._after.limitBreakCount);
        string healPrefix = string.Empty;
        this.label_kaifuku_after.text = healPrefix + this.weapondata.GetGrownHealByLevel(lv, this._after.limitBreakCount);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Takes a fill fraction and clamps only above 1; a full bar is 223 pixels, so 0.5 gives 111.
    /// </summary>
    private void RenderBar(float x)
    {
        if (x > 1f)
        {
            x = 1f;
        }
        float width = 223f * x;
        this.bar.width = (int)width;
    }

    private void Update()
    {
        if (!this.visible)
        {
            return;
        }
        // Post-decrement: with waitcount at 4, frames seeing 4, 3, 2 and 1 return, so animation
        // starts on the fifth frame.
        if (this.waitcount-- > 0)
        {
            return;
        }
        // On tutorial step 108, the page closes and the tutorial advances once 60 frames have
        // passed. This branch does not return, so the bar still steps on these frames.
        if (this.deckview.GetGlobalTutoralStep() == 108)
        {
            if (Time.frameCount - this.time > 60)
            {
                this.deckview.root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
                this.visible = false;
                this.deckview.root.tutorial.Next(null);
            }
        }
        else if (this.skiplevel == 0 && this.isMaxTanren)
        {
            this.time = Time.frameCount;
            this.skiplevel = 1;
            this.currentPlayingLevel = _after.level;
            this.currentPlayingLevel = this.deckview.pocketAfter.level;
            this.currentBarValue = this.deckview.pocketAfter.exp;
            this.currentBarMax = this.deckview.pocketAfter.displayNeedExp;
            this.increment = this.currentBarMax / 100f;
            this.RefreshLabels((int)this.currentPlayingLevel);
        }
        else if (Input.GetMouseButton(0) && Time.frameCount - this.time > 10)
        {
            if (this.skiplevel == 0)
            {
                Debug.Log("最終結果までスキップ");
                this.time = Time.frameCount;
                this.skiplevel = 1;
                this.currentPlayingLevel = _after.level;
                this.currentPlayingLevel = this.deckview.pocketAfter.level;
                this.currentBarValue = this.deckview.pocketAfter.exp;
                this.currentBarMax = this.deckview.pocketAfter.displayNeedExp;
                this.increment = this.currentBarMax / 100f;
                this.RefreshLabels((int)this.currentPlayingLevel);
            }
            else if (this.skiplevel == 1)
            {
                Debug.Log("さらにスキップならシーン移動");
                this.deckview.root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
                this.visible = false;
                this.deckview.Show(3);
            }
        }
        float nextValue = this.currentBarValue + this.increment;
        float ratio = 1f;
        // On the final level the bar rises until it reaches the after experience, where it stops
        // and skiplevel becomes 1. At max level the bar is emptied and 0 remaining is shown.
        if (this.currentPlayingLevel >= this.deckview.pocketAfter.level)
        {
            this.currentBarValue += this.increment;
            ratio = this.currentBarValue / this.currentBarMax;
            if (this.currentBarValue >= this.deckview.pocketAfter.exp)
            {
                this.currentBarValue = this.deckview.pocketAfter.exp;
                int remaining = this.deckview.pocketAfter.currentNeedExp - this.deckview.pocketAfter.exp;
                this.label_nextExp.text = remaining + string.Empty;
                this.label_nextExp2.text = remaining + string.Empty;
                this.skiplevel = 1;
                if (this.deckview.pocketAfter.level >= this.weapondata.maxLevel)
                {
                    this.label_nextExp.text = "0";
                    this.label_nextExp2.text = "0";
                    ratio = 0f;
                }
            }
            else
            {
                // Remaining experience is the maximum minus the integer part of the fill. For
                // example, a maximum of 200 at ratio 0.25 shows 150.
                int shown = (int)(ratio * this.currentBarMax);
                float rest = this.currentBarMax - shown;
                this.label_nextExp.text = rest + string.Empty;
                this.label_nextExp2.text = rest + string.Empty;
            }
            this.RenderBar(ratio);
        }
        else if (nextValue >= this.currentBarMax)
        {
            Debug.Log("レベルアップ");
            this.CreateLevelUp();
            this.currentPlayingLevel += 1f;
            this.RefreshLabels((int)this.currentPlayingLevel);
            nextValue = this.currentBarMax;
            this.RenderBar(1f);
            this.currentBarValue = 0f;
            if (this.currentPlayingLevel >= this.deckview.pocketAfter.level)
            {
                this.deckview.root.sound.PlaySE("me_deck_level_up");
                this.deckview.root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
                this.currentPlayingLevel = this.deckview.pocketAfter.level;
                this.currentBarMax = this.deckview.pocketAfter.currentNeedExp;
                this.increment = this.currentBarMax / 100f;
            }
            else
            {
                Debug.Log("レベルにあわせて値を再計算する");
                GrowthData needExpGrowth = this.root.masterData.growthNeedExp.GetGrowthDataById(this.weapondata.rarity);
                int needExp = needExpGrowth.CalcValue(this.weapondata.needExp, (int)this.currentPlayingLevel, 1);
                this.currentBarMax = needExp;
                this.increment = this.currentBarMax / 33f;
                Debug.Log("currentBarMax:" + this.currentBarMax);
                Debug.Log("increment:" + this.increment);
            }
        }
        else
        {
            ratio = nextValue / this.currentBarMax;
            this.RenderBar(ratio);
            this.currentBarValue = nextValue;
            int shown = (int)(ratio * this.currentBarMax);
            float rest = this.currentBarMax - shown;
            this.label_nextExp.text = rest + string.Empty;
            this.label_nextExp2.text = rest + string.Empty;
        }
        this.label_level.text = NumberUtil.StepDegits((int)this.currentPlayingLevel, 2);
    }

    /// <summary>
    /// Spawns a level-up sprite under this page. Each call of its callback raises it 1 unit, and
    /// after the first six calls fades it by 0.05; from alpha 1 that is about 21 fading calls. Once
    /// alpha goes below 0, the callback unregisters itself and destroys the sprite.
    /// </summary>
    private void CreateLevelUp()
    {
        System.Action hoge = null;
        GameObject obj = Instantiate(this.deckview.Prefab_Sprite_LevelUp, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        obj.transform.parent = base.transform;
        obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        obj.transform.localPosition = new Vector3(96f, -114f, 0f);
        obj.GetComponent<UISprite>().depth = 11;
        int frame = 0;
        UISprite sprite = obj.GetComponent<UISprite>();
        hoge = () =>
        {
            Vector3 pos = obj.transform.localPosition;
            pos.y += 1f;
            obj.transform.localPosition = pos;
            float alpha = sprite.alpha;
            int previous;
            frame = (previous = frame) + 1;
            if (previous > 5)
            {
                alpha -= 0.05f;
            }
            if (alpha < 0f)
            {
                EnterFrameController.markAsRemovalFunc(hoge);
                Object.Destroy(sprite);
                Object.Destroy(obj);
                return;
            }
            sprite.alpha = alpha;
        };
        EnterFrameController.AddEnterframe(hoge);
    }
}
