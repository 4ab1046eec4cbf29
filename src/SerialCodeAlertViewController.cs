/*
 * A code-entry dialog with two text inputs and submit and later buttons; its lock and unlock
 * overrides act on these controls, not on confirm and cancel.
 */
using UnityEngine;

public class SerialCodeAlertViewController : AlertViewController
{
    /** GUI */

    public UIInput inviteInput;

    public UIInput campaignInput;

    public UIImageButton submitButton;

    public UIImageButton laterButton;

    // Use this for initialization
    void Start()
    {
        Debug.Log("SerialCodeAlertViewController.Start");

        var scale = transform.localScale;
        scale.x = 0;
        scale.y = 0;
        transform.localScale = scale;
    }

    // Update is called once per frame
    void Update()
    {
        // While unlocked, submit is enabled each frame only if either input has text; once locked,
        // submit stays disabled.
        if (laterButton.isEnabled)
        {
            submitButton.isEnabled = inviteInput.text.Length > 0 || campaignInput.text.Length > 0;
        }
    }

    public override void unlockButtons()
    {
        // submitButton is not set here; Update restores it on the next frame from the input text.
        laterButton.isEnabled = true;
        inviteInput.enabled = true;
        campaignInput.enabled = true;
    }

    public override void lockButtons()
    {
        submitButton.isEnabled = false;
        laterButton.isEnabled = false;
        inviteInput.enabled = false;
        campaignInput.enabled = false;
    }

    public override void viewDidLoad()
    {
        // The base method is not called, so the labels are not filled, the scale is not reset and
        // onCompleteDidLoad is not raised.
        root = GameObject.Find("RootManager").GetComponent<RootManager>();
        gameObject.SetActive(true);
    }
}
