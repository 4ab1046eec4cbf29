/*
 * Drives the player character's SpriteStudio animations in battle and relays when they finish
 * through its events. Initialize must run first: it finds the shared scene objects, caches the
 * start position and character id, and loads the transform animation that Show later plays. Each
 * state method builds an asset name from charID, swaps the sprite's animation, and either points
 * the sprite's finish callback or an iTween oncomplete at a private handler that raises the
 * matching event. Unit arts flow from the press handler through ShowUAEffectShinning and
 * StartUnitArtAction, which keeps the art's data and the isUnitArting flag. They then end in
 * UnitArtFinished, with EndAllUnitArtAction restoring puzzle play, the press button and the idle
 * pose.
 */
using UnityEngine;
using System.Collections;

public class SamuraiController : MonoBehaviour {

    /// <summary>
    /// Supplies the character id, the sound and state managers, the damage and recovery
    /// calculations and the resume save used throughout this class.
    /// </summary>
    public BattleParamManager paramManager;
    /// <summary>
    /// Assigned from outside this class; Initialize reads its SsSprite, so it must be set before
    /// Initialize runs.
    /// </summary>
    public GameObject UAFullLoop;

    /// <summary>
    /// Shared signature for all finish events below. They are raised directly, so whoever triggers
    /// a state is expected to have subscribed to its event first.
    /// </summary>
    public delegate void onCompleteDelegate();
    /// <summary>
    /// Raised when a one-shot attack or unit art animation ends, and by DamageAnimationFinished
    /// while a unit art is running. UnitArtFinished and ShinningAnimationFinished attach to it
    /// temporarily and detach themselves when it fires.
    /// </summary>
    public event onCompleteDelegate onAttackComplete;
    public event onCompleteDelegate onRunComplete;
    public event onCompleteDelegate onResetIdleComplete;
    public event onCompleteDelegate onHissatsuComplete;
    public event onCompleteDelegate onDieComplete;

    /// <summary>
    /// The white flash that ShowUAEffectShinning shows and DelayEndUAEffectShinning hides again.
    /// </summary>
    private WhiteController whiteHixtusatsuController;
    private GameManager gameManager;
    private UnitArtComponent unitArtComponent;
    private UAEffectController uaEffectController;
    private SsSprite ssSprite;
    private SsSprite ssSpriteUAFullLoop;
    private SsAssetDatabase ssAssetDatabase;

    public bool isDie { get; set; }

    /// <summary>
    /// Home position captured in Initialize; ResetIdle and ReturnInitPosition tween back toward it.
    /// </summary>
    private float charaX;
    private float charaY;
    private bool isAttackPlaying = false;
    private string charID;
    /// <summary>
    /// True from StartUnitArtAction until EndAllUnitArtAction. While it is set, a finished damage
    /// animation also raises onAttackComplete.
    /// </summary>
    private bool isUnitArting = false;
    /// <summary>
    /// The unit art passed to StartUnitArtAction. UAEffectFinished reads its type and target again
    /// once the effect ends.
    /// </summary>
    private EnhancementData data;
    /// <summary>
    /// Set once the full loop effect has been spawned, so repeated calls to ChangeUnitArtFullLoop
    /// while the art stays active do not spawn more copies.
    /// </summary>
    private bool oneceFullLoop = false;

    /// <summary>
    /// Must run before any other method here: every lookup below fails with a
    /// NullReferenceException if the named object is missing, and the sprite on this object's first
    /// child is required. PlayAtStart is cleared on both sprites so nothing animates before Show.
    /// </summary>
    public void Initialize() {
        ssAssetDatabase = GameObject.Find("RootManager/SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
        gameManager = GameObject.Find("GameManagerObject").GetComponent<GameManager>();
        unitArtComponent = GameObject.Find("UnitArtComponent").GetComponent<UnitArtComponent>();
        uaEffectController = GameObject.Find("UAEffect").GetComponent<UAEffectController>();
        whiteHixtusatsuController = GameObject.Find("PanelBattle/spriteWhiteHixtusatsu").GetComponent<WhiteController>();
        ssSprite = this.gameObject.transform.GetChild(0).GetComponent<SsSprite>();
        ssSprite.PlayAtStart = false;

        ssSpriteUAFullLoop = UAFullLoop.GetComponent<SsSprite>();
        ssSpriteUAFullLoop.PlayAtStart = false;

        // Stores the local position at setup time as the home point for later return tweens.
        charaX = this.gameObject.transform.localPosition.x;
        charaY = this.gameObject.transform.localPosition.y;
        charID = paramManager.GetCharaID();

        // Animation names follow id + "_state_" + id + "_state_ssa"; for an id of "abc" this gives
        // "abc_henshin_abc_henshin_ssa". Frame 0 keeps the transform pose visible until Show plays
        // it.
        ssSprite.Animation = ssAssetDatabase.GetAnime(charID + "_henshin_" + charID + "_henshin_ssa");
        ssSprite.AnimFrame = 0;
    }

    /// <summary>
    /// Plays the transform animation once. When it ends, ShowAnimationFinished takes over and
    /// switches the character into battle.
    /// </summary>
    public void Show() {
        ssSprite.PlayAtStart = true;
        ssSprite.PlayCount = 1;
        ssSprite.Play();
        ssSprite.AnimationFinished = new SsSprite.AnimationCallback(ShowAnimationFinished);

        // サムライ変身ボイス
        paramManager.root.sound.PlayPlayerVoiceById(16);
    }

    /// <summary>
    /// Marks the battle as active, shows the full loop effect if that art is already available,
    /// then falls back to the looping idle.
    /// </summary>
    private void ShowAnimationFinished(SsSprite sprite) {
        paramManager.stateManager.isActiveBattle = true;
        this.ChangeUnitArtFullLoop();
        Idle();
    }

    /// <summary>
    /// Moves along local x to dis over time seconds. The same delay is passed to the coroutine and
    /// to iTween, so the run animation starts when the movement does.
    /// </summary>
    public void Run(float dis, float time, float delay = 0.0f) {
        this.HideFullLoopEffect();
        this.StartCoroutine(StartRunAnimation(delay));
        // iTween calls "RunFinished" by name on this object when the tween ends, so renaming that
        // method silently breaks onRunComplete.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", dis, "time", time, "delay", delay, "oncomplete", "RunFinished", "isLocal", true));
    }

    /// <summary>
    /// Waits out the delay before switching animations; the run animation uses PlayCount 0 like
    /// idle, not the one-shot count of 1.
    /// </summary>
    private IEnumerator StartRunAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        ssSprite.Animation = ssAssetDatabase.GetAnime(charID + "_run_" + charID + "_run_ssa");
        ssSprite.PlayCount = 0;

        //　ユニットアート発動ボイス
        paramManager.root.sound.PlayPlayerVoiceById(17);
    }


    /// <summary>
    /// Reached only through the iTween oncomplete string in Run.
    /// </summary>
    private void RunFinished() {
        onRunComplete();
    }

    /// <summary>
    /// Looping idle pose (PlayCount 0). It is used as the fallback after show, damage, shine and
    /// unit art end. It leaves the sprite's finish callback as it was.
    /// </summary>
    public void Idle() {
        ssSprite.PlayAtStart      = true;
        ssSprite.Animation        = ssAssetDatabase.GetAnime(charID + "_idle_" + charID + "_idle_ssa");
        ssSprite.PlayCount        = 0;
        ssSprite.Play();
    }


    /// <summary>
    /// Swaps in the named attack animation for a single play and routes its end to
    /// onAttackComplete. Unlike Damage and Die, it makes no Play call of its own.
    /// </summary>
    public void Attack(string name) {
        ssSprite.Animation     = ssAssetDatabase.GetAnime(name);
        ssSprite.PlayCount     = 1;
        ssSprite.AnimationFinished = new SsSprite.AnimationCallback(AttackAnimationFinished);
    }

    private void AttackAnimationFinished(SsSprite sprite) {
        onAttackComplete();
    }

    public void ReMove() {
    }

    /// <summary>
    /// One-shot hit reaction. The finish callback is assigned after Play, and
    /// DamageAnimationFinished then returns to idle.
    /// </summary>
    public void Damage() {
        ssSprite.Animation        = ssAssetDatabase.GetAnime(charID + "_damage_" + charID + "_damage_ssa");
        ssSprite.PlayCount        = 1;
        ssSprite.Play();
        ssSprite.AnimationFinished = new SsSprite.AnimationCallback(DamageAnimationFinished);

        // 被ダメージボイス
        paramManager.root.sound.PlayPlayerVoiceById(18);
    }

    /// <summary>
    /// During a unit art a finished damage animation counts as the art's completion: raising
    /// onAttackComplete lets a subscribed UnitArtFinished close the art. Idle follows in both
    /// cases.
    /// </summary>
    private void DamageAnimationFinished(SsSprite sprite) {
        if( isUnitArting) {
            onAttackComplete();
        }
        Idle();
    }

    /// <summary>
    /// Removes the full loop effect and the press button first, so the player cannot start a unit
    /// art during the death animation. The finish callback is assigned before Play here.
    /// </summary>
    public void Die() {
        this.HideFullLoopEffect();
        UnEnablePressPlayer();
        paramManager.root.sound.PlaySE("se_game_lose");
        ssSprite.Animation        = ssAssetDatabase.GetAnime(charID + "_die_" + charID + "_die_ssa");
        ssSprite.PlayCount        = 1;
        ssSprite.AnimationFinished = new SsSprite.AnimationCallback(DieAnimationFinished);
        ssSprite.Play();

        // 死ボイス
        paramManager.root.sound.PlayPlayerVoiceById(19);

    }

    private void DieAnimationFinished(SsSprite sprite) {
        onDieComplete();
    }

    /// <summary>
    /// Same pattern as Attack, but the end of the named animation is reported through
    /// onHissatsuComplete instead.
    /// </summary>
    public void ChangeBodyHixtusatsu(string name) {
        ssSprite.Animation        = ssAssetDatabase.GetAnime(name);
        ssSprite.PlayCount        = 1;
        ssSprite.AnimationFinished = new SsSprite.AnimationCallback(HixtusatsuAnimationFinished);
    }

    private void HixtusatsuAnimationFinished(SsSprite sprite) {
        onHissatsuComplete();
    }
    
    /// <summary>
    /// Starts the idle loop at once while the 0.5 second tween returns toward the cached home
    /// position. When the tween ends, iTween calls ResetIdleFinished by name.
    /// </summary>
    public void ResetIdle() {
        this.Idle();
        iTween.MoveTo(this.gameObject, iTween.Hash("x", charaX, "Y", charaY, "time", 0.5f, "delay", 0.0f, "oncomplete", "ResetIdleFinished", "isLocal", true));
    }

    private void ResetIdleFinished() {
        onResetIdleComplete();
    }

    /// <summary>
    /// Same return tween as ResetIdle but faster (0.2 s), with no idle switch and no completion
    /// event.
    /// </summary>
    public void ReturnInitPosition() {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", charaX, "Y", charaY, "time", 0.2f, "delay", 0.0f, "isLocal", true));
    }

    public bool isAnimationAttack() {
        return isAttackPlaying;
    }
    /// <summary>
    /// Reports whether the sprite is playing anything at all; it does not check which animation is
    /// loaded.
    /// </summary>
    public bool isAnimationHixtusatsu() {
        return ssSprite.IsPlaying();
    }

    /// <summary>
    /// Has no effect until the quest tutorial is finished. The order opens the unit art panel,
    /// disables the press button so it cannot fire again, pauses the puzzle, and then hides the
    /// full loop effect.
    /// </summary>
    private void OnPressPlayer() {
        if (paramManager.root.questTutorialFinished)
        {
            unitArtComponent.appearUnitArtPanel();
            UnEnablePressPlayer();
            gameManager.StopPuzzle();
            HideFullLoopEffect();
        }
    }

    /// <summary>
    /// Both toggles fetch the UIButtonMessage on this object each time, so one must be attached or
    /// these throw.
    /// </summary>
    public void EnablePressPlayer() {
        UIButtonMessage button = this.gameObject.GetComponent<UIButtonMessage>();
        button.enabled = true;
    }
    public void UnEnablePressPlayer() {
        UIButtonMessage button = this.gameObject.GetComponent<UIButtonMessage>();
        button.enabled = false;
    }
    //Unit ArtのShine開始時の処理です．
    public void StartUnitArtAction(EnhancementData d) {
        isUnitArting = true;
        data = d;
        int caseData = data.type;
        int targetData = data.target;
        int ratioData = data.ratio;
        string name;
        string charaID = paramManager.GetCharaID();
        // Marks the art phase on the param manager; EndAllUnitArtAction sets it back to "idle".
        paramManager.id = "ua";

        switch (caseData) {
        // Attack-style cases differ only in the animation suffix (zan, totsu, sai or geki) and in
        // the flag given to the single-target calculation.
        case 8016000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8026000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8036000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8046000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        // Unlike most attack cases, the single-target call here passes false; the all-target call
        // still passes true.
        case 8456000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, false);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8056000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8066000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8076000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8086000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_geki_4_" + charaID + "_geki_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8096000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8106000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8116000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8126000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_geki_4_" + charaID + "_geki_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8136000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, false);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8146000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8156000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8166000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8176000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_geki_4_" + charaID + "_geki_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8186000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8196000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8206000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8216000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_geki_4_" + charaID + "_geki_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8226000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, false);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8236000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_zan_4_" + charaID + "_zan_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8246000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8256000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_sai_4_" + charaID + "_sai_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8266000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_geki_4_" + charaID + "_geki_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, true);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        case 8286000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_totsu_4_" + charaID + "_totsu_4_ssa";
            Attack(name);
            if( targetData == 0) {
                paramManager.CalcArtEffectUnitAttack(data, name, false);
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAttackAll(data, name, true);
            }
            break;
        // Recovery cases share one animation and call CalcArtEffectUnitRecovery with no check of
        // target.
        case 8296000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_kaifuku_" + charaID + "_kaifuku_ssa";
            Attack(name);
            paramManager.CalcArtEffectUnitRecovery(data);
            break;
        case 8306000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_kaifuku_" + charaID + "_kaifuku_ssa";
            Attack(name);
            paramManager.CalcArtEffectUnitRecovery(data);
            break;
        case 8446000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.isChangeIdle = true;
            name  = charaID + "_kaifuku_" + charaID + "_kaifuku_ssa";
            Attack(name);
            paramManager.CalcArtEffectUnitRecovery(data);
            break;
        // Effect cases subscribe UAEffectFinished only after ShowEffect has been called, and that
        // handler unsubscribes itself when it runs.
        case 212007:
            uaEffectController.SetEffect("US_OTHER_OTHER");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 7006000:
            uaEffectController.SetEffect("US_down_DOWN");
            uaEffectController.ShowEffect(uaEffectController.g, 1);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 7011000:
            // A ratio below 100 picks the down effect; 100 or more picks up. For example, ratio 80
            // gives "US_down_DOWN" and ratio 100 gives "US_UP_UP".
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 1);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 280000:
            uaEffectController.SetEffect("US_OTHER_OTHER");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 51007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 61007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 71007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 81007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 401007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 91107:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 101107:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 111107:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 121107:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 411107:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_down_DOWN");
            } else {
                uaEffectController.SetEffect("US_UP_UP");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        // This group reverses the ratio test: ratio 80 shows "US_UP_UP", and ratio 100 or more
        // shows "US_down_DOWN".
        case 173007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_UP_UP");
            } else {
                uaEffectController.SetEffect("US_down_DOWN");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 183007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_UP_UP");
            } else {
                uaEffectController.SetEffect("US_down_DOWN");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 193007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_UP_UP");
            } else {
                uaEffectController.SetEffect("US_down_DOWN");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 203007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_UP_UP");
            } else {
                uaEffectController.SetEffect("US_down_DOWN");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 433007:
            if(ratioData < 100) {
                uaEffectController.SetEffect("US_UP_UP");
            } else {
                uaEffectController.SetEffect("US_down_DOWN");
            }
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        // These types always show the up effect, whatever the ratio.
        case 310007:
            uaEffectController.SetEffect("US_UP_UP");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 320007:
            uaEffectController.SetEffect("US_UP_UP");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 330007:
            uaEffectController.SetEffect("US_UP_UP");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 340007:
            uaEffectController.SetEffect("US_UP_UP");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        case 440007:
            uaEffectController.SetEffect("US_UP_UP");
            uaEffectController.ShowEffect(uaEffectController.g, 0);
            uaEffectController.onUAEffectComplete += new UAEffectController.onCompleteDelegate(UAEffectFinished);
            break;
        // No animation or effect is started for these two types. Completion must come from
        // onAttackComplete being raised, and DamageAnimationFinished is one path that does this
        // while isUnitArting is set.
        case 8426000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.CalcArtEffectUnitDamage(data);
            break;
        case 8436000:
            onAttackComplete += new onCompleteDelegate(UnitArtFinished);
            paramManager.CalcArtEffectUnitDamage(data);
            break;
        default:
            break;
        }

    }

    /// <summary>
    /// Detaches itself first so a later effect does not call it a second time, then rereads the
    /// stored data. Every branch, default included, ends with UnitArtFinished.
    /// </summary>
    private void UAEffectFinished() {
        uaEffectController.onUAEffectComplete -= new UAEffectController.onCompleteDelegate(UAEffectFinished);
        int caseData = data.type;
        int targetData = data.target;

        switch (caseData) {
        case 212007:
            UnitArtFinished();
            break;
        case 280000:
            UnitArtFinished();
            break;
        // Turn changes are applied only after the effect ends. The enemy life bar icons are
        // refreshed for one enemy when target is 0 and for all when target is 1. Any other target
        // skips both steps but still finishes the art.
        case 7006000:
            if(targetData == 0) {
                paramManager.CalcArtEffectUnitAddTurn(data);
                paramManager.enemyManager.SetEnemyLifeBarIcon();
            } else if( targetData == 1) {
                paramManager.CalcArtEffectUnitAddTurnAll(data);
                paramManager.enemyManager.SetEnemyLifeBarIconAll();
            }
            UnitArtFinished();
            break;
        // No calculation here, only the icon refresh for the chosen target.
        case 7011000:
            if(targetData == 0) {
                paramManager.enemyManager.SetEnemyLifeBarIcon();
            } else if( targetData == 1) {
                paramManager.enemyManager.SetEnemyLifeBarIconAll();
            }
            UnitArtFinished();
            break;
        case 51007:
            UnitArtFinished();
            break;
        case 61007:
            UnitArtFinished();
            break;
        case 71007:
            UnitArtFinished();
            break;
        case 81007:
            UnitArtFinished();
            break;
        case 401007:
            UnitArtFinished();
            break;
        case 91107:
            UnitArtFinished();
            break;
        case 101107:
            UnitArtFinished();
            break;
        case 111107:
            UnitArtFinished();
            break;
        case 121107:
            UnitArtFinished();
            break;
        case 411107:
            UnitArtFinished();
            break;
        case 173007:
            UnitArtFinished();
            break;
        case 183007:
            UnitArtFinished();
            break;
        case 193007:
            UnitArtFinished();
            break;
        case 203007:
            UnitArtFinished();
            break;
        case 433007:
            UnitArtFinished();
            break;
        case 310007:
            UnitArtFinished();
            break;
        case 320007:
            UnitArtFinished();
            break;
        case 330007:
            UnitArtFinished();
            break;
        case 340007:
            UnitArtFinished();
            break;
        case 440007:
            UnitArtFinished();
            break;
        default:
            UnitArtFinished();
            break;
        }

    }

    /// <summary>
    /// Removing a freshly built delegate works because delegates compare by target and method, so
    /// it unhooks the one added in StartUnitArtAction. On the effect path nothing was added, and
    /// the removal changes nothing.
    /// </summary>
    private void UnitArtFinished() {
        onAttackComplete -= new onCompleteDelegate(UnitArtFinished);
        unitArtComponent.EndUnitArtAction();
    }

    //奥義の光りやつ
    public void ShowUAEffectShinning() {

        paramManager.root.sound.PlaySE("se_skill");
        paramManager.battleEffectController.showEffect(paramManager.battleEffectController.ef_hixtusatu_attention, 20);

        this.onAttackComplete += new onCompleteDelegate(ShinningAnimationFinished);
        ssSprite.Animation              = ssAssetDatabase.GetAnime(charID + "_katana_kazasu_" + charID + "_katana_kazasu_ssa");
        ssSprite.PlayCount              = 1;

        whiteHixtusatsuController.zPosition = 0;
        whiteHixtusatsuController.show();

        StartCoroutine(DelayEndUAEffectShinning(0.7f));
    }

    /// <summary>
    /// Runs once: it unhooks itself from onAttackComplete before returning to idle.
    /// </summary>
    private void ShinningAnimationFinished() {
        this.onAttackComplete -= new onCompleteDelegate(ShinningAnimationFinished);
        Idle();
    }

    /// <summary>
    /// Hides the flash after the delay, and only then starts the cut-in, so the two never overlap.
    /// </summary>
    private IEnumerator DelayEndUAEffectShinning(float delay) {
        yield return new WaitForSeconds(delay);

        whiteHixtusatsuController.hide();

        unitArtComponent.startCutInAnimation();
    }

    //Unit Art終了時の処理です．
    public void EndAllUnitArtAction() {
        isUnitArting = false;
        gameManager.PlayPuzzle();
        this.EnablePressPlayer();
        ChangeUnitArtFullLoop();
        print ("save4");
        paramManager.SaveResume(false);
        paramManager.id = "idle";
        Idle();
    }


    //この辺からフルロープの挙動
    public void ChangeUnitArtFullLoop() {
        if(unitArtComponent.isActivateArt(4)) {
            if(!oneceFullLoop) {

                // Created at the world origin, then parented, so the local position and scale set
                // next are relative to this character.
                GameObject effect = Instantiate(uaEffectController.US_FULL_FULL, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0.0f,2000.0f,0.0f);
                effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            oneceFullLoop = true;
            ShowFullLoopEffect();
        } else {
            oneceFullLoop = false;
            HideFullLoopEffect();
        }
    }
    /// <summary>
    /// PlayCount 0 loops the effect until HideFullLoopEffect deactivates it.
    /// </summary>
    public void ShowFullLoopEffect() {
        UAFullLoop.SetActive(true);
        ssSpriteUAFullLoop.PlayCount   = 0;
        ssSpriteUAFullLoop.Play();
    }

    /// <summary>
    /// Run, Die and OnPressPlayer call this so the loop effect is not shown while the character
    /// moves, dies or opens the unit art panel.
    /// </summary>
    public void HideFullLoopEffect() {
        UAFullLoop.SetActive(false);
    }

    private void FinishedUAFullLoop(SsSprite sprite)
    {
        UAFullLoop.SetActive(false);
    }

    void Start () {
            
    }

    void Update () {
    }

    /// <summary>
    /// An explicit cleanup call, not a Unity message. Afterwards every animation method here would
    /// throw on the cleared references, so it should be the last call made on this controller.
    /// </summary>
    public void Destroy () {
        paramManager = null;
        ssSprite = null;
        ssAssetDatabase = null;
    }
}
