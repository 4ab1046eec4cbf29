/*
 * Manages a UI layer of modal views: it moves popups under its own panel, runs each view's load,
 * appear, disappear and unload steps as a chain of completion events, and fades a black overlay in
 * and out. Each show or hide method wires the view's completion events so that each finished step
 * starts the next. A final callback then removes that wiring and notifies the caller, either
 * through the onCompletePushView and onCompletePopView events or through a callback passed in.
 * Initialize must run before any push, because it looks up the panel that pushed popups are
 * parented to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using GREE.Mobage;

public class PopupManager : MonoBehaviour
{
    public delegate void onCompleteDelegate();
    /// <summary>
    /// Raised after several different views finish appearing, so a subscriber cannot tell which
    /// view it was; onCompletePopView works the same way for hiding.
    /// </summary>
    public event onCompleteDelegate onCompletePushView;
    public event onCompleteDelegate onCompletePopView;

    public UIRoot UIRoot;
    public UIRootScale UIRootScale;
    public Camera camera;
    public UICamera uicamera;
    UIPanel panel;
    public AssetLoadingViewController assetLoadingView;
    public WeaponLoadingViewController weaponLoadingView;
    public LoadingViewController loadingView;
    public WebViewController webView;
    public LoginBonusViewController loginBonusView;
    public UnitArtTutorialViewController unitArtTutorial;
    public UISprite statusBar;
    public UISprite black;
    public UITexture backLeft;
    public UITexture backRight;
    public Texture leftSide;
    public Texture rightSide;
    public Texture sideBlack;

    private Dictionary<string, ViewController> viewControllers = new Dictionary<string, ViewController>();
    private PopupViewController prev;
    private PopupViewController current;
    private PopupViewController next;

    /// <summary>
    /// Set to true when the web view or the login bonus view starts to show, and set back to false
    /// only once that view has finished hiding.
    /// </summary>
    public bool isOpened = false;

	// Use this for initialization
	void Start ()
    {
        int w = Screen.width;
        int h = Screen.height;
        float ratio = (float) h / (float) w;

        // Screens taller than 1136 pixels scale the 40-unit bar into root units; for example, a
        // manualHeight of 1136 on a 1920-pixel screen gives (int)(40 × 0.5917) = 23.
        statusBar.height = h > 1136 ? (int) (40.0f * ((float) UIRoot.manualHeight / (float) Screen.height)) : 40;
        statusBar.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Replaces both side backgrounds with sideBlack and clears the stored side textures. It also
    /// caches the child UIPanel that every push reparents into, so it must be called before any
    /// PushPopupViewController. The shared loading, web and tutorial views start out hidden.
    /// </summary>
    public void Initialize()
    {
        backLeft.mainTexture = sideBlack;
        backRight.mainTexture = sideBlack;
        leftSide = null;
        rightSide = null;

        panel = gameObject.GetComponentInChildren<UIPanel>();

        loadingView.gameObject.SetActive(false);
        webView.gameObject.SetActive(false);
        unitArtTutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// モーダル画面を表示
    /// </summary>
    /// <param name="gameObject"></param>
    public void PushPopupViewController(GameObject gameObject, bool willActive = false)
    {
        if (willActive)
        {
            gameObject.SetActive(true);
        }

        camera.enabled = true;
        
        // Setting transform.parent keeps the world position, which would change the local offset,
        // so the old localPosition is saved here and restored after reparenting.
        Vector3 position = gameObject.transform.localPosition;
        Vector3 newPosition = new Vector3(position.x, position.y, position.z);
        
        gameObject.transform.parent = panel.transform;
        gameObject.transform.localPosition = newPosition;
    }

    /// <summary>
    /// モーダル画面を破棄
    /// </summary>
    public void PopPopupViewController(GameObject gameObject, Transform parent, bool willInactive = false)
    {
        // Same save-and-restore of localPosition as in the push overload, so the object keeps its
        // local offset under the parent it returns to.
        Vector3 position = gameObject.transform.localPosition;
        Vector3 newPosition = new Vector3(position.x, position.y, position.z);

        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = newPosition;

        if (willInactive)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The chain is viewWillAppear, then viewDidAppear once the popup raises onCompleteWillAppear,
    /// then the callback once it raises onCompleteDidAppear.
    /// </summary>
    public void PushPopupViewController(PopupViewController popup)
    {
        popup.gameObject.SetActive(true);
        popup.gameObject.transform.parent = panel.transform;

        // 表示までの処理を実行
        popup.onCompleteWillAppear += popup.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            popup.onCompleteWillAppear -= popup.viewDidAppear;
            popup.onCompleteDidAppear -= callback;

            if (onCompletePushView != null)
            {
                onCompletePushView();
            }
        };
        popup.onCompleteDidAppear += callback;

        popup.viewWillAppear();
    }

    public void PopPopupViewController(PopupViewController popup)
    {
        // Mirror of the push chain: viewWillDisappear, then viewDidDisappear, then the callback.
        // The callback returns the popup to its defaultParent without restoring its local
        // position.
        popup.onCompleteWillDisappear += popup.viewDidDisappear;

        // 非表示までの処理を実行
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            popup.onCompleteWillDisappear -= popup.viewDidDisappear;
            popup.onCompleteDidDisappear -= callback;
            // 非表示終了時
            popup.gameObject.transform.parent = popup.defaultParent.transform;

            if (onCompletePopView != null)
            {
                onCompletePopView();
            }
        };
        popup.onCompleteDidDisappear += callback;

        popup.viewWillDisappear();
    }

    // 画面を黒くする（フェードアウト）
    public void FadeOut()
    {
        Debug.Log("PopupManager.FadeOut");
        black.gameObject.SetActive(true);
        // Stops any running value tween on this object, such as a FadeIn that is still in
        // progress, so two fades do not fight over the alpha. Stopping a FadeIn also cancels its
        // onCompleteBlackFadeIn, which keeps the overlay active.
        iTween.Stop(gameObject, "value");
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", black.alpha,
            "to", 1.0f,
            "onupdatetarget", this.gameObject,
            "onupdate", "onUpdateBlackAlpha"
            ));
    }

    /// <summary>
    /// iTween calls this method by its name string, so renaming it breaks both fades.
    /// </summary>
    public void onUpdateBlackAlpha(float value)
    {
        black.alpha = value;
    }
    
    // 画面を元に戻す（フェードイン）
    public void FadeIn()
    {
        Debug.Log("PopupManager.FadeIn");
        iTween.Stop(gameObject, "value");
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", black.alpha,
            "to", 0.0f,
            "onupdatetarget", this.gameObject,
            "onupdate", "onUpdateBlackAlpha",
            "oncompletetarget", this.gameObject,
            "oncomplete", "onCompleteBlackFadeIn"
            ));
    }

    /// <summary>
    /// Called by name when FadeIn ends at alpha 0, so the hidden overlay is also deactivated.
    /// </summary>
    public void onCompleteBlackFadeIn()
    {
        black.gameObject.SetActive(false);
    }

    /// <summary>
    /// AssetLoadingViewを表示
    /// </summary>
    public void AssetLoadingViewWillAppear()
    {
        assetLoadingView.gameObject.SetActive(true);

        // 表示までの処理を実行
        assetLoadingView.onCompleteDidLoad += assetLoadingView.viewWillAppear;
        assetLoadingView.onCompleteWillAppear += assetLoadingView.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            assetLoadingView.onCompleteDidLoad -= assetLoadingView.viewWillAppear;
            assetLoadingView.onCompleteWillAppear -= assetLoadingView.viewDidAppear;
            assetLoadingView.onCompleteDidAppear -= callback;
            
            if (onCompletePushView != null)
            {
                onCompletePushView();
            }
        };
        assetLoadingView.onCompleteDidAppear += callback;

        assetLoadingView.viewDidLoad();
    }

    /// <summary>
    /// AssetLoadingViewを非表示
    /// </summary>
    public void AssetLoadingWillDisappear()
    {
        // 非表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            assetLoadingView.onCompleteWillDisappear -= assetLoadingView.viewDidDisappear;
            assetLoadingView.onCompleteDidDisappear -= callback;

            // The view is deactivated only after its disappear steps have finished.
            assetLoadingView.gameObject.SetActive(false);

            if (onCompletePopView != null)
            {
                onCompletePopView();
            }
        };

        assetLoadingView.onCompleteWillDisappear += assetLoadingView.viewDidDisappear;
        assetLoadingView.onCompleteDidDisappear += callback;

        assetLoadingView.viewWillDisappear();
    }

    /// <summary>
    /// WeaponLoadingViewを表示
    /// </summary>
    public void WeaponLoadingViewWillAppear()
    {
        weaponLoadingView.gameObject.SetActive(true);

        // 表示までの処理を実行
        weaponLoadingView.onCompleteDidLoad += weaponLoadingView.viewWillAppear;
        weaponLoadingView.onCompleteWillAppear += weaponLoadingView.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            weaponLoadingView.onCompleteDidLoad -= weaponLoadingView.viewWillAppear;
            weaponLoadingView.onCompleteWillAppear -= weaponLoadingView.viewDidAppear;
            weaponLoadingView.onCompleteDidAppear -= callback;

            if (onCompletePushView != null)
            {
                onCompletePushView();
            }
        };
        weaponLoadingView.onCompleteDidAppear += callback;

        weaponLoadingView.viewDidLoad();
    }

    /// <summary>
    /// WeaponLoadingViewを非表示
    /// </summary>
    public void WeaponLoadingWillDisappear()
    {
        // 非表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            weaponLoadingView.onCompleteWillDisappear -= weaponLoadingView.viewDidDisappear;
            weaponLoadingView.onCompleteDidDisappear -= callback;

            weaponLoadingView.gameObject.SetActive(false);

            if (onCompletePopView != null)
            {
                onCompletePopView();
            }
        };

        weaponLoadingView.onCompleteWillDisappear += weaponLoadingView.viewDidDisappear;
        weaponLoadingView.onCompleteDidDisappear += callback;

        weaponLoadingView.viewWillDisappear();
    }

    /// <summary>
    /// LoadingViewを表示
    /// </summary>
    public void LoadingViewWillAppear()
    {
        Debug.Log("PopupManager.LoadingViewWillAppear");
        loadingView.gameObject.SetActive(true);

        // 表示までの処理を実行
        loadingView.onCompleteDidLoad += loadingView.viewWillAppear;
        loadingView.onCompleteWillAppear += loadingView.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            loadingView.onCompleteDidLoad -= loadingView.viewWillAppear;
            loadingView.onCompleteWillAppear -= loadingView.viewDidAppear;
            loadingView.onCompleteDidAppear -= callback;

            if (onCompletePushView != null)
            {
                onCompletePushView();
            }
        };
        loadingView.onCompleteDidAppear += callback;

        loadingView.viewDidLoad();
    }

    /// <summary>
    /// LoadingViewを非表示
    /// </summary>
    public void LoadingViewWillDisappear()
    {
        Debug.Log("PopupManager.LoadingViewWillDisappear");
        // 非表示終了時
        ViewController.onCompleteDelegate callback = null;
        // Unlike the asset and weapon loading views, hiding here adds an unload step:
        // viewDidDisappear, then viewDidUnload, and only after DidUnload is the view deactivated
        // and the pop event raised.
        callback = () => {
            loadingView.onCompleteWillDisappear -= loadingView.viewDidDisappear;
            loadingView.onCompleteDidDisappear -= loadingView.viewDidUnload;
            loadingView.onCompleteDidUnload -= callback;
            
            loadingView.gameObject.SetActive(false);

            if (onCompletePopView != null)
            {
                onCompletePopView();
            }
        };

        loadingView.onCompleteWillDisappear += loadingView.viewDidDisappear;
        loadingView.onCompleteDidDisappear += loadingView.viewDidUnload;
        loadingView.onCompleteDidUnload += callback;

        loadingView.viewWillDisappear();
    }

    /// <summary>
    /// WebViewを表示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="url"></param>
    /// <param name="onClose"></param>
    public void WebViewWillAppear(WebViewType type, string url, System.Action onClose)
    {
        isOpened = true;
        webView.gameObject.SetActive(true);

        // Types not listed here leave the label with whatever sprite it had before.
        switch (type)
        {
            case WebViewType.NEWS:
                webView.label.spriteName = "label_news";
                break;
            case WebViewType.HELP:
                webView.label.spriteName = "label_help";
                break;
            case WebViewType.SPECIAL:
                webView.label.spriteName = "label_special";
                break;
        }

        webView.SetURL(url);

        ViewController.onCompleteDelegate onCloseWebView = null;
        // Closing the web view only removes this handler and runs the caller's onClose; the view
        // is hidden only when WebViewWillDisappear is called.
        onCloseWebView = () =>
        {
            webView.onClose -= onCloseWebView;
            onClose();
        };
        webView.onClose += onCloseWebView;

        // 表示までの処理を実行
        webView.onCompleteDidLoad += webView.viewWillAppear;
        webView.onCompleteWillAppear += webView.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate callback = null;
        callback = () =>
        {
            webView.onCompleteDidLoad -= webView.viewWillAppear;
            webView.onCompleteWillAppear -= webView.viewDidAppear;
            webView.onCompleteDidAppear -= callback;

            if (onCompletePushView != null)
            {
                onCompletePushView();
            }
        };
        webView.onCompleteDidAppear += callback;

        webView.viewDidLoad();
    }

    /// <summary>
    /// WebViewを非表示
    /// </summary>
    public void WebViewWillDisappear()
    {     
        // 非表示終了時
        ViewController.onCompleteDelegate callback = null;
        // Hiding runs through disappear and unload before the view is deactivated and isOpened is
        // cleared.
        callback = () =>
        {
            webView.onCompleteWillDisappear -= webView.viewDidDisappear;
            webView.onCompleteDidDisappear -= webView.viewDidUnload;
            webView.onCompleteDidUnload -= callback;

            webView.gameObject.SetActive(false);
            isOpened = false;

            if (onCompletePopView != null)
            {
                onCompletePopView();
            }
        };

        webView.onCompleteWillDisappear += webView.viewDidDisappear;
        webView.onCompleteDidDisappear += webView.viewDidUnload;
        webView.onCompleteDidUnload += callback;

        webView.viewWillDisappear();        
    }

    /// <summary>
    /// LoginBonusViewを表示
    /// </summary>
    /// <param name="onClose"></param>
    public void LoginBonusWillAppear(System.Action onClose)
    {
        isOpened = true;
        loginBonusView.gameObject.SetActive(true);

        ViewController.onCompleteDelegate onCloseLoginBonusView = null;
        // A close from the view starts LoginBonusWillDisappear, which passes the caller's onClose
        // on to run after hiding has finished.
        onCloseLoginBonusView = () =>
        {
            loginBonusView.onClose -= onCloseLoginBonusView;
            LoginBonusWillDisappear(onClose);
        };
        loginBonusView.onClose += onCloseLoginBonusView;

        // 表示までの処理を実行
        loginBonusView.onCompleteDidLoad += loginBonusView.viewWillAppear;
        loginBonusView.onCompleteWillAppear += loginBonusView.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate onComplete = null;
        // Unlike the other show methods, the login bonus flow raises neither onCompletePushView
        // nor onCompletePopView; the caller is told only through onClose.
        onComplete = () =>
        {
            loginBonusView.onCompleteDidLoad -= loginBonusView.viewWillAppear;
            loginBonusView.onCompleteWillAppear -= loginBonusView.viewDidAppear;
            loginBonusView.onCompleteDidAppear -= onComplete;
        };
        loginBonusView.onCompleteDidAppear += onComplete;

        loginBonusView.viewDidLoad();
    }
    
    /// <summary>
    /// LoginBonusViewを非表示
    /// </summary>
    public void LoginBonusWillDisappear(System.Action callback = null)
    {
        // 非表示終了時
        ViewController.onCompleteDelegate onComplete = null;
        onComplete = () =>
        {
            loginBonusView.onCompleteWillDisappear -= loginBonusView.viewDidDisappear;
            loginBonusView.onCompleteDidDisappear -= loginBonusView.viewDidUnload;
            loginBonusView.onCompleteDidUnload -= onComplete;

            loginBonusView.gameObject.SetActive(false);
            isOpened = false;

            // The callback is optional here, so hiding can also be triggered directly with no
            // callback.
            if (callback != null)
            {
                callback();
            }
        };
        
        loginBonusView.onCompleteWillDisappear += loginBonusView.viewDidDisappear;
        loginBonusView.onCompleteDidDisappear += loginBonusView.viewDidUnload;
        loginBonusView.onCompleteDidUnload += onComplete;

        loginBonusView.viewWillDisappear();        
    }

    /// <summary>
    /// UnitArtTutorialを表示
    /// </summary>
    /// <param name="onClose"></param>
    public void UnitArtTutorialWillAppear(System.Action onClose)
    {
        // DestroyUnitArtTutorial clears this field, so once the tutorial has been shown and
        // closed, every later call skips straight to onClose.
        if (unitArtTutorial == null)
        {
            if (onClose != null)
            {
                onClose();
            }
            return;
        }

        unitArtTutorial.gameObject.SetActive(true);

        ViewController.onCompleteDelegate onCloseUnitArtTutorial = null;
        // Closing the tutorial hides it, and hiding also destroys it, so it can be shown at most
        // once for each PopupManager.
        onCloseUnitArtTutorial = () =>
        {
            unitArtTutorial.onClose -= onCloseUnitArtTutorial;
            UnitArtTutorialWillDisappear(onClose);
        };
        unitArtTutorial.onClose += onCloseUnitArtTutorial;

        // 表示までの処理を実行
        unitArtTutorial.onCompleteDidLoad += unitArtTutorial.viewWillAppear;
        unitArtTutorial.onCompleteWillAppear += unitArtTutorial.viewDidAppear;

        // 表示終了時
        ViewController.onCompleteDelegate onComplete = null;
        onComplete = () =>
        {
            unitArtTutorial.onCompleteDidLoad -= unitArtTutorial.viewWillAppear;
            unitArtTutorial.onCompleteWillAppear -= unitArtTutorial.viewDidAppear;
            unitArtTutorial.onCompleteDidAppear -= onComplete;
        };
        unitArtTutorial.onCompleteDidAppear += onComplete;

        unitArtTutorial.viewDidLoad();
    }
    
    /// <summary>
    /// UnitArtTutorialを非表示
    /// </summary>
    public void UnitArtTutorialWillDisappear(System.Action callback = null)
    {
        // 非表示終了時
        ViewController.onCompleteDelegate onComplete = null;
        // After the unload step, the view is deactivated and destroyed before the optional
        // callback runs.
        onComplete = () =>
        {
            unitArtTutorial.onCompleteWillDisappear -= unitArtTutorial.viewDidDisappear;
            unitArtTutorial.onCompleteDidDisappear -= unitArtTutorial.viewDidUnload;
            unitArtTutorial.onCompleteDidUnload -= onComplete;

            unitArtTutorial.gameObject.SetActive(false);

            DestroyUnitArtTutorial();

            if (callback != null)
            {
                callback();
            }
        };
        
        unitArtTutorial.onCompleteWillDisappear += unitArtTutorial.viewDidDisappear;
        unitArtTutorial.onCompleteDidDisappear += unitArtTutorial.viewDidUnload;
        unitArtTutorial.onCompleteDidUnload += onComplete;

        unitArtTutorial.viewWillDisappear();        
    }

    /// <summary>
    /// This runs the view's own Destroy, then destroys its GameObject, then clears the field that
    /// the null check in UnitArtTutorialWillAppear relies on.
    /// </summary>
    public void DestroyUnitArtTutorial()
    {
        unitArtTutorial.Destroy();
        GameObject.Destroy(unitArtTutorial.gameObject);
        this.unitArtTutorial = null;
    }
}
