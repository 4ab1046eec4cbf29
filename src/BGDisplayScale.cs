/*
 * Scales the object uniformly on wake: by scale2 on screens taller than 1.5 times their width,
 * otherwise by scale1.
 */
using UnityEngine;

public class BGDisplayScale : MonoBehaviour {

	public float scale2=1.2f;
	public float scale1=1f;

	void Awake(){
		int widthpixel = Screen.width;
		int heightpix= Screen.height;
		float tmpwhidth = (float)heightpix/(float)widthpixel;

		// A 1080x1920 screen gives 1.78 and takes scale2, while 640x960 gives exactly 1.5 and
		// takes scale1.
		if(tmpwhidth>1.5f){
			gameObject.transform.localScale = new Vector3(scale2,scale2,scale2);
		}else{
			gameObject.transform.localScale = new Vector3(scale1,scale1,scale1);
		}
	}
}
