/*
 * An alert that shows a randomly chosen tip with its category, title and message.
 */
using UnityEngine;

public class TipsAlertViewController : AlertViewController
{
    /* GUI */

    public UILabel categoryOutput;

    /* String */

    public string categoryString = string.Empty;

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
        TipsData data;

        // Sets root and raises onCompleteDidLoad, so handlers of that event run before the tip
        // text is written.
        base.viewDidLoad();

        // A new tip is drawn on each load.
        data = root.data.tips.GetRandamTips();

        /* String */

        categoryString = data.category;

        // The title is wrapped in 【】 brackets.
        titleString = "【" + data.title + "】";
        messageString = data.message;

        /* GUI */

        categoryOutput.text = categoryString;

        titleOutput.text = titleString;
        messageOutput.text = messageString;
    }
}
