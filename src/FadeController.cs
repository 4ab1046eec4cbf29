/*
 * Fades a sprite toward destAlpha in Update, lowering by 0.1 or raising by 0.2 per frame, and
 * keeps its camera on while changing. The collider is enabled only for targets of 0.1 or more, and
 * Stop hides the camera and sprite at once.
 */
using UnityEngine;

public class FadeController : MonoBehaviour {
	public UISprite image;
	public Camera Cam;
	public BoxCollider colider;
	public float destAlpha = 1;
	
	public void To(float x, bool immidiate = false){

		image.enabled = true;
		Cam.gameObject.SetActive(true);
		Cam.enabled = true;
		image.gameObject.SetActive(true);
		
		destAlpha = x;

		if(x < 0.1){
			colider.enabled = false;
		}else{
			colider.enabled = true;
		}

		if(immidiate){
			image.alpha = destAlpha;
		}

	}
	
	public void Stop(){
		Cam.enabled = false;
		image.enabled = false;
		
		Cam.gameObject.SetActive(false);
		image.gameObject.SetActive(false);
	}

	void OnDestroy(){
		if (colider != null) {
			GameObject.Destroy(colider);
			colider = null;
		}
		if (Cam != null) {
			GameObject.Destroy (Cam);
			GameObject.Destroy (Cam.gameObject);
			Cam = null;
		}
		if(image != null){
			GameObject.Destroy (image);
			GameObject.Destroy (image.gameObject);
			image = null;
		}
	}

	// Update is called once per frame
	void Update () {
		
		if(destAlpha != image.alpha)
		{
			Cam.gameObject.SetActive(true);
			Cam.enabled = true;
			
			// Fading from 1 to 0 takes ten frames; on reaching exactly 0 the camera is switched
			// off.
			if (image.alpha > destAlpha) {
				image.alpha -= 0.1f;
				
				if (image.alpha <= destAlpha) {
					image.alpha = destAlpha;
					if (destAlpha == 0) {
						Cam.enabled = false;
						Cam.gameObject.SetActive(false);
					}
				}
			} else {
				// Fading in is faster: 0 to 1 in five frames, clamped at the target.
				image.alpha += 0.2f;
				
				if (image.alpha > destAlpha) {
					image.alpha = destAlpha;
				}
			}
		}
	}
}
