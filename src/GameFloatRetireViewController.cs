/*
 * Shows and hides a yes/no panel made of its own camera, two image buttons and an image. Show
 * activates each GameObject and then enables the camera. Hide disables the camera first and then
 * deactivates every part. OnDestroy destroys each assigned component along with its GameObject and
 * clears the field.
 */
using UnityEngine;

//////////////////////////////////////////////////
//GameFloatRetireViewController
//////////////////////////////////////////////////
public class GameFloatRetireViewController : MonoBehaviour {
#region view
	public	Camera				cam;
	public	UIImageButton		btn_yes;
	public	UIImageButton		btn_no;
	public	UISprite			image;
#endregion

////////////////////////////////////
//OnDestroy/
	private void OnDestroy() {
		if(cam!=null) {
			Destroy(cam);
			Destroy(cam.gameObject);
			cam	= null;
		}
		if(btn_yes!=null) {
			Destroy(btn_yes);
			Destroy(btn_yes.gameObject);
			btn_yes	= null;
		}
		if(btn_no!=null) {
			Destroy(btn_no);
			Destroy(btn_no.gameObject);
			btn_no	= null;
		}
		if(image!=null) {
			Destroy(image);
			Destroy(image.gameObject);
			image	= null;
		}
	}

////////////////////////////////////
//Show/
	public	void	Show() {
		cam.gameObject.SetActive(true);
		btn_yes.gameObject.SetActive(true);
		btn_no.gameObject.SetActive(true);
		image.gameObject.SetActive(true);
		// The camera component is enabled only after its GameObject is active.
		cam.enabled	= true;
	}
////////////////////////////////////
//Hide/
	public	void	Hide() {
		cam.enabled	= false;
		cam.gameObject.SetActive(false);
		btn_yes.gameObject.SetActive(false);
		btn_no.gameObject.SetActive(false);
		image.gameObject.SetActive(false);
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
