/*
 * Places and tracks the enemies of one battle within a quest, whether a row of small enemies or
 * one boss, and carries each fight from hit to death, loot drop and the next battle. SetEnemies
 * reads the battle's enemy list and saved status, ShowEnemyZako or NextEnemy brings them on
 * screen, and SetEnemyLifeBar then builds one life bar per enemy. Local index i reaches the
 * quest-wide status entries by adding questStatusData.enemyRemaining as an offset. ShowAttackTxt
 * applies player damage and starts death handling, while AttackOrIdle, ChangeDamage and
 * ResetEnemyTurn run the enemy turn countdown. The onAttackComplete event reports that the enemy
 * phase is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

	public GameObject panelBattle;
	public GameObject panelBattleUI;
	public GameObject enemyLifeBarComponent;
	public BattleParamManager paramManager;
	public BattleStateManager stateManager;
	public AssetManager assetManager;
	public TargetIconController targetIconController;
	public HPtxtsController hptxtsController;
	public ItemController itemControllerTakaraBronze;
	public ItemController itemControllerTakaraSilver;
	public ItemController itemControllerTakaraGold;
	public ItemController itemControllerCoin;
	public BattleHeaderController battleHeaderController;
	public BattleEffectController battleEffectController;
	public BossController bossController;
	public GameObject enemyBoss;
	/// <summary>
	/// Number of enemies in the current battle; it bounds every per-enemy loop.
	/// </summary>
	public int enemySum;
	/// <summary>
	/// Holds the last small enemy that started an attack in AttackOrIdle.
	/// </summary>
	public ZakoController zc;
	/// <summary>
	/// Raised once per landed enemy hit in ChangeDamage and compared with successiveAttackCount to
	/// find the last hit of a turn.
	/// </summary>
	public int continuityEnemyAttackCount;
	private int successiveAttackCount;
	/// <summary>
	/// Set when the final small enemy of a non-tutorial battle dies, so AttackOrIdle can step
	/// enemyCount back one.
	/// </summary>
	public bool isLastZako;
	/// <summary>
	/// Local index of the enemy that drops the battle's loot; ShowItem does nothing for any other
	/// target.
	/// </summary>
	private int itemDropIndex;

	/// <summary>
	/// Running index into paramManager.questEnemies of the next living enemy. Each death raises it,
	/// so questEnemies[enemyCount].drawTypeId tells whether the current fight is against a boss (1)
	/// or small enemies (0).
	/// </summary>
	public int enemyCount
	 { get; set; }

	/// <summary>
	/// Local index of the enemy the player is targeting; it is 0 for a boss.
	/// </summary>
	public int enemyID
	 { get; set; }

	/// <summary>
	/// Living enemies left in this battle, counted down on each death.
	/// </summary>
	public int enemyRemaining
	 { get; set; }

	public	List<GameObject> zakos = new List<GameObject>();
	public	List<ZakoController> zakoControllers = new List<ZakoController>();
	public	List<EnemyLifeBarController> enemyLifeBarControllers = new List<EnemyLifeBarController>();

	public	List<Vector3> enemyLayoutDatas;
	/// <summary>
	/// Quest-wide status index of the last damaged enemy, set in ShowAttackTxt and reused by
	/// DieZako.
	/// </summary>
	private int id;
	/// <summary>
	/// Credit added to the header by each delayed updataCoinUP call.
	/// </summary>
	private int coin;

	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onAttackComplete;

	public void Initialize()
	{
	}

	/// <summary>
	/// Loads battle n, where n is 1-based, and sets up each enemy from its saved turn count and HP.
	/// An enemy with drawTypeId 1 goes to bossController; others are taken from assetManager.zakos
	/// and appended to the local lists.
	/// </summary>
	public void SetEnemies (int n) {

		enemySum = paramManager.questStartData.battles[n - 1].enemies.Count;
		enemyLayoutDatas = EnemyLayoutData.GetEnemyPotisions(enemySum);
		itemDropIndex = paramManager.questStartData.dropEnemyIndices[n - 1];
		int n2 = paramManager.root.data.questStatusData.enemyRemaining;

		for (int i = 0; i < enemySum; i++) {

			if (paramManager.questEnemies[i + n2].drawTypeId == 1) {

				enemyID = 0;

				bossController.isBossTurn = true;
				bossController.enemyID = i;
				bossController.attackMaxCount = paramManager.questEnemies[i + n2].turn;
				bossController.attackCount = paramManager.root.data.questStatusData.enemies[i + n2].turn;
				bossController.power = paramManager.root.data.questStatusData.enemies[i + n2].hp;
				bossController.Show();
			} else {

				zakos.Add(assetManager.zakos[i + n2]);
				zakoControllers.Add(assetManager.zakos[i + n2].GetComponent<ZakoController>());

				// enemyID is the local slot and enemyIDbattle the quest-wide index that
				// ChangeDamage later passes to CalcDamage.
				zakoControllers[i].enemyID = i;
				zakoControllers[i].enemyIDbattle = i + n2;
				zakoControllers[i].attackMaxCount = paramManager.questEnemies[i + n2].turn;
				zakoControllers[i].attackCount = paramManager.root.data.questStatusData.enemies[i + n2].turn;

				zakoControllers[i].power = paramManager.root.data.questStatusData.enemies[i + n2].hp;
				zakoControllers[i].Initialize();
			}
		}

		enemyRemaining = enemySum;
	}

	/// <summary>
	/// Life bars are built 0.4 seconds later by name through Invoke, so the method name string must
	/// stay in step with SetEnemyLifeBar.
	/// </summary>
	public void ShowEnemyZako () {

		Invoke("SetEnemyLifeBar", 0.4f);

		int n2 = paramManager.root.data.questStatusData.enemyRemaining;

		for (int i = 0; i < enemySum; i++) {

			// Sets drawing depth by slot: with two enemies, slot 0 gets depth 1 and slot 1 gets
			// depth 0; with three, the depths are 0, 2 and 1.
			if (enemySum == 1) {
				zakoControllers[i].changeDepth(i);
			}
			if (enemySum == 2) {
				if (i == 0) zakoControllers[i].changeDepth(1);
				if (i == 1) zakoControllers[i].changeDepth(0);
			}
			if (enemySum == 3) {
				if (i == 0) zakoControllers[i].changeDepth(0);
				if (i == 1) zakoControllers[i].changeDepth(2);
				if (i == 2) zakoControllers[i].changeDepth(1);
			}

			int n4 = i + n2;

			// Only enemies with HP left in the saved status move onto the screen.
			if (paramManager.root.data.questStatusData.enemies[n4].hp > 0) {

				zakoControllers[i].MoveApper(enemyLayoutDatas[i].x, enemyLayoutDatas[i].y);
			}
		}
	}

	/// <summary>
	/// Builds one life bar per enemy from the saved status. Enemies already at zero HP have their
	/// bar hidden and their object turned off, and they are counted as dead. Finally the first
	/// living target is chosen and the buff icons are drawn.
	/// </summary>
	public void SetEnemyLifeBar () {

		int n2 = paramManager.root.data.questStatusData.enemyRemaining;

		for (int i = 0; i < enemySum; i++) {

			GameObject obj3 = GameObject.Instantiate(enemyLifeBarComponent, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			obj3.transform.parent = panelBattleUI.transform;

			float num3 = 1;
			if (num3 >= 1.775f) {
				num3 *= 1.2f;
			}

			// Places the bar 20 units left of the enemy's layout point, at half scale.
			obj3.transform.localPosition = new Vector3(enemyLayoutDatas[i].x - 20, enemyLayoutDatas[i].y * num3, 0);
			obj3.transform.localScale = new Vector3(0.5f, 0.5f, 1);

			enemyLifeBarControllers.Add(obj3.GetComponent<EnemyLifeBarController>());
			enemyLifeBarControllers[i].Initialize();

			int n4 = i + n2;

			enemyLifeBarControllers[i].SetEnemyData (paramManager.questEnemies[n4]);
			enemyLifeBarControllers[i].SetMaxLifeValue(paramManager.questEnemies[n4].currentHp);
			enemyLifeBarControllers[i].SetLifeValue(paramManager.root.data.questStatusData.enemies[n4].hp);
			enemyLifeBarControllers[i].SetCounterValue(paramManager.root.data.questStatusData.enemies[n4].turn);

			// An enemy killed before the battle was restored is removed here, so enemyRemaining
			// and enemyCount match the saved state.
			if (enemyLifeBarControllers[i].GetLifeValue() <= 0) {

				enemyLifeBarControllers[i].SetCounterValue(0);
				enemyLifeBarControllers[i].Hide();
				zakoControllers[i].isDie = true;
				print("setActive false 1");
				zakos[i].SetActive(false);
				enemyRemaining--;
				enemyCount++;
				print("                                @1                              " + enemyCount);

			} else {
				enemyLifeBarControllers[i].Show();
			}
		}

		if (paramManager.questEnemies[enemyCount].drawTypeId == 0) {
			SetYoungEnemyID();
		}

		SetEnemyLifeBarIconAll();
	}

	/// <summary>
	/// Refreshes the enhancement icons of the targeted enemy only.
	/// </summary>
	public void SetEnemyLifeBarIcon() {

		int n3 = paramManager.root.data.questStatusData.enemyRemaining + enemyID;
		List<EnhancementData> enhancements = paramManager.root.data.questStatusData.enemies[n3].enhancements;
		enemyLifeBarControllers[enemyID].UpdateIcon(enhancements);
	}

	/// <summary>
	/// Refreshes the icons of every living small enemy, or for a boss the single bar at slot 0 from
	/// the first status entry of this battle.
	/// </summary>
	public void SetEnemyLifeBarIconAll() {

		List<EnhancementData> enhancements;

		if (paramManager.questEnemies[enemyCount].drawTypeId == 0) {

			for (int i = 0; i < enemySum; i++) {
				if (!zakoControllers[i].isDie) {
					int n4 = i + paramManager.root.data.questStatusData.enemyRemaining;
					enhancements = paramManager.root.data.questStatusData.enemies[n4].enhancements;
					enemyLifeBarControllers[i].UpdateIcon(enhancements);
				}
			}

		} else {

			enhancements = paramManager.root.data.questStatusData.enemies[paramManager.root.data.questStatusData.enemyRemaining].enhancements;
			enemyLifeBarControllers[0].UpdateIcon(enhancements);
		}
	}

	/// <summary>
	/// IconTarget_01の貼り付け位置
	/// </summary>
	/// <param name="n">The numeric value.</param>
	public void SetEnemyID (int n) {

		// Moves the target icon to the chosen enemy, passing the sprite's height as the width
		// argument. It also clears every targetIcon flag, including the chosen one's.
		enemyID = n;

		Vector3 pos = zakoControllers[enemyID].transform.localPosition;
		int width = zakoControllers[enemyID].GetComponent<UISprite>().height;
		targetIconController.Show(pos, width);

		for (int i = 0; i < enemySum; i++) {
			zakoControllers[i].targetIcon = false;
		}
	}

	/// <summary>
	/// Scans downward so the last match wins, leaving enemyID at the lowest slot that is not marked
	/// dead or still has power.
	/// </summary>
	public void SetYoungEnemyID () {

		for (int i = enemySum - 1; i >= 0; i--) {

			if ( ( !zakoControllers[i].isDie ) || ( zakoControllers[i].power > 0  )) {
				enemyID = i;
			}
		}
	}

	/// <summary>
	/// Picks the lowest living slot whose targetIcon flag is set; enemyID stays unchanged if none
	/// matches.
	/// </summary>
	public void SearchTargetIcon () {

		for (int i = enemySum - 1; i >= 0; i--) {

			if ( zakoControllers[i].targetIcon && !zakoControllers[i].isDie ) {
				enemyID = i;
			}
		}
	}

	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="attack">ダメージ数値</param>
	public void ShowAttackTxt (int attack, bool isHissatsu = false, bool isHissatsuOnly = false) {

		// The life bar's value is the shown HP; the new HP is written both to the bar and to the
		// saved status entry.
		int tmp = enemyLifeBarControllers[enemyID].GetLifeValue();
		int val = tmp - attack;

		enemyLifeBarControllers[enemyID].SetLifeValue(val);
		id = paramManager.root.data.questStatusData.enemyRemaining + enemyID;
		paramManager.root.data.questStatusData.enemies[id].hp = val;

		print("paramManager.questEnemies                          " + paramManager.questEnemies.Count);
		print("enemyCount                                                          " + enemyCount);

		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {
			bossController.Action("damage", 0);
			bossController.power -= attack;
			hptxtsController.ShowAttackTxt(enemyBoss.transform.localPosition.x, attack, 0);
		} else {
			zakoControllers[enemyID].Damage();
			zakoControllers[enemyID].power -= attack;
			hptxtsController.ShowAttackTxt(zakos[enemyID].transform.localPosition.x, attack, 0);
		}

		// p is the controller's own power after the hit, which decides death rather than the bar's
		// value.
		int p = 0;
		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {
			p = bossController.power;
		} else {
			p = zakoControllers[enemyID].power;
		}

		// A kill counts toward skillFinishCount when it comes from a special attack; when this is
		// the last enemy, a kill by the special attack alone does not count.
		if (p <= 0) {

			//必殺にとどめをさしたのか
			if ( isHissatsu ) {

				//残り敵が１
				if ( enemyRemaining == 1 ) {

					//必殺のみで倒した敵のカウント
					//最初の敵のみの必殺包囲陣で倒したときは除く
					if ( !isHissatsuOnly ) {
						paramManager.root.data.questStatusData.skillFinishCount++;
					}
				} else {
					paramManager.root.data.questStatusData.skillFinishCount++;
				}
			}

			// isDie guards against handling the same death twice when several hits land after HP
			// has already reached zero.
			if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {

				if (!bossController.isDie) {
					bossController.isDie = true;
					StartCoroutine(WaitAttackComplete());
				}

			} else {

				if (!zakoControllers[enemyID].isDie) {

					zakoControllers[enemyID].isDie = true;
					// With enemies still left, the dead enemy is removed at once and the target
					// moves to the lowest living slot. If the target icon is showing, that enemy's
					// targetIcon flag is set.
					if (enemyRemaining > 1) {

						DieZako();
						int nextEnemy = FindNextEnemyID();

						if (nextEnemy >= 0) {

							enemyID = nextEnemy;

							Vector3 pos2 = zakoControllers[enemyID].transform.localPosition;
							int width2 = zakoControllers[enemyID].GetComponent<UISprite>().height;
							pos2.z = 0;

							if (targetIconController.isShow) {
								zakoControllers[enemyID].targetIcon = true;
							}
							targetIconController.ChangePosition(pos2, width2);

						} else {
						}
											
					} else {

						targetIconController.Hide();
						zakoControllers[enemyID].isDieBefore = true;
						StartCoroutine(WaitAttackComplete());
					}
				} else {
				}
			}
		}
	}

	/// <summary>
	/// Returns the enemyID of the lowest-slot living small enemy, 0 if the boss is alive, or -1
	/// when nothing is left. The downward loop lets lower slots overwrite higher ones.
	/// </summary>
	public int FindNextEnemyID() {

		int n = -1;

		int n2 = paramManager.root.data.questStatusData.enemyRemaining;

		for (int i = enemySum - 1; i >= 0; i--) {

			if (paramManager.questEnemies[i + n2].drawTypeId == 0) {
				if ((zakoControllers[i].isDie) || (zakoControllers[i].power <= 0)) {
					
				} else {

					n = zakoControllers[i].enemyID;
				}
			} else {
				if (!bossController.isDie && bossController.power > 0) {
					n = 0;
				}
			}
		}

		return (n);
	}

	/// <summary>
	/// Waits each frame until paramManager reports isChangeIdle and its id is "idle" before playing
	/// the final death.
	/// </summary>
	private IEnumerator WaitAttackComplete () {

		while ( ( !paramManager.isChangeIdle ) || ( paramManager.id != "idle")) {
			yield return null;
		}

		// Boss death: the loot drops, the die animation plays, the screen shakes after 1.5
		// seconds, the quest is saved as cleared, and the win is queued once bossController raises
		// onDieComplete.
		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {

			paramManager.root.sound.PlaySE("se_game_enemy_lose_2");

			ShowItem();
			bossController.isAction = true;
			bossController.Action("die", 0);
			Invoke("Shake", 1.5f);
			bossController.isDie = true;

			enemyCount++;

			print("                                @2                              " + enemyCount);
		
			paramManager.root.data.questStatusData.isCleared = true;
			print("save5");
			paramManager.SaveResume(false);
		
			bossController.onDieComplete += DieAnimationFinished;
			paramManager.root.sound.PlayPlayerVoiceById(24);

		} else {

			// Last small enemy: it is removed, and if no enemy is found the battle type decides
			// what follows.
			DieZako();

			int nextEnemy = FindNextEnemyID();

			print("22~================================================================");

			if (nextEnemy >= 0) {
			 	enemyID = nextEnemy;

			} else {

				int battleCount = paramManager.root.data.questStatusData.battleCount;
				int _battleType = paramManager.questStartData.battles[battleCount - 1].battleTypeId;

                if (_battleType == 1) // チュートリアルバトル
				{
                    if (!paramManager.root.questTutorialFinished && paramManager.root.tutorial.stepId < 29)
                    {
				        // Tutorial steps 10, 21 and 25 each continue in their own way, and other
				        // steps before 29 do nothing at this point; from 29 it goes on as a quest's.
				        if (paramManager.root.tutorial.stepId == 10)
				        {
							stateManager.ShowTutorialPanel11();
						}
						if (paramManager.root.tutorial.stepId == 21 || paramManager.root.tutorial.stepId == 25)
						{
							ComboAction act = new ComboAction();
							act.current = "move";
							stateManager.AddAction(act);
						}
					}
                    else
                    {
                        //チュートリアルバトル終了
                        ComboAction act = new ComboAction();
                        act.current = "move";
                        stateManager.AddAction(act);
                        stateManager.gameManager.Lock();
                    }
				} else {

					// In a normal battle, once no enemies remain the quest is saved as cleared and
					// the win action is queued at once.
					if (enemyRemaining == 0) {

						isLastZako = true;
						paramManager.root.data.questStatusData.isCleared = true;
						print("save6");
						paramManager.SaveResume(false);
						DieAnimationFinished();
					}
				}
			}
		}

		// Hides the target icon whenever the battle ends empty, whatever branch ran.
		if (enemyRemaining == 0) {
			targetIconController.Hide();
		}
	}

	/// <summary>
	/// Uses the id field from the last ShowAttackTxt, so it must follow a damage call for the same
	/// enemy. It plays the sound, drops loot, zeroes the saved turn counter and lowers the counts.
	/// </summary>
	private void DieZako () {
		paramManager.root.sound.PlaySE("se_game_enemy_lose_1");
		ShowItem();
		zakoControllers[enemyID].Die();

		paramManager.root.data.questStatusData.enemies[id].turn = 0;

		enemyRemaining--;
		enemyCount++;

		print("                                @3                              " + enemyCount);

	}

	/// <summary>
	/// enemyCount has already moved past the dead enemy, so the check looks one entry back to
	/// decide whether to detach from the boss event.
	/// </summary>
	private void DieAnimationFinished () {

		if (paramManager.questEnemies[enemyCount - 1].drawTypeId == 1) {
			bossController.onDieComplete -= DieAnimationFinished;
		}

		ComboAction act = new ComboAction();
		act.current = "win";
		stateManager.AddAction(act);
	}

	private void Shake () {
		iTween.ShakePosition(panelBattle, iTween.Hash("x", 0.05));
	}

	/// <summary>
	/// Adds the battle's rewards to the quest status and animates them; only the enemy at
	/// itemDropIndex drops anything.
	/// </summary>
	private void ShowItem () {

		if ( itemDropIndex != enemyID ) {
			return;
		}

		BattleData battle = paramManager.questStartData.battles[paramManager.root.data.questStatusData.battleCount - 1];

		paramManager.root.data.questStatusData.goldDrop += battle.goldDrop;
		paramManager.root.data.questStatusData.silverDrop += battle.silverDrop;
		paramManager.root.data.questStatusData.bronzeDrop += battle.bronzeDrop;
		paramManager.root.data.questStatusData.credit += battle.awardCredit;
		paramManager.root.data.questStatusData.exp += battle.awardExp;

		int val1 = battle.goldDrop + battle.silverDrop + battle.bronzeDrop;

		if (battle.awardCredit > 0) {
			paramManager.root.sound.PlaySE ("se_game_credit_get");
			itemControllerCoin.ShowCoin(panelBattle, enemyLayoutDatas[enemyID].x,  enemyLayoutDatas[enemyID].y);
		}

		// Credit goes to the header in 20 steps, one every 0.05 seconds. For example, 105 credit
		// gives coin 5, and the remainder 5 is added at once; 20 later calls of 5 each make up the
		// other 100.
		int num = 20;
		coin = battle.awardCredit / num;
		int num2 = battle.awardCredit % num;

		for ( int i = 0; i < num; i++ ) {
			float v = (float) i / (float) num;
			Invoke ("updataCoinUP", v);
		}

		battleHeaderController.coin += num2;

		// Each chest is shown at once, but the header counter for it rises from 2 seconds onward,
		// 0.02 seconds apart per chest of that color.
		for (int i = 0; i < battle.bronzeDrop; i++) {
			itemControllerTakaraBronze.ShowTakarabako(panelBattle, enemyLayoutDatas[enemyID].x,  enemyLayoutDatas[enemyID].y, "bronze");
			Invoke("updataTakaraUP", (float)i / 50 + 2);
		}
		for (int i2 = 0; i2 < battle.silverDrop; i2++) {
			itemControllerTakaraSilver.ShowTakarabako(panelBattle, enemyLayoutDatas[enemyID].x,  enemyLayoutDatas[enemyID].y, "silver");
			Invoke("updataTakaraUP", (float)i2 / 50 + 2);
		}
		for (int i3 = 0; i3 < battle.goldDrop; i3++) {
			itemControllerTakaraGold.ShowTakarabako(panelBattle, enemyLayoutDatas[enemyID].x,  enemyLayoutDatas[enemyID].y, "gold");
			Invoke("updataTakaraUP", (float)i3 / 50 + 2);
		}

	}

	private void updataCoinUP() {
		battleHeaderController.coin += coin;
	}

	private void updataTakaraUP() {
		battleHeaderController.takara++;
	}

	/// <summary>
	/// Counts down the attack timer of each living enemy and starts an attack where it reaches
	/// zero. It raises onAttackComplete directly when no enemy attacks or all enemies are gone;
	/// otherwise the caller waits for the hits to finish.
	/// </summary>
	public void AttackOrIdle()  {

		bool isAttack = false;

		// After the last small enemy dies, enemyCount has passed the end of the list; stepping it
		// back keeps the following lookups in range.
		if (isLastZako) {
			enemyCount--;
		}

		if ( enemyCount >= paramManager.questEnemies.Count ) {
			onAttackComplete();
			return;
		}

		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {

			if (bossController.power > 0) {
				bossController.attackCount--;
				enemyLifeBarControllers[0].SetCounterValue(bossController.attackCount);
				// For a boss the saved status is indexed by enemyCount rather than by offset and
				// slot.
				paramManager.root.data.questStatusData.enemies[enemyCount].turn = bossController.attackCount;

				if (bossController.attackCount == 0) {
					successiveAttackCount++;
					bossController.isAction = true;
					bossController.Action("attack", 0);
					StartCoroutine(ChangeDamage(0.8f, null));
					isAttack = true;
				}
			}

		} else {

			int tmp = paramManager.root.data.questStatusData.enemyRemaining;

			for (int i = 0; i < enemySum; i++) {

				if (zakoControllers[i].power > 0) {

					zakoControllers[i].attackCount--;
					enemyLifeBarControllers[i].SetCounterValue(zakoControllers[i].attackCount);

					int n3 = i + tmp;

					paramManager.root.data.questStatusData.enemies[n3].turn = zakoControllers[i].attackCount;

					if (zakoControllers[i].attackCount <= 0) {
						zc = zakoControllers[i];
						if (!zc.isDie) {
							successiveAttackCount++;
							// Attacks are staggered by slot: slot 0 starts after 0.4 seconds, slot
							// 1 after 0.5 and slot 2 after 0.6.
							zc.Atack((i - 1) / 10f + 0.5f);
							StartCoroutine(ChangeDamage(0.8f, zc));
							isAttack = true;
						}
					}
				}
			}
		}

		if (!isAttack) {
			onAttackComplete();
		}
	}

	/// <summary>
	/// After the delay, the hit sound and effect play, and the player is damaged by the attacker's
	/// quest-wide index, or by index 0 for a boss.
	/// </summary>
	private IEnumerator ChangeDamage(float delay, ZakoController zcr) {
		yield return new WaitForSeconds(delay);

		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {
			paramManager.root.sound.PlaySE("se_game_enemy_atk_hit_2");
		} else {
			paramManager.root.sound.PlaySE("se_game_enemy_atk_hit_1");
		}

		paramManager.id = "damage";
		continuityEnemyAttackCount++;
		battleEffectController.showEffect (battleEffectController.ef_damage, 0);

		if (zcr != null) {
			paramManager.CalcDamage (zcr.enemyIDbattle);

		} else {
			paramManager.CalcDamage (0);
		}
	}

	/// <summary>
	/// True once every attack started this turn has landed.
	/// </summary>
	public bool isLastEnemyAttack() {
		return (continuityEnemyAttackCount == successiveAttackCount);
	}

	/// <summary>
	/// Clears the per-turn hit counters, refills each enemy's attack timer, and writes it to the
	/// bar and the saved status.
	/// </summary>
	public void ResetEnemyTurn () {

		continuityEnemyAttackCount = 0;
		successiveAttackCount = 0;

		int n = paramManager.root.data.questStatusData.enemyRemaining;

		for (int i = 0; i < enemySum; i++) {

			if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {

				bossController.ResetAttckCount();
				enemyLifeBarControllers[i].SetCounterValue(bossController.attackCount);
				paramManager.root.data.questStatusData.enemies[enemyCount].turn = bossController.attackCount;

			} else {

				zakoControllers[i].ResetAttckCount();
				enemyLifeBarControllers[i].SetCounterValue(zakoControllers[i].attackCount);

				int n3 = i + n;
				paramManager.root.data.questStatusData.enemies[n3].turn = zakoControllers[i].attackCount;
			}
		}
	}

	public void AttackComplete () {
		onAttackComplete();
	}

	/// <summary>
	/// Tears down the current battle's enemies and bars and loads the battle named by battleCount.
	/// A boss gets its bar at once; small enemies walk in first, and their bars follow after a
	/// delay.
	/// </summary>
	public void NextEnemy() {

		for (int i = 0; i < zakos.Count; i++) {
			zakoControllers[i].Destroy();
			enemyLifeBarControllers[i].Destroy();
		}

		zakos.Clear();
		zakoControllers.Clear();
		enemyLifeBarControllers.Clear();
		enemyLayoutDatas.Clear();

		enemyID = 0;

		paramManager.battleCountController.ShowBattleCount(paramManager.root.data.questStatusData.battleCount, paramManager.battleMaxCount);

		SetEnemies(paramManager.root.data.questStatusData.battleCount);
		if (paramManager.questEnemies[enemyCount].drawTypeId == 1) {
			SetEnemyLifeBar();
		} else {
			ShowEnemyZako();
		}

		// Clears the idle flag so that WaitAttackComplete waits for a fresh idle signal in the new
		// battle.
		paramManager.isChangeIdle = false;
	}

	void Start () {
	}

	/// <summary>
	/// Drops every inspector reference and destroys each small enemy and its life bar, which are
	/// assumed to be in matching slots.
	/// </summary>
	public void Destory () {

		panelBattle = null;
		panelBattleUI = null;
		enemyLifeBarComponent = null;
		paramManager = null;
		stateManager = null;
		assetManager = null;
		targetIconController = null;
		hptxtsController = null;
		itemControllerTakaraBronze = null;
		itemControllerTakaraSilver = null;
		itemControllerTakaraGold = null;
		itemControllerCoin = null;
		battleHeaderController = null;
		battleEffectController = null;
		zc = null;

		for (int i = 0; i < zakoControllers.Count; i++) {
			zakoControllers[i].Destroy();
			enemyLifeBarControllers[i].Destroy();
		}

		bossController = null;
		enemyBoss = null;
	}
}
