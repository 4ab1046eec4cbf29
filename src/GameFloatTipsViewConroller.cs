/*
 * Displays a panel with its own camera, a background image and three labels. Show activates every
 * part, fills the first two labels with the given title and message, and enables the camera. Hide
 * deactivates every part and then disables the camera. OnDestroy destroys each assigned component
 * and its GameObject and nulls the field, skipping any that is unassigned.
 */
using UnityEngine;

//////////////////////////////////////////////////
//GameFloatTipsViewConroller
//////////////////////////////////////////////////
public class GameFloatTipsViewConroller : MonoBehaviour {
#region view
	public	Camera				cam;
	public	UISprite			image;
	public	UILabel				label_m1;
	public	UILabel				label_m2;
	public	UILabel				label_m3;
#endregion

////////////////////////////////////
//OnDestroy/
	private void OnDestroy() {
		if(cam!=null) {
			Destroy(cam);
			Destroy(cam.gameObject);
			cam	= null;
		}
		if(image!=null) {
			Destroy(image);
			Destroy(image.gameObject);
			image	= null;
		}
		if(label_m1!=null) {
			Destroy(label_m1);
			Destroy(label_m1.gameObject);
			label_m1	= null;
		}
		if(label_m2!=null) {
			Destroy(label_m2);
			Destroy(label_m2.gameObject);
			label_m2	= null;
		}
		if(label_m3!=null) {
			Destroy(label_m3);
			Destroy(label_m3.gameObject);
			label_m3	= null;
		}
	}

////////////////////////////////////
//Show/
	public	void	Show( string title, string msg ) {
		// Every reference must be assigned; a missing one throws before the labels are filled.
		cam.gameObject.SetActive( true );
		image.gameObject.SetActive( true );
		label_m1.gameObject.SetActive( true );
		label_m2.gameObject.SetActive( true );
		label_m3.gameObject.SetActive( true );
		// label_m1 shows title, label_m2 shows msg, and label_m3 is cleared.
		label_m1.text	= title;
		label_m2.text	= msg;
		label_m3.text	= string.Empty;
		cam.enabled	= true;
	}
////////////////////////////////////
//Hide/
	public	void	Hide() {
		// Unlike the retire view, the camera is disabled after its GameObject is deactivated;
		// either way it ends inactive and disabled.
		cam.gameObject.SetActive( false );
		image.gameObject.SetActive( false );
		label_m1.gameObject.SetActive( false );
		label_m2.gameObject.SetActive( false );
		label_m3.gameObject.SetActive( false );
		cam.enabled	= false;
	}
////////////////////////////////////
//Start/
	// Use this for initialization
	void Start () {
	}
	
////////////////////////////////////
//Update/
	// Update is called once per frame
	void Update () {
	
	}
}
