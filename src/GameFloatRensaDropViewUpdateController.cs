/*
 * Rotates the drop view through three skill slots while the view reports isShowing. Update counts
 * frames and calls Next. Next moves to the following slot and either shows its skill with the slot
 * number or hides the view for an empty slot.
 */
using UnityEngine;

//////////////////////////////////////////////////
//GameFloatRensaDropViewUpdateController
//	* control rensa skill floating view
//////////////////////////////////////////////////
public	class		GameFloatRensaDropViewUpdateController : MonoBehaviour {
	public			GameFloatRensaDropViewController			dropview;
	public			SkillData				s0;
	public			SkillData				s1;
	public			SkillData				s2;
	int						index	= 0;
	int						timecount	= 0;
	
////////////////////////////////////
//OnDestroy/
	private void OnDestroy() {
		if(dropview!=null) {
			Destroy(dropview);
			Destroy(dropview.gameObject);
			dropview	= null;
		}
		s0	= null;
		s1	= null;
		s2	= null;
	}

////////////////////////////////////
//Reset/
	public	void	Reset() {
		index	= 0;
		s0		= null;
		s1		= null;
		s2		= null;
	}
////////////////////////////////////
//Next/
	public  void	Next() {
		// index is raised before the checks, so after Reset the order is s1, s2, s0, s1 and so on;
		// slot s2 sets it to -1 so the next call lands on 0.
		index++;
		if( index == 0 ) {
			if ( s0 != null ) {
				dropview.Show( s0, 1 );
			} else {
				dropview.Hide( 1 );
			}
		} else if( index == 1 ) {
			if ( s1 != null ) {
				dropview.Show( s1, 2 );
			} else {
				dropview.Hide( 2 );
			}
		} else if( index == 2 ) {
			if ( s2 != null ) {
				dropview.Show( s2, 3 );
			} else {
				dropview.Hide( 3 );
			}
			index	= -1;
		} else {
			index	= 0;
		}
		timecount	= 0;
	}
	
////////////////////////////////////
//Update/
	// Update is called once per frame
	void Update () {
		if ( dropview.isShowing ) {
			timecount++;
			// Fires on the 91st counted frame, since the test is greater than 90.
			if(timecount > 90 ) {
				timecount	= 0;
				Next();
			}
		}
	}
}
