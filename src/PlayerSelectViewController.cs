/*
 * Lets the player choose between two characters, by swiping the lower half of the screen or
 * pressing arrow buttons, then confirm through alerts and register with the server. Four sprites
 * sit in slots at x -640, 0, 640 and 1280. updatePosition rotates the players array one slot,
 * tweens each sprite to its slot and toggles playerIndex between 1 and 2. updateView then fades in
 * the matching description. Buttons and swiping are locked while the description fades or an alert
 * is up. unlockButtons runs from viewDidAppear, or when the description fade ends unless
 * isAlertOpened is set. Confirming leads to registerNew; the server's answer raises onConfirm on
 * success or returns to the serial code step on failure.
 */
using System;
using UnityEngine;

public class PlayerSelectViewController : ViewController {
	public UISprite description;
	public UIImageButton confirmButton;
	public UIImageButton otherButton;
	public GameObject playerContainer;
	public UISprite[] players;
	public UIImageButton rightButton;
	public UIImageButton leftButton;

	/// <summary>
	/// Reused as the container position while dragging; only its x ever changes.
	/// </summary>
	private Vector3 playerContainerPosition = Vector3.zero;
	private float beginTouchX = 0f;
	private float endTouchX = 0f;
	private int touchVector = 0;
	private bool isFlickEnabled = false;
	/// <summary>
	/// Either 1 or 2; updatePosition flips it on every swipe in either direction.
	/// </summary>
	private int playerIndex = 1;
	private bool isAlertOpened = false;
	/// <summary>
	/// Counts Moved frames of the current touch; onClickConfirmButton ignores the click while it is
	/// above zero, so a drag that ends on the button does not confirm.
	/// </summary>
	private int tapTime = 0;

	public event onCompleteDelegate onConfirm;

	private void Start() {
	}

	private void Update() {
		if (isFlickEnabled == false) return;
		// Escape is honoured only while the confirm button is live and no popup or alert is open.
		// lockButtons disables that button, so holding the key does not reopen the alert on later
		// frames.
		if (confirmButton.isEnabled && Input.GetKey(KeyCode.Escape) && root.popup.isOpened == false && root.alert.isOpened == false) {
			lockButtons();
			root.alert.ShowAlert(
				AlertType.NORMAL,
				string.Empty,
				"タイトルに戻りますか？",
				() => {
					root.alert.HideAlert(() => {
						root.navigation.PushViewController("TitleScene");
					});
				},
				() => {
					root.alert.HideAlert(() => {
						unlockButtons();
					});
				}
			);
		}

		// Only the first touch is read, and touches in the upper half of the screen are ignored
		// (Unity screen y grows upward).
		if (Input.touchCount == 0) return;

		Touch touch = Input.touches[0];
		if (touch.position.y - (Screen.height / 2) > 0) return;

		switch (touch.phase) {
		case TouchPhase.Began:
			beginTouchX = touch.position.x;
			tapTime = 0;
			break;
		case TouchPhase.Moved:
			// The container follows the finger: a touch that began at x 100 and is now at 160
			// gives an offset of 60.
			playerContainerPosition.x = -(beginTouchX - touch.position.x);
			playerContainer.transform.localPosition = playerContainerPosition;
			tapTime++;
			break;
		case TouchPhase.Ended:
			endTouchX = touch.position.x;

			// A swipe must cover more than a third of the screen width, computed with integer
			// division. On a 640 wide screen the limit is 213. Ending 300 right of the start gives
			// difX -300 and updatePosition(1), ending 300 left gives -1, and anything shorter
			// snaps back with 0.
			float difX = beginTouchX - endTouchX;
			if (difX < -(Screen.width / 3)) {
				lockButtons();
				updatePosition(1);
			} else if (difX > (Screen.width / 3)) {
				lockButtons();
				updatePosition(-1);
			} else {
				updatePosition(0);
			}

			beginTouchX = endTouchX = 0f;

			tapTime = 0;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// このViewControllerにViewが追加された直後に呼ばれる
	/// </summary>
	public override void viewDidLoad() {
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		base.viewDidLoad();
	}

	/// <summary>
	/// goを一番上にして、追加した直後に呼ばれる
	/// </summary>
	public override void viewWillAppear() {
		updateView();
		base.viewWillAppear();
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidAppear() {
		unlockButtons();
		base.viewDidAppear();
	}

	/// <summary>
	/// 最初のViewから、viewWillAppearが返ってきた時に呼ばれる。
	/// 最初のViewからReplaceするか、AddしたところからRemoveされる。
	/// </summary>
	public override void viewWillDisappear() {
		base.viewWillDisappear();
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidDisappear() {
		base.viewDidDisappear();
	}

	/// <summary>
	/// ただViewを上からremoveして、破棄を待つだけ。
	/// </summary>
	public override void viewDidUnload() {
		base.viewDidUnload();
	}

	// タップ有効化
	private void unlockButtons() {
		Debug.Log("PlayerSelectViewController.unlockButtons");
		beginTouchX = endTouchX = 0f;
		isFlickEnabled = true;
		confirmButton.isEnabled = true;
		otherButton.isEnabled = true;
		rightButton.isEnabled = true;
		leftButton.isEnabled = true;
		foreach (UISprite player in players) {
			player.GetComponent<UIButtonMessage>().enabled = true;
		}
	}

	// タップ無効
	private void lockButtons() {
		Debug.Log("PlayerSelectViewController.lockButtons");
		beginTouchX = endTouchX = 0f;
		isFlickEnabled = false;
		confirmButton.isEnabled = false;
		otherButton.isEnabled = false;
		rightButton.isEnabled = false;
		leftButton.isEnabled = false;
		foreach (UISprite player in players) {
			player.GetComponent<UIButtonMessage>().enabled = false;
		}
	}

	// フリック後のポジション調整
	private void updatePosition(int vector) {
		// Both nonzero directions toggle playerIndex (1 becomes 2, 2 becomes 1). For -1 the array
		// rotates left, and the sprite leaving slot 0 is hidden while it travels from -640 to
		// 1280. For 1 the array rotates right, and the sprite going from 1280 to -640 is hidden.
		// With 0, the order is kept and the sprites and container are only tweened back to their
		// slots.
		switch (vector) {
		case -1:
			// 女 -> 男
			playerIndex = playerIndex - 1 < 1 ? 2 : 1;
			players[0].alpha = 0f;
			players[1].alpha = 1f;
			players[2].alpha = 1f;
			players[3].alpha = 1f;
			players = new UISprite[]{players[1], players[2], players[3], players[0]};
			break;
		case 1:
			// 男 -> 女
			playerIndex = playerIndex + 1 > 2 ? 1 : 2;
			players[0].alpha = 1f;
			players[1].alpha = 1f;
			players[2].alpha = 1f;
			players[3].alpha = 0f;
			players = new UISprite[]{players[3], players[0], players[1], players[2]};
			break;
		default:
			break;
		}
		// Slots are fixed by array position, so whichever sprite is at players[1] ends at the
		// centre.
		iTween.MoveTo(
			players[0].gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", -640,
				"easetype", iTween.EaseType.easeOutExpo,
				"isLocal", true
			)
		);
		iTween.MoveTo(
			players[1].gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", 0,
				"easetype", iTween.EaseType.easeOutExpo,
				"isLocal", true
			)
		);
		iTween.MoveTo(
			players[2].gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", 640,
				"easetype", iTween.EaseType.easeOutExpo,
				"isLocal", true
			)
		);
		iTween.MoveTo(
			players[3].gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", 1280,
				"easetype", iTween.EaseType.easeOutExpo,
				"isLocal", true
			)
		);
		// The container, which may still carry the drag offset, eases back to 0; its completion
		// restores the sprites' alphas.
		iTween.MoveTo(
			playerContainer,
			iTween.Hash(
				"time", 0.3f,
				"x", 0f,
				"easetype", iTween.EaseType.easeOutExpo,
				"islocal", true,
				"oncompletetarget", gameObject,
				"oncomplete", "onCompleteUpdatePosition"
			)
		);
		// The description fade runs alongside the slide; buttons unlock when that fade ends, not
		// when the slide ends.
		updateView();
	}

	// フリック後のポジション調整 終了
	public void onCompleteUpdatePosition() {
		// Leaves slot 3, parked at 1280, transparent; it is the sprite hidden again on the next
		// rightward move.
		players[0].alpha = 1f;
		players[1].alpha = 1f;
		players[2].alpha = 1f;
		players[3].alpha = 0f;
	}

	// 容姿の変更
	private void updateView() {
		// When the description already shows this character, the fade is skipped and buttons
		// unlock at once; a snap-back with updatePosition(0) takes this path.
		switch (playerIndex) {
		case 1:
			// player -> arashi
			if (description.spriteName == "txt_arashi" && description.alpha > 0f) {
				// すでに表示されてて、Viewの更新が必要ない
				onCompleteUpdateView();
				return;
			}
			description.alpha = 0;
			description.spriteName = "txt_arashi";
			// All four button states use one sprite, so the confirm button looks the same pressed
			// or disabled.
			confirmButton.normalSprite = confirmButton.pressedSprite = confirmButton.hoverSprite = confirmButton.disabledSprite = "btn_arashi_normal";
			break;
		case 2:
			// player -> fubuki
			if (description.spriteName == "txt_fubuki" && description.alpha > 0f) {
				// すでに表示されてて、Viewの更新が必要ない
				onCompleteUpdateView();
				return;
			}
			description.alpha = 0;
			description.spriteName = "txt_fubuki";
			confirmButton.normalSprite = confirmButton.pressedSprite = confirmButton.hoverSprite = confirmButton.disabledSprite = "btn_fubuki_normal";
			break;
		}

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"time", 0.3f,
				"from", 0f,
				"to", 1f,
				"onupdatetarget", gameObject,
				"onupdate", "onUpdateUpdateView",
				"oncompletetarget", gameObject,
				"oncomplete", "onCompleteUpdateView"
			)
		);
	}

	// 容姿の変更
	private void onUpdateUpdateView(float value) {
		description.alpha = value;
	}

	// 容姿の変更 終了
	private void onCompleteUpdateView() {
		tapTime = 0;
		// onClickConfirmButton sets isAlertOpened before calling updatePosition(0), so this
		// completion keeps the buttons locked under the confirmation alert.
		if (isAlertOpened) {
			// アラートが開いているならボタンを開放しない
		} else {
			unlockButtons();
		}
	}

	// 主人公決定ボタン
	public void onClickConfirmButton() {
		Debug.Log("PlayerSelectViewController.onClickConfirmButton " + tapTime);
		if (tapTime > 0) {
			return;
		}

		root.sound.PlaySE("se_button_tap_1");

		lockButtons();
		isAlertOpened = true;
		updatePosition(0);

		// Any index other than 2 gets the same name as index 1.
		string playerName = playerIndex == 1 ? "あらし" : playerIndex == 2 ? "ふぶき" : "あらし";
		root.alert.ShowAlert(
			AlertType.NORMAL,
			playerName + "で妖刀を探す\n旅に出ますか？",
			"※ ゲーム開始後、変更は出来ません。",
			() => {
				root.alert.HideAlert(() => {
					showSerialCodeInput();
				});
			},
			() => {
				root.alert.HideAlert(() => {
					isAlertOpened = false;
					unlockButtons();
				});
			}
		);
	}

	// シリアルコード入力
	private void showSerialCodeInput() {
		// Both answers lead to registration. OK sends the typed invite and campaign codes, read
		// before HideAlert runs; cancel clears input focus and sends empty codes.
		System.Action showSerialCodeAlert = () => {
			root.alert.ShowAlert(
				AlertType.SERIAL_CODE_INPUT,
				string.Empty,
				string.Empty,
				() => {
					SerialCodeAlertViewController serialCode = root.alert.serial.GetComponent<SerialCodeAlertViewController>();
					string invite = serialCode.inviteInput.text;
					string campaign = serialCode.campaignInput.text;
					root.alert.HideAlert(() => {
						registerNew(playerIndex, invite, campaign);
					});
				},
				() => {
					SerialCodeAlertViewController serialCode = root.alert.serial.GetComponent<SerialCodeAlertViewController>();
					serialCode.inviteInput.selected = false;
					serialCode.campaignInput.selected = false;
					root.alert.HideAlert(() => {
						registerNew(playerIndex, string.Empty, string.Empty);
					});
				}
			);
		};
		// For the listed VERSION_ENV values, no code alert is shown and registration starts
		// directly with empty codes; every other value shows the alert.
		switch (APIManager.VERSION_ENV) {
		case "0.8.9":
		case "0.9.0":
		case "0.9.1":
		case "0.9.2":
			registerNew(playerIndex, string.Empty, string.Empty);
			break;
		default:
			showSerialCodeAlert();
			break;
		}
	}

	// サーバからプレイヤー登録処理後の処理
	private void registerNew(int playerIndex, string invite, string campaign) {
		// The loading view stays up until one of the two handlers below hides it.
		root.popup.LoadingViewWillAppear();
		// Handlers are added on every attempt and removed by either answer, so each attempt has
		// them once.
		root.api.onCancelRegisterNew += onCancelRegisterNew;
		root.api.onCompleteRegisterNew += onCompleteRegisterNew;
		// RegisterNew receives the parameter, which every caller fills from the playerIndex field.
		root.api.RegisterNew(playerIndex, invite, campaign);
	}

	// サーバからプレイヤー登録処理リクエスト失敗時の処理
	public void onCancelRegisterNew() {
		root.popup.LoadingViewWillDisappear();
		root.api.onCancelRegisterNew -= onCancelRegisterNew;
		root.api.onCompleteRegisterNew -= onCompleteRegisterNew;
		// A failure goes back to the serial code step so the player can retry. For the listed
		// VERSION_ENV values, this re-sends the request immediately without a prompt.
		showSerialCodeInput();
	}

	// サーバからプレイヤー登録処理リクエスト成功時の処理
	public void onCompleteRegisterNew() {
		root.popup.LoadingViewWillDisappear();

		root.api.onCancelRegisterNew -= onCancelRegisterNew;
		root.api.onCompleteRegisterNew -= onCompleteRegisterNew;

		// RegisterViewController subscribes here to move on to the prologue.
		if (onConfirm != null) {
			onConfirm();
		}
	}

	// 他の主人公ボタン
	public void onClickOtherButton() {
		lockButtons();
		root.sound.PlaySE("se_button_tap_2");
		// Does the same as the right arrow, but plays a different sound effect.
		updatePosition(1);
	}

	// 右矢印ボタン
	public void onClickRightButton() {
		lockButtons();
		root.sound.PlaySE("se_button_tap_1");
		updatePosition(1);
	}

	// 左矢印ボタン
	public void onClickLeftButton() {
		lockButtons();
		root.sound.PlaySE("se_button_tap_1");
		updatePosition(-1);
	}
}
