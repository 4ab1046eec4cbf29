/*
 * Marks a footer button as current by pointing its image button's normal sprite at the hover
 * sprite, or at the disabled sprite when not current; the getter reads that same comparison, and
 * ui is only set in Start.
 */
using UnityEngine;

public class FooterButton : MonoBehaviour {
    UIImageButton ui;
    public bool isCurrent {
        get {
            return ui.normalSprite == ui.hoverSprite;
        }
        set {
            ui.enabled = false;
            if (value) {
                ui.normalSprite = ui.hoverSprite;
            } else {
                ui.normalSprite = ui.disabledSprite;
            }
            ui.enabled = true;
        }
    }
    string normalSprite;
    string disabledSprite;

    void Start() {
        ui = gameObject.GetComponent<UIImageButton>();
    }

    void Update() {

    }
}
