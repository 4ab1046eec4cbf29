/*
 * Moves a thumbnail sprite, picked by rarity, from an off-screen start back to a stored position
 * while growing it to six times its size, then hides it. PostionInit must run first, while the
 * object is at its layout position. Initialize moves it to (1200, -100), and both Move and Reset
 * return it to the captured spot.
 */
using UnityEngine;

public class KatanaThumbnail : MonoBehaviour {
	
	private Vector3 posvec3;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void PostionInit(){

		posvec3 = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, 0.0f);
		
		Debug.Log(" サムネイル位置 X = " + posvec3.x + ", Y = " + posvec3.y);

	}
	
	public void Initialize(int rarity){
		
		this.gameObject.transform.localPosition = new Vector3(1200, -100, 0);
		this.gameObject.transform.localScale = Vector3.one;
		this.gameObject.GetComponent<UISprite>().alpha = 0;
		
		// Rarities 2 and 3 share katana_thumb2, and 5 and 6 share katana_thumb4. Other values keep
		// the current sprite name.
		switch (rarity){
			
		case 1:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb1";
			break;
		case 2:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb2";
			break;
		case 3:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb2";
			break;
		case 4:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb3"; 
			break;
		case 5:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb4"; 
			break;
		case 6:
			this.gameObject.GetComponent<UISprite>().spriteName = "katana_thumb4"; 
			break;
			
		}		
	
	}
	
	public void Move(double movetime = 0f, double movedelay = 0f, double scaletime = 0f, double scaledelay = 0f){
		
		// The scale tween starts 0.1 s after scaledelay and ends in MoveEnd, which makes the
		// sprite transparent.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 6f, "y", 6f, "time", scaletime, "delay", scaledelay + 0.1f, "easetype", iTween.EaseType.easeInExpo, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "MoveEnd") );
		// Visibility is set by TweenOnStart when the move begins, so the sprite stays transparent
		// during movedelay.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", posvec3.x, "y", posvec3.y, "time", movetime, "delay", movedelay,"easetype", iTween.EaseType.easeInSine, "oncompletetarget", this.gameObject, "islocal", true, "onstart", "TweenOnStart"));
		
	}
	
	private void TweenOnStart(){
		this.gameObject.GetComponent<UISprite>().depth = 100;
		this.gameObject.GetComponent<UISprite>().alpha = 1;
	}
	
	private void MoveEnd(){
		this.gameObject.GetComponent<UISprite>().alpha = 0;
	}

	/// <summary>
	/// Alpha is left unchanged here; Initialize sets it back to 0.
	/// </summary>
	public void Reset(){
		
		this.gameObject.transform.localPosition = posvec3;
		this.gameObject.transform.localScale = Vector3.one;
		
	}
	
}
