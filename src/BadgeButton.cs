/*
 * Shows a count badge on a button: positive values show the badge with the number, capped as "99+"
 * from 100 up, and zero or less hides both badge and label.
 */
using UnityEngine;

public class BadgeButton : MonoBehaviour {
    public GameObject badge;
    public UILabel badgeLabel;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Example: 7 shows "7", 150 shows "99+", and 0 hides the badge with its label reset to "0".
    /// </summary>
    public void UpdateBadgeValue(int value) {
        Debug.Log("BadgeButton.UpdateBadgeValue : " + value);

        if (value > 0) {
            badge.SetActive(true);
            badgeLabel.gameObject.SetActive(true);
            if (value >= 100) {
                badgeLabel.text = "99+";
            } else {
                badgeLabel.text = System.Convert.ToString(value);
            }
        } else {
            badge.SetActive(false);
            badgeLabel.text = "0";
            badgeLabel.gameObject.SetActive(false);
        }
    }
}
