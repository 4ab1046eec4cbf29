/*
 * Initialize runs Resize, which calls resize1136 only when the screen is exactly 1136 pixels tall.
 */
using UnityEngine;

public class ResultResizeManager : MonoBehaviour {


	// Use this for initialization
	void Awake () {
	}

	void Start () {
		
	}
	
	public void Initialize(){
		Resize();

	}

	public void Destroy(){

	}

	private void Resize(){

		if(Screen.height==1136){
			resize1136();
		}

	}

	private void resize1136(){
	}

}
