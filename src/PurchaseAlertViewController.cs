/*
 * A purchase alert that adds a legal button, shown only while the dialog is fully open, which
 * opens a legal terms document over the dialog.
 */
using DialogCompleteCallBackLib;
using UnityEngine;

public class PurchaseAlertViewController : AlertViewController
{
    public UIImageButton legalButton;

    /// <summary>
    /// Reads true only when all three buttons are enabled; setting it enables or disables all three
    /// together.
    /// </summary>
    public virtual bool isEnabled
    {
        get
        {
            return confirmButton.isEnabled && cancelButton.isEnabled && legalButton.isEnabled;
        }

        set
        {
            confirmButton.isEnabled = cancelButton.isEnabled = legalButton.isEnabled = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        var scale = transform.localScale;
        scale.x = 0;
        scale.y = 0;
        transform.localScale = scale;	
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void viewDidLoad()
    {
        base.viewDidLoad();

        // Hidden on load and shown in viewDidAppear, so it is not visible during the scale-up;
        // viewWillDisappear hides it as the shrink tween starts.
        legalButton.gameObject.SetActive(false);

        titleOutput.text = titleString;
        messageOutput.text = messageString;
    }

    public override void viewDidAppear()
    {
        legalButton.gameObject.SetActive(true);

        base.viewDidAppear();
    }

    public override void viewWillDisappear()
    {
        base.viewWillDisappear();

        legalButton.gameObject.SetActive(false);
    }

    public void onClickLegalButton()
    {
        // All three buttons stay disabled until the document is dismissed and onDialogComplete
        // enables them again.
        isEnabled = false;

        MobageJPService.openDocument(DialogType.kLegalTerms, new onDismiss(onDialogComplete));
    }

    public void onDialogComplete()
    {
        isEnabled = true;
    }
}
