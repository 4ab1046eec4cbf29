/*
 * Shows the reward for clearing a quest. It looks up the bonus record by the id in
 * root.data.questAwardsData, builds one text line per nonzero reward and picks a single icon. The
 * base viewDidLoad runs first to set root and raise onCompleteDidLoad, so handlers of that event
 * run before the labels are rewritten here with the bonus text.
 */
using UnityEngine;

public class ClearBonusAlertViewController : AlertViewController
{
    /* GUI */

    public UISprite bonusIcon;
        
    public UILabel bonusOutput;

    /* Resource */

    public UIAtlas naviAtlas;

    /* Sting */

    public string bonusString = string.Empty;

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

    /* view instance delegate */

    public override void viewDidLoad()
    {
        BonusData data;

        /* 親クラスのaction */

        base.viewDidLoad();

        /* ボーナスデータ */

        data = root.masterData.bonus.GetBonusDataById(root.data.questAwardsData.bonus);

        /* タイトル/メッセージ */

        titleString = data.title;
        messageString = data.message + "\nプレゼントボックスをご確認ください。";

        /* ボーナス */

        bonusString = string.Empty;

        // c counts the rewards added so far; once it is nonzero, each later reward starts on a new
        // line and the icon switches to the generic box.
        var c = 0;

        if (data.credit > 0)
        {
            bonusIcon.atlas = naviAtlas;
            bonusIcon.spriteName = "icon_credit";
            bonusString += "小判 x" + data.credit;
            c++;
        }

        if (data.gachaPoint > 0)
        {
            bonusIcon.atlas = naviAtlas;
            // Example: credit 100 and gachaPoint 5 first set icon_credit, then icon_box, and give
            // two lines of text, leaving c at 2.
            bonusIcon.spriteName = c > 0 ? "icon_box" : "icon_gacha_point";

            if (c > 0)
            {
                bonusString += "\n";
            }

            bonusString += "ガチャポイント x" + data.gachaPoint;
            c++;
        }

        if (data.gachaTicket > 0)
        {
            bonusIcon.atlas = naviAtlas;
            bonusIcon.spriteName = c > 0 ? "icon_box" : "icon_gacha_ticket";

            if (c > 0)
            {
                bonusString += "\n";
            }

            bonusString += "ガチャチケット x" + data.gachaTicket;
            c++;
        }

        if (data.onigiri > 0)
        {
            bonusIcon.atlas = naviAtlas;
            bonusIcon.spriteName = c  > 0 ? "icon_box" : "icon_onigiri";

            if (c > 0)
            {
                bonusString += "\n";
            }

            bonusString += "おにぎり x" + data.onigiri;
            c++;
        }

	    if (data.continueTicket > 0) {
		    bonusIcon.atlas = naviAtlas;
		    bonusIcon.spriteName = c > 0 ? "icon_box" : "icon_continue_ticket";
		    if (c > 0) {
			    bonusString += "\n";
		    }
		    bonusString += "復活の水 x" + data.continueTicket;
		    c++;
	    }
	
	    // Weapons are handled last: next to other rewards, each weapon name goes on its own line
	    // under the box icon; as the only reward, the first weapon's own icon is shown and no text
	    // is added, so bonusString stays empty.
	    if (data.weapons.Count > 0)
	    {
		    if (c > 0)
		    {
	            bonusIcon.atlas = naviAtlas;
                bonusIcon.spriteName = "icon_box";

                bonusString += "\n";
                
                for (var i = 0; i < data.weapons.Count; i++)
                {
                    if (i != 0)
                    {
                        bonusString += "\n";
                    }

			        // Each weapon id is resolved to its name through the weapon master data.
			        bonusString += root.masterData.weapon.GetWeaponDataById(data.weapons[i]).name;
                }
		    }
		    else
		    {
				IconManager.SetIconAt(bonusIcon, data.weapons[0], false);
		    }
	    }

        /* GUI */

        bonusOutput.text = bonusString;

        titleOutput.text = titleString;
        messageOutput.text = messageString;
    }
}
