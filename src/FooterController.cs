/*
 * Footer bar that positions itself at startup, keeps the gacha and present buttons' badges in step
 * with user status, and sends each tab tap to the navigation controller. Start finds the root
 * manager, so Initialize, which subscribes to status updates, depends on Start having run. Every
 * handler pushes its scene; the tap sound plays only when the navigation isn't already on that
 * scene.
 */
using UnityEngine;

public class FooterController : ViewController {
    public FooterButton questSceneButton;
    public FooterButton weaponSceneButton;
    public FooterButton gachaSceneButton;
    public FooterButton presentSceneButton;
    public FooterButton otherSceneButton;

    void Start() {
        root = GameObject.Find("RootManager").GetComponent<RootManager>();
        int manualHeight = root.navigation.UIRoot.manualHeight;

        Vector3 itemPos = gameObject.transform.localPosition;
        // Integer half of the UI root's manual height, e.g. 640 gives y = 320.
        itemPos.y = manualHeight/2;
        gameObject.transform.localPosition = itemPos;
    }

    void Update() {

    }

    public void Initialize() {
        // Each call adds another subscription, so calling it twice doubles the badge updates.
        root.data.userStatus.onUpdate += onUpdateUserStatusData;
    }

    private void onUpdateUserStatusData() {
        // The gacha badge counts whole 200-point steps: 450 points show 2.
        gachaSceneButton
            .GetComponent<BadgeButton>()
            .UpdateBadgeValue(System.Convert.ToInt32(root.data.userStatus.gachaPoint/200));
        presentSceneButton
            .GetComponent<BadgeButton>()
            .UpdateBadgeValue(root.data.userStatus.presentNum);
    }

    public void onClickQuestButton() {
        if (root.navigation.currentSceneName != "QuestScene") {
            root.sound.PlaySE("se_button_tap_1");
        }
        root.navigation.PushViewController("QuestScene");
    }

    public void onClickWeaponButton() {
        if (root.navigation.currentSceneName != "DeckScene") {
            root.sound.PlaySE("se_button_tap_1");
        }
        root.navigation.PushViewController("DeckScene");
    }

    public void onClickGachaButton() {
        if (root.navigation.currentSceneName != "GachaScene") {
            root.sound.PlaySE("se_button_tap_1");
        }
        root.navigation.PushViewController("GachaScene");
    }

    public void onClickPresentButton() {
        if (root.navigation.currentSceneName != "PresentScene") {
            root.sound.PlaySE("se_button_tap_1");
        }
        root.navigation.PushViewController("PresentScene");
    }

    public void onClickOthersButton() {
        if (root.navigation.currentSceneName != "OthersScene") {
            root.sound.PlaySE("se_button_tap_1");
        }
        root.navigation.PushViewController("OthersScene");
    }
}
