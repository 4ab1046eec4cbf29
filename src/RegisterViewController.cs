/*
 * Runs the registration flow by driving two child controllers in turn: first the player selection,
 * then, after confirmation, the prologue, then the tutorial and the game scene. Each child is
 * advanced by chaining its onComplete events to its next lifecycle method and then calling the
 * first method; the chain is unhooked when the last step reports back. This controller's own base
 * lifecycle calls are deferred into those last callbacks, so its steps finish only when the
 * child's steps do.
 */
using UnityEngine;

public class RegisterViewController : ViewController {
	public PlayerSelectViewController playerSelect;
	public PrologueViewController prologue;

	private void Awake() {
		hierarchy = 1;
	}

	private void Start() {

	}

	private void Update() {

	}

	/// <summary>
	/// このViewControllerにViewが追加された直後に呼ばれる
	/// </summary>
	public override void viewDidLoad() {
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		// base.viewDidLoadはここに書くべき
		base.viewDidLoad();
	}

	/// <summary>
	/// goを一番上にして、追加した直後に呼ばれる
	/// </summary>
	public override void viewWillAppear() {
		playerSelect.gameObject.SetActive(true);

		// Declared as null first so the lambda can refer to itself and unsubscribe.
		onCompleteDelegate onComplete = null;
		onComplete = () => {
			playerSelect.onCompleteDidLoad -= playerSelect.viewWillAppear;
			playerSelect.onCompleteWillAppear -= playerSelect.viewDidAppear;
			playerSelect.onCompleteDidAppear -= onComplete;

			// onConfirm is subscribed only after the selection screen has fully appeared.
			playerSelect.onConfirm += onConfirmPlayerSelect;

			// base.viewWillAppearはここに書くべき
			base.viewWillAppear();
		};
		playerSelect.onCompleteDidLoad += playerSelect.viewWillAppear;
		playerSelect.onCompleteWillAppear += playerSelect.viewDidAppear;
		playerSelect.onCompleteDidAppear += onComplete;
		playerSelect.viewDidLoad();
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidAppear() {
		base.viewDidAppear();
	}

	/// <summary>
	/// AppearのViewから、viewWillAppearが返ってきた時に呼ばれる。
	/// AppearのViewからReplaceするか、AddしたところからRemoveされる。
	/// </summary>
	public override void viewWillDisappear() {

		// Only the active child is torn down, checking player selection first. It is deactivated,
		// and base.viewWillDisappear runs, once its unload step completes.
		if (playerSelect.gameObject.activeSelf) {
			playerSelect.onConfirm -= onConfirmPlayerSelect;

			onCompleteDelegate onComplete = null;
			onComplete = () => {
				playerSelect.onCompleteWillDisappear -= playerSelect.viewDidDisappear;
				playerSelect.onCompleteDidDisappear -= playerSelect.viewDidUnload;
				playerSelect.onCompleteDidUnload -= onComplete;

				playerSelect.gameObject.SetActive(false);
				base.viewWillDisappear();
			};
			playerSelect.onCompleteWillDisappear += playerSelect.viewDidDisappear;
			playerSelect.onCompleteDidDisappear += playerSelect.viewDidUnload;
			playerSelect.onCompleteDidUnload += onComplete;

			playerSelect.viewWillDisappear();

		} else if (prologue.gameObject.activeSelf) {

			onCompleteDelegate onComplete = null;
			onComplete = () => {
				prologue.onCompleteWillDisappear -= prologue.viewDidDisappear;
				prologue.onCompleteDidDisappear -= prologue.viewDidUnload;
				prologue.onCompleteDidUnload -= onComplete;

				prologue.gameObject.SetActive(false);
				base.viewWillDisappear();
			};
			prologue.onCompleteWillDisappear += prologue.viewDidDisappear;
			prologue.onCompleteDidDisappear += prologue.viewDidUnload;
			prologue.onCompleteDidUnload += onComplete;

			prologue.viewWillDisappear();

		} else {
			// すでに解放されてるはず
			base.viewWillDisappear();
		}
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidDisappear() {
		base.viewDidDisappear();
	}

	/// <summary>
	/// ただViewを上からremoveして、破棄をRootViewControllerに任せる。
	/// </summary>
	public override void viewDidUnload() {
		base.viewDidUnload();
	}

	public void onConfirmPlayerSelect() {
		onCompleteDelegate onComplete = null;
		// Unsubscribed at once, so a second confirmation does not start the transition twice.
		playerSelect.onConfirm -= onConfirmPlayerSelect;
		onComplete = () => {
			prologue.onCompleteDidLoad -= prologue.viewWillAppear;
			prologue.onCompleteWillDisappear -= prologue.viewDidAppear;
			prologue.onCompleteDidAppear -= onComplete;
		};
		prologue.onCompleteDidLoad += prologue.viewWillAppear;
		prologue.onCompleteWillAppear += prologue.viewDidAppear;
		prologue.onCompleteDidAppear += onComplete;
		prologue.onCompletePrologue += onCompletePrologue;

		// Runs after the selection screen has unloaded: it swaps which child is active and starts
		// the prologue's load, which the handlers above carry on to its appearance.
		onCompleteDelegate transitionComplete = () => {
			playerSelect.gameObject.SetActive(false);
			prologue.gameObject.SetActive(true);
			prologue.viewDidLoad();
		};
		playerSelect.onCompleteWillDisappear += playerSelect.viewDidDisappear;
		playerSelect.onCompleteDidDisappear += playerSelect.viewDidUnload;
		playerSelect.onCompleteDidUnload += transitionComplete;
		playerSelect.viewWillDisappear();
	}

	public void onCompletePrologue() {
		prologue.onCompletePrologue -= onCompletePrologue;

		// Inject Tutorial
		// ---------------
		// ゲーム開始直後は、常にチュートリアルを差し込ませる
		root.tutorial.gameObject.SetActive(true);
		root.tutorial.Initialize();

		root.navigation.PushViewController("GameScene");
	}
}
