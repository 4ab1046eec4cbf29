/*
 * Same number popup as its base, but with an empty Start and a fixed fade of 0.0666 per frame for
 * both alpha and scale.
 */
using UnityEngine;

public class NumberEffectController_add : NumberEffectController
{    
		void Start ()
		{

		}
		// Update is called once per frame
		void Update ()
		{
				UpdateColor ();
		
				time -= Time.deltaTime;
				if (time < 0) {
						alpha -= 0.0666f;
						Vector3 s = this.transform.localScale;
						s.x += 0.0666f;
						s.y += 0.0666f;
						this.transform.localScale = s;
				
						if (alpha < 0.1f) {
								onComplete ();							
						}
				}
		}
}
