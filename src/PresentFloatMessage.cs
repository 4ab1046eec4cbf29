/*
 * Drives a pop-up that shows one present message. Show fills the title from the sender and the
 * body from the message, taking them either from a strip or from raw present data, and switches
 * the widgets on. Hide switches them off and parks the object off-screen. The delete button passes
 * the remembered strip to the view. Only the strip overload stores that strip, so after
 * Show(PresentData) OnClickDelete passes whatever was stored before, which may be null.
 */
using UnityEngine;

public class PresentFloatMessage : MonoBehaviour {

	public UISprite bg_center;
	public UISprite bg_top;
	public UISprite bg_bottom;
	public UISprite kuro;
	public UIImageButton btn_delete;

	public UILabel label_message;
	public UILabel label_title;

	public PresentViewController view;
	public UIPanel panel;
	/// <summary>
	/// Set only by Show(PresentStripController) and read by OnClickDelete.
	/// </summary>
	PresentStripController myStrip;

	/// <summary>
	/// Destroys each referenced widget component and its GameObject, skipping any that are already
	/// null. The view and strip references are only set to null, not destroyed.
	/// </summary>
	void OnDestroy(){
		if(myStrip != null )			myStrip = null;
		if(view != null)				view = null;
		
		if(bg_center	!= null)		{Destroy(bg_center);	Destroy(bg_center.gameObject);		bg_center = null;}
		if(bg_top		!= null)		{Destroy(bg_top);		Destroy(bg_top.gameObject);			bg_top = null;}
		if(bg_bottom	!= null)		{Destroy(bg_bottom);	Destroy(bg_bottom.gameObject);		bg_bottom = null;}

		if(panel != null){
            Destroy(panel);
			Destroy(panel.gameObject);
			panel = null;
		}

		if(view != null)				view = null;
		if(label_title	!= null)		{Destroy(label_title);	Destroy(label_title.gameObject);	label_title = null;}
		if(label_message!= null)		{Destroy(label_message);Destroy(label_message.gameObject);	label_message = null;}

		if(btn_delete	 != null)		{Destroy(btn_delete);	Destroy(btn_delete.gameObject);		btn_delete = null;}
		if(btn_delete	 != null)		{Destroy(btn_delete);	Destroy(btn_delete.gameObject);		btn_delete = null;}
		if(kuro			 != null)		{Destroy(kuro);			Destroy(kuro.gameObject);			kuro = null;}
	}

	public void Show(){
		bg_top.gameObject.SetActive(true);
		bg_bottom.gameObject.SetActive(true);
		bg_center.gameObject.SetActive(true);
		kuro.gameObject.SetActive(true);
		btn_delete.gameObject.SetActive(true);
		label_message.gameObject.SetActive(true);
		label_title.gameObject.SetActive(true);
		// Moves the panel 6 units up and shifts the clip range's y to -6, so the clip area is
		// offset by the opposite amount in the panel's local space.
		panel.gameObject.transform.localPosition = new Vector3(0f,6f,0f);
		Vector4 clipvec = panel.clipRange;
		clipvec.y = -6;
		panel.clipRange = clipvec;
	}

	public void Show(PresentStripController strip){
		Show();
		var data = strip.data;
		myStrip = strip;
		label_title.text = data.sender;

		// Only an exact sender of GameMaster is replaced with the fixed label. This overload
		// compares the whole string.
		if(data.sender == "GameMaster"){ label_title.text = "運営より";}

		label_message.text = data.message;
	}

	public void Show(PresentData data){
		Show();
		
		label_title.text = data.sender;
		if(data.sender == "GameMaster"){ label_title.text = "運営より";		}
		
		label_message.text = data.message;
	}

	public void Hide(){
		// Moves the whole object to x = -1000 as well as deactivating the children. The panel's
		// own GameObject is not deactivated here.
		this.transform.localPosition = new Vector3(-1000,0,0);
		bg_top.gameObject.SetActive(false);
		bg_bottom.gameObject.SetActive(false);
		bg_center.gameObject.SetActive(false);
		kuro.gameObject.SetActive(false);
		btn_delete.gameObject.SetActive(false);
		label_message.gameObject.SetActive(false);
		label_title.gameObject.SetActive(false);
	}

	public void OnClickDelete(){
		view.DeleteStrip(myStrip);
	}
}
