using UnityEngine;

/// <summary>
/// Resize runs at start and on every frame, so the aspect check follows resolution changes made
/// while the screen is open.
/// </summary>
public class UnitArtDisplayScale : MonoBehaviour {

	public GameObject view;
	public UIPanel panel;

	private float posY;

	// Use this for initialization
	void Start () {
		Resize ();
	}
	
	// Update is called once per frame
	void Update () {
		Resize ();
	}

	public void Resize(){

		//手持ちデバイスの解像度を取得する
		int dispWidth = Screen.width;
		int dispHeight = Screen.height;

		float i = ((float)dispHeight / (float)dispWidth);

		float result = (float)dispHeight / 960.0f ;
		if(i > 1.57f){

		}

	}
}
