/*
 * Shows a blinking new mark. Initialize stores the layout position and parks the sprite at x =
 * 5000, and SetPostion brings it back. The fade-in and fade-out tweens call each other until Reset
 * stops them.
 */
using UnityEngine;

public class NewMark : MonoBehaviour {
	
	private Vector3 newmark_vec = Vector3.zero;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Initialize(){
		
		// Calling Initialize twice would capture the parked (5000, 0) position. Calling SetPostion
		// before any Initialize moves the mark to the origin.
		newmark_vec = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0f);
		
		this.transform.localPosition = new Vector3(5000, 0, 0);
		this.gameObject.GetComponent<UISprite>().alpha = 0;
	}
	
	public void SetPostion(){
		this.transform.localPosition = newmark_vec;
	}
	
	public void NewMarkFadeIn(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f , "delay", 0f, "easeType", iTween.EaseType.easeInSine, "onupdate", "NewmarkUpdate","oncomplete","NewMarkFadeOut" ));
	}
	
	private void NewMarkFadeOut(){
		// One cycle is a 0.3 s fade in, 1 s held, and a 0.3 s fade out, then it starts again.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3f , "delay", 1f, "easeType", iTween.EaseType.easeInSine, "onupdate", "NewmarkUpdate", "oncomplete", "NewMarkFadeIn" ));
	}
	
	private void NewmarkUpdate(float val){
		this.gameObject.GetComponent<UISprite>().alpha = val; 
	}

	public void Reset(){

		iTween.Stop(this.gameObject);

		this.gameObject.GetComponent<UISprite>().alpha = 0;
		this.transform.localPosition = new Vector3(5000, 0, 0);
	}
	
}
