/*
 * Shows and hides a level panel for a weapon pocket. Show turns on all six widgets, then fills in
 * the current level, the master data's maximum level and the experience left until the next level.
 * Hide turns off the same six widgets, and OnDestroy destroys each one along with its GameObject.
 */
using UnityEngine;

public class DeckKyoukaLeaderCardInfoViewController : MonoBehaviour {
    public UILabel label_level;
    public UILabel label_level_max;
    public UILabel label_next;
	public UISprite spite_currentExp;
	public UISprite spite_Exp2;
	public UISprite spite_LV;

    public void Show(WeaponPocketData p)
    {
        label_level.gameObject.SetActive(true);
        label_level_max.gameObject.SetActive(true);
        label_next.gameObject.SetActive(true);
        spite_currentExp.gameObject.SetActive(true);
        spite_Exp2.gameObject.SetActive(true);
        spite_LV.gameObject.SetActive(true);

        label_level.text = string.Empty + p.level;
        // Looks up the master weapon data by the pocket's weaponId to get its maximum level.
        WeaponData weapon = DeckMasterDataManagerProxy.GetMasterWeaponData(p.weaponId);
        label_level_max.text = "( 最大" + weapon.maxLevel + " )";
	
        // The remaining experience is floored at 0. For example, displayNeedExp 1500 with exp 1620
        // gives -120, which shows as 0. The "#,0" format adds group separators, so 12345 becomes
        // "12,345".
        int nextexp = p.displayNeedExp - p.exp;
        if (nextexp < 0) nextexp = 0;
        label_next.text = string.Empty + nextexp.ToString("#,0");
    }

    
    public void Hide()
    {
        label_level.gameObject.SetActive(false);
        label_level_max.gameObject.SetActive(false);
        label_next.gameObject.SetActive(false);
        spite_currentExp.gameObject.SetActive(false);
        spite_Exp2.gameObject.SetActive(false);
        spite_LV.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each assigned widget has its component and then its GameObject destroyed, and its field is
    /// nulled; the null checks skip missing references.
    /// </summary>
    private void OnDestroy()
    {
        if (this.label_level != null) {
            GameObject.Destroy(this.label_level);
            GameObject.Destroy(this.label_level.gameObject);
            this.label_level = null;
        }
        if (this.label_level_max != null) {
            GameObject.Destroy(this.label_level_max);
            GameObject.Destroy(this.label_level_max.gameObject);
            this.label_level_max = null;
        }
        if (this.label_next != null) {
            GameObject.Destroy(this.label_next);
            GameObject.Destroy(this.label_next.gameObject);
            this.label_next = null;
        }
		if (this.spite_currentExp != null) {
			GameObject.Destroy(this.spite_currentExp);
			GameObject.Destroy(this.spite_currentExp.gameObject);
			this.spite_currentExp = null;
		}
		if (this.spite_Exp2 != null) {
			GameObject.Destroy(this.spite_Exp2);
			GameObject.Destroy(this.spite_Exp2.gameObject);
			this.spite_Exp2 = null;
		}
		if (this.spite_LV != null) {
			GameObject.Destroy(this.spite_LV);
			GameObject.Destroy(this.spite_LV.gameObject);
			this.spite_LV = null;
		}
        
    }
}
