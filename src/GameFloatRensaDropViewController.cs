/*
 * Shows a floating panel for one chain skill: its name, up to four drop sprites joined by plus
 * signs, an optional combo count and a head sprite numbered by slot. Show rebuilds the panel from
 * a SkillData on every call. It first hides every part, then turns on the drops and plus signs
 * that match the length of needAtkList, and slides plus_x, the combo label and the name label left
 * to close the gap. Hide returns the panel to the label_nasi state. HideAll also hides label_nasi
 * and head and clears isShowing, which GameFloatRensaDropViewUpdateController reads to decide
 * whether to keep cycling.
 */
using UnityEngine;

//////////////////////////////////////////////////
//GameFloatRensaDropViewController
//	* control rensa skill floating view
//////////////////////////////////////////////////
public class GameFloatRensaDropViewController : MonoBehaviour {
#region view
	public	UISprite	drop1;
	public	UISprite	drop2;
	public	UISprite	drop3;
	public	UISprite	drop4;
	public	UISprite	plus_1;
	public	UISprite	plus_2;
	public	UISprite	plus_3;
	public	UISprite	plus_x;
	public	UILabel		label_m;
	public	UISprite	head;
	public	UILabel		label_xrensa;
	public	UILabel		label_nasi;
#endregion

	/// <summary>
	/// Base x positions for plus_x, label_xrensa and label_m when four drops are shown; Show
	/// offsets from these, not from the current position, so repeated calls never drift.
	/// </summary>
	public	int			pos_plus_x;
	public	int			pos_label_xrensa;
	public	int			pos_label_m;
	/// <summary>
	/// Multiplier on the 21-unit shift per missing drop; 1.0 keeps the raw offset.
	/// </summary>
	public	float		pos_scale			= 1.0f;

////////////////////////////////////
//OnDestroy/
	private void OnDestroy() {
		// Each reference is checked because any may be unassigned; the component is destroyed,
		// then its GameObject, and the field is nulled.
		if(plus_3!=null) {
			Destroy(plus_3);
			Destroy(plus_3.gameObject);
			plus_3	= null;
		}
		if(drop4!=null) {
			Destroy(drop4);
			Destroy(drop4.gameObject);
			drop4	= null;
		}
		if(label_nasi!=null) {
			Destroy(label_nasi);
			Destroy(label_nasi.gameObject);
			label_nasi	= null;
		}
		if(drop1!=null) {
			Destroy(drop1);
			Destroy(drop1.gameObject);
			drop1	= null;
		}
		if(drop2!=null) {
			Destroy(drop2);
			Destroy(drop2.gameObject);
			drop2	= null;
		}
		if(drop3!=null) {
			Destroy(drop3);
			Destroy(drop3.gameObject);
			drop3	= null;
		}
		if(plus_1!=null) {
			Destroy(plus_1);
			Destroy(plus_1.gameObject);
			plus_1	= null;
		}
		if(plus_2!=null) {
			Destroy(plus_2);
			Destroy(plus_2.gameObject);
			plus_2	= null;
		}
		if(plus_x!=null) {
			Destroy(plus_x);
			Destroy(plus_x.gameObject);
			plus_x	= null;
		}
		if(label_m!=null) {
			Destroy(label_m);
			Destroy(label_m.gameObject);
			label_m	= null;
		}
		if(head!=null) {
			Destroy(head);
			Destroy(head.gameObject);
			head	= null;
		}
		if(label_xrensa!=null) {
			Destroy(label_xrensa);
			Destroy(label_xrensa.gameObject);
			label_xrensa	= null;
		}
	}

////////////////////////////////////
//Show/
	public void Show( SkillData s, int index = 1 ) {
		// Set before the null check, so a null skill still counts as showing and keeps the update
		// controller cycling.
		isShowing	= true;
        // Start from a blank panel so parts from the previous skill don't linger when the new one
        // needs fewer drops.
        drop1.gameObject.SetActive( false );
		drop2.gameObject.SetActive( false );
		drop3.gameObject.SetActive( false );
		drop4.gameObject.SetActive( false );
		plus_1.gameObject.SetActive( false );
		plus_2.gameObject.SetActive( false );
		plus_3.gameObject.SetActive( false );
		plus_x.gameObject.SetActive( false );
		label_m.gameObject.SetActive( false );
		label_xrensa.gameObject.SetActive( false );
        // label_nasi stays visible unless a branch below matches, which happens only for one to
        // four drops; an empty needAtkList, or one longer than four, leaves it on with no drops
        // and no layout change.
        label_nasi.gameObject.SetActive( true );
        label_m.gameObject.SetActive( true );
		label_m.text = string.Empty;
        // A null skill ends here with label_nasi and an empty label_m shown; head keeps whatever
        // state it had.
        if ( s == null )
        {
            return;
        }
        label_m.text = s.name;
		// Entries map in order to drop1..drop4, each turned into a sprite name by
		// DeckMasterDataSkill.GetDropSpriteNameFromInt.
		int[]		array = s.needAtkList.ToArray();
		int			needindex = array.Length;
		if( needindex == 4 ) {
			label_nasi.gameObject.SetActive( false );
        	drop1.gameObject.SetActive( true );
			drop2.gameObject.SetActive( true );
			drop3.gameObject.SetActive( true );
			drop4.gameObject.SetActive( true );
			drop1.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[0] );
			drop2.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[1] );
			drop3.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[2] );
			drop4.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[3] );
			plus_1.gameObject.SetActive( true );
			plus_2.gameObject.SetActive( true );
			plus_3.gameObject.SetActive( true );
			// Four drops need no shift: (4 - 4) * 21 = 0, so the three trailing parts sit at their
			// base positions.
			int					diff_needindex = (needindex - 4) * 21;
			Vector3				p	= label_xrensa.transform.localPosition;
			p.x	= pos_label_xrensa + diff_needindex * pos_scale;
			label_xrensa.transform.localPosition	= p;
			p					= label_m.transform.localPosition;
			p.x	= pos_label_m + diff_needindex * pos_scale;
			label_m.transform.localPosition			= p;
			p					= plus_x.transform.localPosition;
			p.x	= pos_plus_x + diff_needindex * pos_scale;
			plus_x.transform.localPosition			= p;
		} else if( needindex == 3 ) {
			label_nasi.gameObject.SetActive( false );
        	drop1.gameObject.SetActive( true );
			drop2.gameObject.SetActive( true );
			drop3.gameObject.SetActive( true );
			drop1.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[0] );
			drop2.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[1] );
			drop3.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[2] );
			plus_1.gameObject.SetActive( true );
			plus_2.gameObject.SetActive( true );
			// Three drops: (3 - 4) * 21 = -21, so with pos_label_m = 100 and pos_scale = 1,
			// label_m moves to x = 79; y and z are kept.
			int					diff_needindex = (needindex - 4) * 21;
			Vector3				p	= label_xrensa.transform.localPosition;
			p.x	= pos_label_xrensa + diff_needindex * pos_scale;
			label_xrensa.transform.localPosition	= p;
			p					= label_m.transform.localPosition;
			p.x	= pos_label_m + diff_needindex * pos_scale;
			label_m.transform.localPosition			= p;
			p					= plus_x.transform.localPosition;
			p.x	= pos_plus_x + diff_needindex * pos_scale;
			plus_x.transform.localPosition			= p;
		} else if( needindex == 2 ) {
			label_nasi.gameObject.SetActive( false );
        	drop1.gameObject.SetActive( true );
			drop2.gameObject.SetActive( true );
			drop1.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[0] );
			drop2.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[1] );
			plus_1.gameObject.SetActive( true );
			// Two drops shift by -42, keeping the trailing parts next to the second drop.
			int					diff_needindex = (needindex - 4) * 21;
			Vector3				p	= label_xrensa.transform.localPosition;
			p.x	= pos_label_xrensa + diff_needindex * pos_scale;
			label_xrensa.transform.localPosition	= p;
			p					= label_m.transform.localPosition;
			p.x	= pos_label_m + diff_needindex * pos_scale;
			label_m.transform.localPosition			= p;
			p					= plus_x.transform.localPosition;
			p.x	= pos_plus_x + diff_needindex * pos_scale;
			plus_x.transform.localPosition			= p;
		} else if( needindex == 1 ) {
			label_nasi.gameObject.SetActive( false );
        	drop1.gameObject.SetActive( true );
			drop1.spriteName	= DeckMasterDataSkill.GetDropSpriteNameFromInt( array[0] );
			// One drop shifts by -63 and shows no plus sign, since there is nothing to join.
			int					diff_needindex = (needindex - 4) * 21;
			Vector3				p	= label_xrensa.transform.localPosition;
			p.x	= pos_label_xrensa + diff_needindex * pos_scale;
			label_xrensa.transform.localPosition	= p;
			p					= label_m.transform.localPosition;
			p.x	= pos_label_m + diff_needindex * pos_scale;
			label_m.transform.localPosition			= p;
			p					= plus_x.transform.localPosition;
			p.x	= pos_plus_x + diff_needindex * pos_scale;
			plus_x.transform.localPosition			= p;
		}
		// The combo parts appear only for a positive needCombo; the label shows the count followed
		// by a fixed suffix.
		if( s.needCombo > 0 ){
			plus_x.gameObject.SetActive( true );
			label_xrensa.gameObject.SetActive( true );
			label_xrensa.text	= s.needCombo + "連鎖";
		}
		// head is optional; index picks the sprite, so index 2 gives game_leadertap_m2_slash.
		if ( head != null ) {
			head.gameObject.SetActive( true );
			head.spriteName		= "game_leadertap_m" + index + "_slash";
		} 
	}

	/// <summary>
	/// True from Show until HideAll; Hide leaves it unchanged.
	/// </summary>
	public	bool isShowing {get;private set;}
////////////////////////////////////
//Hide/
	public void Hide(int index = 1) {
		// Leaves isShowing as it is, so hiding an empty slot from the update controller doesn't
		// stop the rotation.
		label_nasi.gameObject.SetActive( true );
		if ( head != null ) {
			head.gameObject.SetActive( true );
			head.spriteName		= "game_leadertap_m" + index + "_slash";
		} 
        drop1.gameObject.SetActive( false );
		drop2.gameObject.SetActive( false );
		drop3.gameObject.SetActive( false );
		drop4.gameObject.SetActive( false );
		plus_1.gameObject.SetActive( false );
		plus_2.gameObject.SetActive( false );
		plus_3.gameObject.SetActive( false );
		plus_x.gameObject.SetActive( false );
		label_m.gameObject.SetActive( false );
		label_xrensa.gameObject.SetActive( false );
	}
////////////////////////////////////
//HideAll/
	public void HideAll() {
		isShowing	= false;
		// Hide turns head and label_nasi back on, so they must be switched off after this call,
		// not before.
		Hide();
		label_nasi.gameObject.SetActive( false );
		if ( head != null ) {
			head.gameObject.SetActive( false );
		}
	}

////////////////////////////////////
//Update/
	// Update is called once per frame
	void Update () {
	
	}
}
