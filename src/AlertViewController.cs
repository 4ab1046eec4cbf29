/*
 * A modal dialog with a title, a message, a confirm button and an optional cancel button, which
 * scales open and shut with iTween. A caller sets titleString and messageString, calls Initialize
 * with its callbacks, then drives the ViewController lifecycle. The appear and disappear overrides
 * run a 0.1-second scale tween and call the base method, which raises the matching completion
 * event, only when the tween ends. A click locks the buttons before it runs the stored callback.
 */
using UnityEngine;
using System;

public class AlertViewController : ViewController
{
    /** Label */
    public UILabel titleOutput;

    public UILabel messageOutput;

    /** Button */
    public UIImageButton confirmButton;

    public UIImageButton cancelButton;

    /** String */
    public string titleString = string.Empty;

    public string messageString = string.Empty;

    /** Deleget */

    System.Action onConfirm;

    System.Action onCancel;

    // Use this for initialization
    void Start()
    {
        // Collapses the dialog to zero width and height so it stays invisible until viewWillAppear
        // scales it up.
        var scale = transform.localScale;
        scale.x = 0;
        scale.y = 0;
        transform.localScale = scale;	
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// onCancel also picks the layout: with it, both buttons show and confirm sits to the right;
    /// without it, cancel is hidden and confirm is centred.
    /// </summary>
    public void Initialize(System.Action onConfirm, System.Action onCancel = null)
    {
        Debug.Log("AlertViewController.Initialize : ");

        this.onConfirm = onConfirm;
        this.onCancel = onCancel;

        // If either button reference is unassigned the layout step is skipped, but the callbacks
        // are still stored.
        if (confirmButton != null && cancelButton != null)
        {
            if (this.onCancel != null)
            {
                cancelButton.gameObject.SetActive(true);
                confirmButton.normalSprite = confirmButton.hoverSprite = confirmButton.pressedSprite = confirmButton.disabledSprite = "btn_yes_normal";
                confirmButton.transform.localPosition = new Vector3(115, -145, 0);
            }
            else
            {
                cancelButton.gameObject.SetActive(false);
                confirmButton.normalSprite = confirmButton.hoverSprite = confirmButton.pressedSprite = confirmButton.disabledSprite = "btn_ok_normal";
                confirmButton.transform.localPosition = new Vector3(0, -145, 0);
            }
        }

        // Drops every lifecycle event handler on the base class, so handlers must be subscribed
        // after Initialize, not before.
        ClearAllDelegate();
    }

    public override void viewDidLoad()
    {
        Debug.Log("AlertViewController.viewDidLoad");

        gameObject.SetActive(true);

        // root must be set here because the click handlers play sounds through root.sound.
        root = GameObject.Find("RootManager").GetComponent<RootManager>();

        // A zero-time tween snaps the scale to zero, so the dialog starts hidden even if Start has
        // not run yet.
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0f, "x", 0, "y", 0));

        titleOutput.text = titleString;
        messageOutput.text = messageString;

        base.viewDidLoad();
    }

    public virtual void unlockButtons()
    {
        Debug.Log("AlertViewController.unlockButtons");

        if (confirmButton != null)
        {
            confirmButton.isEnabled = true;
        }

        if (cancelButton != null)
        {
            cancelButton.isEnabled = true;
        }
    }

    public virtual void lockButtons()
    {
        Debug.Log("AlertViewController.lockButtons");

        if (confirmButton != null)
        {
            confirmButton.isEnabled = false;
        }

        if (cancelButton != null)
        {
            cancelButton.isEnabled = false;
        }
    }

    public override void viewWillAppear()
    {
        Debug.Log("AlertViewController.viewWillAppear");

        // The base call that raises onCompleteWillAppear is deferred to onCompleteViewWillAppear,
        // which iTween calls by name on this object when the scale-up finishes.
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.1f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteViewWillAppear"));
    }

    public void onCompleteViewWillAppear()
    {
        Debug.Log("AlertViewController.onCompleteViewWillAppear");

        base.viewWillAppear();
    }

    public override void viewDidAppear()
    {
        Debug.Log("AlertViewController.viewDidAppear");

        base.viewDidAppear();
    }

    public override void viewWillDisappear()
    {
        Debug.Log("AlertViewController.viewWillDisappear");

        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.1f, "x", 0f, "y", 0f, "easeType", iTween.EaseType.easeInSine, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteViewWillDisappear"));
    }

    public void onCompleteViewWillDisappear()
    {
        Debug.Log("AlertViewController.onCompleteViewWillDisappear");

        // Cleared so a reused dialog shows no old text unless new strings are set before the next
        // viewDidLoad.
        titleString = string.Empty;
        messageString = string.Empty;

        base.viewWillDisappear();
    }

    public override void viewDidDisappear()
    {
        Debug.Log("AlertViewController.onCompleteViewWillDisappear");

        base.viewDidDisappear();
    }

    public override void viewDidUnload()
    {
        Debug.Log("AlertViewController.viewDidUnload");

        gameObject.SetActive(false);

        base.viewDidUnload();
    }

    /* OnClick */

    public void onClickConfirmButton()
    {
        // Locking first disables the buttons, so repeated taps cannot run the callback twice until
        // unlockButtons is called.
        lockButtons();

        root.sound.PlaySE("se_button_tap_1");

        if (onConfirm != null)
        {
            onConfirm();
        }
    }

    public void onClickCancelButton()
    {
        lockButtons();

        root.sound.PlaySE("se_button_tap_2");

        if (onCancel != null)
        {
            onCancel();
        }
    }
}
