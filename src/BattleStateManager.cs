/*
 * Coordinates a battle scene. Initialize prepares the controllers and starts asset loading.
 * CompleteLoadAssetTo adds a boss asset bundle load when any quest enemy has drawTypeId 1, and
 * CompleteLoadAllAssetTo finishes setup and starts play, sometimes behind a tutorial step. During
 * play, AddAction queues actions in paramManager, and getBattleState turns them one at a time into
 * AbstractBattleState objects chained by their completion events. showResult starts the result
 * flow: a win shows tips and then the result scene, and a loss opens a continue dialog that loops
 * among continuing, buying a ticket and retiring.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStateManager : MonoBehaviour {
	
	// interface
	public BattleParamManager paramManager;
	public GameManager gameManager;
	public AssetManager assetManager;
	public EnemyManager enemyManager;
	public GameObject panel;
	public GameObject panelUI;
	public GameObject enemyLifeBarComponent;
	public BattleResizeManager battleResizeManager;
	public RecoveryTxtController recoveryTxtController;
	public BattleHeaderController battleHeaderController;
	public BattleCountController battleCountController;
	public MessageController messageController;
	public WhiteController whiteController;
	public WhiteController whiteHixtusatsuController;
	public TargetIconController targetIconController;
	public SamuraiController samuraiController;
	public BossController bossController;
	public BGController bgController;
	// var
	public bool isActiveBattle = false;
	/// <summary>
	/// Last state that finished starting; it stays alive and is only ended when the next state is
	/// created, so its visuals remain until it is replaced.
	/// </summary>
	private AbstractBattleState prev;
	/// <summary>
	/// State currently being brought up; null means no state is in progress, which is what lets
	/// AddAction start the chain again.
	/// </summary>
	private AbstractBattleState current;
	private ComboAction cmb = new ComboAction();
	/// <summary>
	/// Holds the "win" or "lose" passed to showResult, read again by showTips after the tips dialog
	/// closes.
	/// </summary>
	private string jadge = "lose";
	// unit
	public BossAssetbundleLoader bal;
	/// <summary>
	/// Set in CompleteLoadAssetTo; decides whether setup waits for the boss bundle and whether the
	/// boss controller is initialized.
	/// </summary>
	private bool isBossQuest;

	void Start() {
		
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Initializes the UI controllers and then starts the asset bundle load; the samurai, boss and
	/// background controllers are initialized later, in CompleteLoadAllAssetTo.
	/// </summary>
	public void Initialize() {
		this.battleResizeManager.Initialize();
		this.paramManager.Initialize();
		this.recoveryTxtController.Initialize();
		this.battleHeaderController.Initialize();
		this.messageController.Initialize();
		this.whiteController.Initialize();
		this.whiteHixtusatsuController.Initialize();
		this.targetIconController.Initialize();
		this.assetManager.Initialize();
		this.assetManager.OnLoadStartAssetBundle();
	}
	
	// Battle bossAsset
	public void CompleteLoadAssetTo() {
		//ボスクエスト?
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		List<QuestEnemyData> enemies = root.data.questStartData.GetAllQuestEnemies();
		// Every enemy with drawTypeId 1 starts a boss load through bal, with its id passed through
		// NumberUtil.StepDegits with 4; one such enemy is enough to make this a boss quest.
		for (int i = 0; i < enemies.Count; i++) {
			if(enemies[i].drawTypeId == 1) {
				bal.load(NumberUtil.StepDegits(enemies[i].enemyId, 4));
				isBossQuest = true;
			}
		}
		// Boss quests wait for the loader's onCompleteEvent; other quests finish setup at once in
		// the same call.
		if(isBossQuest) {
            bal.onCompleteEvent += CompleteLoadAllAssetTo;
		} else {
			CompleteLoadAllAssetTo();
		}
	}
	
	public void CompleteLoadAllAssetTo() {
		if(isBossQuest) {
            // Unsubscribes so a later completion of the loader does not run setup a second time.
            bal.onCompleteEvent -= CompleteLoadAllAssetTo;
			TimeStampLog.trace("completeAssetALL");
			//BossLoad
			for (int i = 0; i < bal.motions.Count; i++) {
				SsAssetDatabase.Instance.AddAnime(bal.motions[i].Animation);
			}
			bal.OnDestroy();
		}
		this.paramManager.CompleteLoadAssetTo();
		this.samuraiController.Initialize();
		if(isBossQuest) {
			this.bossController.Initialize();
			// The boss id is taken from the last entry of paramManager.questEnemies.
			this.bossController.id = paramManager.questEnemies[paramManager.questEnemies.Count - 1].enemyId;
		}
		this.bgController.Initialize();
		this.paramManager.JadgeResume();
		
		// While the quest tutorial is unfinished, StartGame waits until tutorial step 0 completes.
		if(!this.paramManager.root.questTutorialFinished) {
			this.paramManager.root.tutorial.Next(0, () => {
				StartGame();
			});
		}else {
			StartGame();
		}
		// OnInitializeComplete is raised right after StartGame or the tutorial request, so
		// listeners can run before play begins when a tutorial step is showing.
		if(gameManager != null) {
			OnInitializeComplete();
		}
	}

	private void StartGame() {
		this.paramManager.ShowEnemy();
		// There are three resume cases. If player hp is at or below 0, an enemy turn is queued
		// after one second. If the save was taken during the enemy turn, the battle is marked
		// active, the samurai idles and the same delayed enemy turn is queued. Otherwise the
		// samurai is simply shown. Invoke calls delayEnemyTurn by name, so renaming that method
		// breaks this.
		if(paramManager.root.data.questStatusData.hp <= 0) {
			//敵のターン開始直後から敵の攻撃間隔で待機
			Invoke("delayEnemyTurn", 1f);
		}else if(paramManager.root.data.questStatusData.isEnemyTurn) {
			//敵のターンの途中保存
			print("enemy_attack !!!!!!  ");
			this.isActiveBattle = true;
			this.samuraiController.Idle();
			Invoke("delayEnemyTurn", 1f);	
		}else {
			this.samuraiController.Show();
		}
	}
	
	/// <summary>
	/// Queues an "enemy_atack" combo action; AddAction starts the state chain if no state is
	/// running.
	/// </summary>
	private void delayEnemyTurn() {
		var comboAction = new ComboAction();
		comboAction.current = "enemy_atack";
		this.AddAction(comboAction);			
	}


	/// <summary>
	/// Each tutorial panel method advances the tutorial, with a step id where one is given, and
	/// calls NextTurn when that step finishes, skipping it when no gameManager is attached.
	/// </summary>
	public void onCountFinishedTutorial8()
	{
		paramManager.root.tutorial.Next(8, () => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}	
		});
	}
	//敵が先打ちで半分以上やられたとき
	public void ShowTutorialPanel11() {
		// Unlike the other panels, this one resumes by queueing a "move" action instead of calling
		// NextTurn.
		paramManager.root.tutorial.Next(() => {
			//最初の演出後からプレイヤーが移動後に攻撃するところからチュートリアル
			ComboAction comboAction = new ComboAction();
			comboAction.current = "move";
			AddAction(comboAction);
		});  
	}
	
	public void ShowTutorialPanel15() {
		paramManager.root.tutorial.Next(15, () => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}			
		});
	}
		
	public void ShowTutorialPanel18() {
		paramManager.root.tutorial.Next(() => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}			
		});
	}
	
	public void ShowTutorialPanel20() {
		paramManager.root.tutorial.Next(() => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}
		});
	}
	
	public void ShowTutorialPanel23() {
		paramManager.root.tutorial.Next(23, () => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}
		});
	}
	
	public void ShowTutorialPanel27() {
		paramManager.root.tutorial.Next(27, () => {
			if(gameManager != null) {
				gameManager.NextTurn();
			}
		});
	}
	
	/// <summary>
	/// 勝敗に応じた結果表示
	/// </summary>
	/// <param name="j">勝敗 (win / lose)</param>
	public void showResult(string j) {
		// Puts the white overlay at z 200, in front of the battle, while the dialogs run; a value
		// other than "win" or "lose" shows only the overlay.
		this.whiteController.zPosition = 200;
	    this.whiteController.show();
		jadge = j;
		if(jadge == "win") {
			//TIPS
			this.showTips();
		}
		if(jadge == "lose") {
			//CONTINUE
			this.showContinueAlert();
		}
	}
	
	private void showTips() {
        // Shown both after a win and after a confirmed retire; jadge decides whether closing it
        // goes to the result scene or back to the quest scene.
        paramManager.root.alert.ShowAlert(AlertType.TIPS, string.Empty, string.Empty, () => {
			paramManager.root.alert.HideAlert(() => {
				if(jadge == "win") {
					ResultEnd();
				}
				if(jadge == "lose") {
					FromContinueToEnd();
				}
			});
		}, null);
	}
	
	/// <summary>
	/// CONTINUE
	/// </summary>
	private void showContinueAlert() {
		print("BattleStateManager.showContinueAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		var title = "コンティニュー";        
        var description = "復活の水を使って、\n体力を回復しますか？";
		// OK tries to continue, and cancel leads to the retire confirmation.
		root.alert.ShowAlert(AlertType.NORMAL, title, description, () => {			
				this.onConfirmContinueAlert();
			}, () => {
				this.onCancelContinueAlert();
		});	
	}
	
	
	/// <summary>
	/// コンティニュー確認 OK NO
	/// </summary>
	private void onConfirmContinueAlert() {
		print("BattleStateManager.onConfirmContinueAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		// With at least one continue ticket, the continue is requested from the server; with none,
		// this dialog closes and the purchase dialog opens.
		if(root.data.userStatus.continueTicket > 0) {
			// Locks the dialog buttons while the request is pending.
			root.alert.current.lockButtons();
			// Both handlers are declared before they are assigned so each lambda can refer to the
			// other; each removes both, so only the first response is handled and neither stays
			// subscribed for later requests.
			APIManager.onCompleteDelegate onComplete = () => {};
			APIManager.onCompleteDelegate onCancel = () => {};
			onComplete = () => {
				root.api.onCompleteQuestContinue -= onComplete;
				root.api.onCancelTransaction -= onCancel;
				root.alert.HideAlert( () => {
					root.alert.ShowAlert(AlertType.NORMAL, 
						                 string.Empty, 
						                 "体力が回復しました。", 
						                 () => {
						                      root.alert.HideAlert( () => {
							                      if(this.gameManager != null) {
							                          this.gameManager.NextTurn();
							                      }
						                      });
						                 }, null);
				});
				// The battle resumes right away without waiting for the recovery message; NextTurn
				// runs only once that message is dismissed.
				this.ShowContinueComplete();
			};

			onCancel = () => {
				root.api.onCompleteQuestContinue -= onComplete;
				root.api.onCancelTransaction -= onCancel;
				// A cancelled transaction returns to the continue dialog.
				this.showContinueAlert();
			};


			root.api.onCompleteQuestContinue += onComplete;
			root.api.onCancelTransaction += onCancel;
			// Both handlers are subscribed before the request is sent.
			root.api.RequestContinue();
		}else {
			root.alert.HideAlert( () => {
				this.showWaterAlert();
			});
		}
	}
	
	private void onCancelContinueAlert() {
		print("BattleStateManager.onCancelContinueAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		root.alert.HideAlert( () => {
			this.showRetire();
		});
	}

	private void showWaterAlert() {
		print("BattleStateManager.showWaterAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		var title = "復活の水が不足しています！";
		var description = 100 + "モバコインを使って、\n復活の水を購入しますか？";
		root.alert.ShowAlert(AlertType.PURCHASE, title, description, () => {			
				this.onConfirmWaterAlert();
			}, () => {
				this.onCancelWaterAlert();
		});	
	}
	
	private void onConfirmWaterAlert() {
		print("BattleStateManager.onConfirmWaterAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		// The purchase dialog closes first. Buying the ticket and continuing happen in one
		// request, with the same handler pattern as onConfirmContinueAlert, and a cancel reopens
		// the purchase dialog.
		root.alert.HideAlert( () => {
			APIManager.onCompleteDelegate onComplete = () => {};
			APIManager.onCompleteDelegate onCancel = () => {};
			onComplete = () => {
				print("BattleStateManager.onConfirmWaterAlert.onComplete");
				root.api.onCompleteQuestContinue -= onComplete;
				root.api.onCancelTransaction -= onCancel;
				root.alert.ShowAlert(AlertType.NORMAL, 
				                     string.Empty, 
				                     "体力が回復しました。", 
				                     () => {
				                          root.alert.HideAlert( () => {
					                          if(this.gameManager != null) {
						                          this.gameManager.NextTurn();
					                          }
				                          });
				                     }, null);
				this.ShowContinueComplete();
			};

			onCancel = () => {
				print("BattleStateManager.onConfirmWaterAlert.onCancel");
				root.api.onCompleteQuestContinue -= onComplete;
				root.api.onCancelTransaction -= onCancel;
				this.showWaterAlert();
			};


			root.api.onCompleteQuestContinue += onComplete;
			root.api.onCancelTransaction += onCancel;
			root.api.BuyContinueTicketAndContinue();
		});
		
	}
	
	private void onCancelWaterAlert() {
		print("BattleStateManager.onCancelWaterAlert");
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		root.alert.HideAlert( () => {
			this.showRetire();
		});
	}
	
	/// <summary>
	/// コンティニュー後にバトルを再開する
	/// </summary>
	private void ShowContinueComplete() {
		this.FromContinueToContinue();
	}
	
	/// <summary>
	/// RETIRE
	/// </summary>
	private void showRetire() {
		// Confirming shows the tips dialog, which then ends the quest because jadge is still
		// "lose"; declining goes back to the continue dialog, so the player can loop until
		// choosing one.
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		var title = "本当にあきらめますか？";
		var description = "獲得した経験値、小判、宝物を\n受け取ることが出来なくなります。\n\n本当によろしいですか？";
		root.alert.ShowAlert(AlertType.NORMAL, 
		                     title, 
		                     description, 
		                     () => {
			                          root.alert.HideAlert( () => {
				                          this.showTips();
			                          });		                 
			                 }, 
		                     () => {
			                          root.alert.HideAlert( () => {
				                           this.showContinueAlert();
			                          });		                 
			                 });
		
	}
	
	public void FromContinueToContinue() {
		// Destory sets whiteController to null, so this guard makes a continue that completes
		// after teardown do nothing.
		if(whiteController == null) {
			return;
		}
		whiteController.hide();
		whiteHixtusatsuController.hide();
		this.isActiveBattle = true;
		this.samuraiController.Show();
		this.samuraiController.Idle();
		this.samuraiController.EnablePressPlayer();
		this.samuraiController.ChangeUnitArtFullLoop();
		paramManager.root.sound.PlayPlayerVoiceById(25);//待機
		this.paramManager.ResetIdle();
		
		print("2    nextturnbattle");
		// When the current enemy, indexed by enemyCount, has drawTypeId 0, SetYoungEnemyID picks a
		// target and the target icon is cleared on zako controllers 0 to enemySum - 1.
		if(paramManager.questEnemies[enemyManager.enemyCount].drawTypeId == 0) {
			enemyManager.SetYoungEnemyID();
			targetIconController.Hide();
			for(int i = 0; i < enemyManager.enemySum; i++) {
				enemyManager.zakoControllers[i].targetIcon = false;
			}
		}
		// Applies the turn change and refreshes every enemy life bar icon, as NextTurnBattleState
		// does.
		paramManager.root.data.questStatusData.NextTurnStateChanges();
		enemyManager.SetEnemyLifeBarIconAll();
		
		print("save55");
		// Clearing isEnemyTurn before saving keeps a resumed session from replaying the enemy turn
		// in StartGame.
		paramManager.root.data.questStatusData.isEnemyTurn = false;
		paramManager.SaveResume(false);
	}
	
	
	public void FromContinueToEnd() {
		whiteController.hide();
		if(this.gameManager != null) {
			gameManager.DoGameEnd();
		}
		// The quest scene is pushed even when no gameManager is attached.
		paramManager.root.navigation.PushViewController ("QuestScene");
	}
	
	
	public void ResultEnd() {
		whiteController.hide();
		// While the quest tutorial is unfinished, the tutorial advances instead of the result
		// scene opening.
		if(!this.paramManager.root.questTutorialFinished) {
			this.paramManager.root.tutorial.Next(() => {});
		}else {
			this.paramManager.root.navigation.PushViewController ("GameResultScene");
		}
	}

	#region ComboAction
	/// <summary>
	/// コンボアクションを追加します
	/// </summary>
	/// <param name="comboAction"></param>
	public void AddAction(ComboAction comboAction=null) {
		// An action of type NONE becomes an "idle" action before it is queued.
		if(comboAction.comboActionType == ActionType.NONE) {
			comboAction.current = "idle";
		}
		this.paramManager.AddAction(comboAction);
		// A new state is requested only when none is being brought up; otherwise the action waits
		// in the queue until onStateStartComplete asks for the next state.
		if(this.current == null) {
			this.getBattleState();
		}
	}
	#endregion
	
	
	#region TsuigekiAction
	/// <summary>
	/// 追撃Actionを追加します
	/// </summary>
	/// <param name="comboAction"></param>
	public void AddAction(TsuigekiAction comboAction=null) {
		// Tracking actions skip the NONE check but otherwise follow the same queue-and-start rule.
		this.paramManager.AddAction(comboAction);
		if(this.current == null) {
			this.getBattleState();
		}
	}
	#endregion
	
	
	#region BattleState
	private void getBattleState() {
		// paramManager turns the next queued action into a state, or returns null when none is
		// left.
		this.current = this.paramManager.CreateBattleState();
		if(this.current != null) {
			// With a previous state, the chain runs prev.End, then prev.Destroy on onEndComplete,
			// then current.Initialize on onDestoryComplete, then current.Start on
			// onInitializeComplete, then onStateStartComplete; the new state starts only after the
			// old one is destroyed.
			if(this.prev != null) {
				this.prev.onEndComplete += this.prev.Destroy;
				this.prev.onDestoryComplete += this.current.Initialize;
				
				this.current.onInitializeComplete += this.current.Start;
				this.current.onStartComplete += this.onStateStartComplete;
				
				// current is already assigned here, so any action a state queues from its End only
				// waits in the queue and does not start a second chain.
				this.prev.End();
			} else {
				this.current.onInitializeComplete += this.current.Start;
				this.current.onStartComplete += this.onStateStartComplete;
				this.current.Initialize();
			}
		} else {
			// With nothing left to run, the last started state is ended and destroyed, and the
			// callback removes itself and drops the captured reference. Because current is null
			// here, an action queued from that End, such as EnemyActionBattleState's "next_turn",
			// calls getBattleState again and restarts the chain.
			if(this.prev != null) {					
				AbstractBattleState temp = this.prev;
				this.prev = null;
				AbstractBattleState.onCompleteDelegate callback = null;
				callback = delegate(){ temp.onDestoryComplete -= callback; temp = null;};
				temp.onEndComplete += temp.Destroy;
				temp.onDestoryComplete += callback;
				temp.End();
			}
		}
	}
	
	private void onStateStartComplete() {
		// Removes the linking handlers added in getBattleState so the old state's events no longer
		// reach the new one.
		if(this.prev != null) {
			this.prev.onEndComplete -= this.prev.Destroy;
			this.prev.onDestoryComplete -= this.current.Initialize;
			this.current.onInitializeComplete -= this.current.Start;
			this.current.onStartComplete -= this.onStateStartComplete;
			this.prev = null;
		}
		this.current.onInitializeComplete -= this.current.Start;
		this.current.onStartComplete -= this.onStateStartComplete;
		// The started state becomes prev and stays alive, and the next queued action is fetched at
		// once, so states run back to back until the queue is empty.
		this.prev = this.current;
		this.current = null;
		this.getBattleState();
	}
	#endregion

	public void changeIdle() {
		// The flag is set before the action is queued, because AddAction can build a state from it
		// immediately.
		this.paramManager.isChangeIdle = true;
		ComboAction comboAction = new ComboAction();
		comboAction.current = "combo_end";
		this.AddAction(comboAction);
	}
	
	public void Destory() {
		// Tears down the controllers and clears the references; later callbacks that check
		// gameManager or whiteController for null then skip their work.
		this.paramManager.Destroy();
		this.paramManager = null;
		
		this.gameManager = null;
		this.assetManager.Destory();
		this.assetManager = null;
		this.enemyManager.Destory();
		this.enemyManager = null;
		this.panel = null;
		this.panelUI = null;
		this.enemyLifeBarComponent = null;
		bal = null;
		
		this.battleResizeManager.Destroy();
		this.battleResizeManager = null;
		this.recoveryTxtController.Destroy();
		this.recoveryTxtController = null;
		this.battleHeaderController.Destroy();
		this.battleHeaderController = null;
		this.battleCountController.Destroy();
		this.battleCountController = null;
		this.messageController.Destroy();
		this.messageController = null;
		this.whiteController = null;
		this.whiteHixtusatsuController.Destroy();
		this.whiteHixtusatsuController = null;
		this.targetIconController.Destroy();
		this.targetIconController = null;
		this.samuraiController.Destroy();
		this.samuraiController = null;
		this.bgController.Destroy();
		this.bgController = null;
		this.bossController.Destroy();
		this.bossController = null;
	}

    /// <summary>
    /// Raised at the end of CompleteLoadAllAssetTo, and only when a gameManager is attached.
    /// </summary>
    public event OnCompleteDelegate OnInitializeComplete;
    public delegate void OnCompleteDelegate();
}
