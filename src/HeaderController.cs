/*
 * Header bar that shows the player's ID, character, level, experience, tickets, onigiri, action
 * points and credit, and counts down action-point recovery every frame. Initialize subscribes
 * onUpdateUserStatusData to user status updates to refresh all fields at once, while Update
 * recomputes the locally healed action points from the server value and its timestamp. The root
 * manager is found in Start, so Initialize and Update rely on Start having run.
 */
using UnityEngine;

public class HeaderController : ViewController {
    private const int EXP_BAR_WIDTH = 142;
    /// <summary>
    /// Seconds needed to recover one action point.
    /// </summary>
    private readonly int healInterval = 300;
    private const int AP_BAR_WIDTH = 228;

    public UISprite charactor;
    public UILabel levelOutput;
    public UISprite expBar;
    public UILabel continueOutput;
    public UILabel onigiriOutput;
    public UILabel minutesOutput;
    public UILabel secondsOutput;
    public UILabel currentApOutput;
    public UILabel maxApOutput;
    public UISprite apBar;
    public UILabel creditOutput;
    public UILabel newsOutput;
    public UILabel mobageIdOutput;

    // Use this for initialization
    void Start() {
        root = GameObject.Find("RootManager").GetComponent<RootManager>();

        int manualWidth = root.navigation.UIRootScale.manualWidth;
        int manualHeight = root.navigation.UIRoot.manualHeight;
        float currentScale = (float)manualHeight / (float)manualWidth;

        Vector3 itemPos = gameObject.transform.localPosition;
        itemPos.y = manualHeight/2;
        gameObject.transform.localPosition = itemPos;
    }

    // Update is called once per frame
    void Update() {
        updateStaminaHealTime();
    }

    public void Initialize() {
        root.data.userStatus.onUpdate += onUpdateUserStatusData;
    }

    private void onUpdateUserStatusData() {
        mobageIdOutput.text = "ID:" + root.data.mobageId;

        // Only character IDs 1 and 2 change the sprite; any other ID keeps the current one.
        switch(root.data.profile.charId) {
        case 1:
            charactor.spriteName = "img_arashi";
            break;
        case 2:
            charactor.spriteName = "img_fubuki";
            break;
        }

        levelOutput.text = System.Convert.ToString(root.data.userStatus.level);
        // The last entry of the level master list marks the top level; at or above it the bar is
        // empty.
        UserLevelData lastUserLevelData = root.masterData.userLevel.list[root.masterData.userLevel.list.Count-1];
        if (root.data.userStatus.level >= lastUserLevelData.id) {
            expBar.width = 0;
        } else {
            // Fraction of the next level's needed exp, scaled to the bar width: 30 of 200 gives
            // 0.15 × 142 = 21.3, so 21.
            expBar.width = System.Convert.ToInt32((float)root.data.userStatus.exp/
                                                  (float)root.masterData.userLevel.GetUserLevelDataById(root.data.userStatus.level+1).needExp * 
                                                  (float)EXP_BAR_WIDTH);
        }

        continueOutput.text = System.Convert.ToString(root.data.userStatus.continueTicket);
        onigiriOutput.text = System.Convert.ToString(root.data.userStatus.onigiri);
        currentApOutput.text = System.Convert.ToString(root.data.userStatus.actpointLocal);
        maxApOutput.text = System.Convert.ToString(root.data.userStatus.maxActpoint);
        apBar.width = System.Convert.ToInt32((float)root.data.userStatus.actpointLocal / 
                                             (float)root.data.userStatus.maxActpoint * 
                                             (float)AP_BAR_WIDTH);
        // Groups thousands, e.g. 1234567 becomes 1,234,567 with the culture's separator.
        creditOutput.text = root.data.userStatus.credit.ToString("#,0");
    }

    private void updateStaminaHealTime() {
        if (root.data.userStatus.actpointLocal < root.data.userStatus.maxActpoint) {
            int timeStamp = root.data.userStatus.actpointLinetime;
            double now = DateUtil.GetTimeStampSeconds();
            // Whole heal intervals elapsed since the timestamp; e.g. 700 seconds gives 2.
            int getActpoint = (int)System.Math.Floor((now - timeStamp)/healInterval);
            if (getActpoint > 0) {
                // Builds on the server's actpoint rather than the local value, so repeated frames
                // don't add the same heal twice.
                root.data.userStatus.actpointLocal = root.data.userStatus.actpoint + getActpoint;
            }
            if (root.data.userStatus.actpointLocal < root.data.userStatus.maxActpoint) {
                apBar.width = System.Convert.ToInt32((float)root.data.userStatus.actpointLocal / (float)root.data.userStatus.maxActpoint * (float)AP_BAR_WIDTH);
                currentApOutput.text = System.Convert.ToString(root.data.userStatus.actpointLocal);
                maxApOutput.text = System.Convert.ToString(root.data.userStatus.maxActpoint);
                // Seconds until the next point: with 700 elapsed, 700 % 300 = 100, so 200 remain,
                // shown as 03:20 by formatting a DateTime offset from its zero value.
                double restSeconds = healInterval - ((now - timeStamp) % healInterval);
                System.DateTime time, zero;
                zero = new System.DateTime();
                time = zero.AddSeconds(restSeconds);
                minutesOutput.text = time.ToString("mm");
                secondsOutput.text = time.ToString("ss");
            } else {
                // Clamps to the maximum once healing reaches it.
                root.data.userStatus.actpointLocal = root.data.userStatus.maxActpoint;
                apBar.width = AP_BAR_WIDTH;
                currentApOutput.text = System.Convert.ToString(root.data.userStatus.actpointLocal);
                maxApOutput.text = System.Convert.ToString(root.data.userStatus.maxActpoint);
                minutesOutput.text = "00";
                secondsOutput.text = "00";
            }
        } else {
            // Already full, so there is no countdown to show.
            minutesOutput.text = "00";
            secondsOutput.text = "00";
        }
    }

    public void onClickCharactor() {
        root.sound.PlayPlayerVoiceById(2);
    }
}
