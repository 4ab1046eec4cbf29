/*
 * Shows and hides one modal alert at a time. A show call picks one of several preassigned
 * AlertViewController instances, fills in its text and callbacks, and runs its load/appear
 * lifecycle through chained completion events. The chosen view is stored in current, and HideAlert
 * later tears down whatever current holds, so a show call must come first. In each chain, every
 * step's completion event starts the next step, and a closure that removes itself unsubscribes the
 * whole chain after the last step. isOpened is set by ShowAlert and cleared only when the hide
 * chain reaches its unload completion.
 */
using UnityEngine;

public class AlertManager : MonoBehaviour
{
	
	/// <summary>
	/// Disabled in Start and enabled by both show methods; NavigationManager also turns it off when
	/// it enters GameScene.
	/// </summary>
	public Camera camera;
	public UICamera uicamera;
	public UIPanel panel;
	
	public AlertViewController normal;
	public AlertViewController serial;
	public AlertViewController tips;
	public AlertViewController purchase;
	public AlertViewController clearBonus;
	public AlertViewController review;
	public AlertViewController maintenance;
	
	/// <summary>
	/// Active while an alert from ShowAlert is up, and deactivated at the very start of HideAlert,
	/// before the disappear animation runs.
	/// </summary>
	public GameObject touchBlockCollider;
	
	/// <summary>
	/// The alert shown most recently; HideAlert acts on it, so it must have been set by a prior
	/// show call.
	/// </summary>
	public AlertViewController current;
	
	public bool isOpened = false;
	

	private void Start()
	{
		camera.enabled = false;
	}

	private void Update()
	{
		// Escape, which is the Android back key in Unity, hides the visible maintenance alert and
		// quits only after the hide chain completes.
		if (maintenance.gameObject.activeSelf && Input.GetKeyUp(KeyCode.Escape)) 
		{
			HideAlert(delegate {
				Application.Quit();
			});
		}
	}
	
	public void Initialize()
	{
		
	}
	
	public void ShowAlert(AlertType type, string title, string message, System.Action onConfirm, System.Action onCancel = null)
	{
		Debug.Log("AlertManager.ShowAlert");
		isOpened = true;
		
		camera.enabled = true;
		uicamera.useTouch = true;
		
		touchBlockCollider.SetActive(true);

		// NORMAL, PURCHASE, REVIEW and the default case copy title and message into the view;
		// SERIAL_CODE_INPUT, TIPS and CLEAR_BONUS ignore both arguments and keep their own text.
		switch (type) 
		{
		case AlertType.NORMAL:
			current = normal;
			current.titleString = title;
			current.messageString = message;
			break;
		case AlertType.SERIAL_CODE_INPUT:
			current = serial;
			break;
		case AlertType.TIPS:
			current = tips;
			break;
		case AlertType.PURCHASE:
			current = purchase;
			current.titleString = title;
			current.messageString = message;
			break;
		case AlertType.CLEAR_BONUS:
			current = clearBonus;
			break;
		case AlertType.REVIEW:
			current = review;
			current.titleString = title;
			current.messageString = message;
			break;
		default:
			current = normal;
			current.titleString = title;
			current.messageString = message;
			break;
		}

		current.Initialize(onConfirm, onCancel);
		current.unlockButtons();

		// Declared null first so the lambda can name itself when unsubscribing. Chain: viewDidLoad
		// completes -> viewWillAppear completes -> viewDidAppear completes -> this cleanup, which
		// detaches all three handlers so that showing the same view again does not run them twice.
		ViewController.onCompleteDelegate onComplete = null;
		onComplete = () => {
			Debug.Log("AlertManager.ShowAlert.onComplete");
			current.onCompleteDidLoad -= current.viewWillAppear;
			current.onCompleteWillAppear -= current.viewDidAppear;
			current.onCompleteDidAppear -= onComplete;
		};

		current.onCompleteDidLoad += current.viewWillAppear;
		current.onCompleteWillAppear += current.viewDidAppear;
		current.onCompleteDidAppear += onComplete;
		
		current.viewDidLoad();
	}
	
	public void ShowMaintenanceAlert(APIErrorData data)
	{
		// Unlike ShowAlert, this does not set isOpened, enable touch, activate the blocking
		// collider or call Initialize, so no confirm or cancel callbacks are attached.
		camera.enabled = true;

		current = maintenance;
		// When isUrgent is above zero, the urgent title and an open-ended period are used;
		// otherwise the message shows the start and end as local times, followed by a blank line
		// and the server message.
		current.titleString = data.isUrgent > 0 ? "緊急メンテナンス中" : "メンテナンス中";
		
		System.DateTime startTime = DateUtil.TimeStampToLocalTime(data.start);
		current.messageString = startTime.ToString("yyyy/MM/dd HH:mm");
		
		if (data.isUrgent > 0)
		{
			current.messageString += " 〜 時間未定";	
		}
		else
		{
			System.DateTime endTime = DateUtil.TimeStampToLocalTime(data.end);
			current.messageString += " 〜 " + endTime.ToString("yyyy/MM/dd HH:mm");
		}

		current.messageString += "\n\n";
		current.messageString += data.message;

		current.unlockButtons();
		ViewController.onCompleteDelegate onComplete = null;
		onComplete = () => {
			current.onCompleteDidLoad -= current.viewWillAppear;
			current.onCompleteWillAppear -= current.viewDidAppear;
			current.onCompleteDidAppear -= onComplete;
		};

		current.onCompleteDidLoad += current.viewWillAppear;
		current.onCompleteWillAppear += current.viewDidAppear;
		current.onCompleteDidAppear += onComplete;
		current.viewDidLoad();
	}

	
	public void HideAlert(System.Action callback = null)
	{
		Debug.Log("AlertManager.HideAlert");
		
		touchBlockCollider.SetActive(false);
		
		current.lockButtons();

		// Captured in a local so the closure still tears down this view even if another show call
		// replaces current before the hide chain finishes.
		AlertViewController prev = current;
		ViewController.onCompleteDelegate onComplete = null;
		onComplete = () => 
		{
			Debug.Log("AlertManager.HideAlert.onComplete");
			
			prev.onCompleteWillDisappear -= prev.viewDidDisappear;
			prev.onCompleteDidDisappear -= prev.viewDidUnload;
			prev.onCompleteDidUnload -= onComplete;
			
			isOpened = false;
			if (callback != null) 
			{
				callback();
			}
		};
		
		// Chain: viewWillDisappear -> viewDidDisappear -> viewDidUnload -> onComplete, which
		// clears isOpened and then runs callback if one was given.
		prev.onCompleteWillDisappear += prev.viewDidDisappear;
		prev.onCompleteDidDisappear += prev.viewDidUnload;
		prev.onCompleteDidUnload += onComplete;

		prev.viewWillDisappear();
	}


}
