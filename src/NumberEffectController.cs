/*
 * A combo-number popup. setNumber shows one or two digit sprites. Each frame the digits and the
 * rensa sprite are tinted by raising r, g and b toward a target color from a seven-entry palette.
 * Once time runs out, alpha falls by 0.1 and scale grows by scalestep each frame, and the object
 * destroys itself when alpha drops below 0.1.
 */
using UnityEngine;

public class NumberEffectController : MonoBehaviour
{
		public UISprite sprite10 = null;
		public UISprite sprite1 = null;
		public UISprite sprite_rensa = null;
		/// <summary>
		/// Current tint; tr, tg and tb hold the target it climbs toward.
		/// </summary>
		float r=0;
		float g=0;
		float b=0;
		float tr = 0;
		float tg = 0;
		float tb = 0;
		int colorindex =0;
		public float time = 1.0f;
		float vely=0;		
		/// <summary>
		/// Shared with the subclass, which fades it at its own rate.
		/// </summary>
		internal float alpha = 1;
		public float step = 0.5f;
		public float scalestep = 0.0133f;
		
		/// <summary>
		/// ChangeDestColor() cycles these in order. The first and last entries are the same red, so
		/// the wrap shows red twice running.
		/// </summary>
		static Color[] colors = {
				new Color (1, 0f, 0f),
				new Color (1, 0f, 1),
				new Color (0f, 0f, 1),
				new Color (0f, 1, 1),
				new Color (0f, 1, 0f),
				new Color (1, 1, 0f),
				new Color (1, 0f, 0f)
		};
		
		void OnDestroy ()
		{
				if (this.sprite10 != null) {
						Destroy (this.sprite10);
						Destroy (this.sprite10.gameObject);
						this.sprite10 = null;
				}
				if (this.sprite1 != null) {
						Destroy (this.sprite1);
						Destroy (this.sprite1.gameObject);
						this.sprite1 = null;
				}
				if (this.sprite_rensa != null) {
						Destroy (this.sprite_rensa);
						Destroy (this.sprite_rensa.gameObject);
						this.sprite_rensa = null;
				}
		}

		void Start ()
		{
				vely = 0.1f;
		}
		void Update1 (float val)
		{
				sprite1.alpha = val;
				sprite10.alpha = val;
				sprite_rensa.alpha = val;
		}

		Color col = new Color ();

		/// <summary>
		/// Nulling the sprite fields first makes OnDestroy skip its separate sprite destruction.
		/// </summary>
		internal void onComplete ()
		{
				sprite1 = null;
				sprite10 = null;
				this.sprite_rensa = null;
				GameObject.Destroy (this.gameObject);
				GameObject.Destroy (this);
		}

		/// <summary>
		/// Targets the palette entry at colorindex, then advances the index, wrapping to 0 after
		/// the last entry.
		/// </summary>
		public void ChangeDestColor ()
		{
				//色
				tr = colors [colorindex].r;
				tg = colors [colorindex].g;
				tb = colors [colorindex].b;
				colorindex++;
				if (colorindex > colors.Length - 1) {
						colorindex = 0;
				}
		}
		
		/// <summary>
		/// An index past the end is clamped to the last entry. changenow copies the target into the
		/// current tint immediately.
		/// </summary>
		public void ChangeDestColor (int index, bool changenow)
		{
				//色
				colorindex = index;
				if (colorindex > colors.Length - 1) {
						colorindex = colors.Length - 1;
				}			
				
				tr = colors [colorindex].r;
				tg = colors [colorindex].g;
				tb = colors [colorindex].b;

				if (changenow == true) {
						r = tr;
						g = tg;
						b = tb;
				}
		}
		
		/// <summary>
		/// Random.Range with ints excludes the upper bound, so the index is 0 to 5 and the clamp
		/// never applies.
		/// </summary>
		public void ChangeDestColor (bool changenow)
		{
				//色
				colorindex = Random.Range(0,6);
				if (colorindex > colors.Length - 1) {
						colorindex = colors.Length - 1;
				}			
				
				tr = colors [colorindex].r;
				tg = colors [colorindex].g;
				tb = colors [colorindex].b;
		
				if (changenow == true) {
						r = tr;
						g = tg;
						b = tb;
				}	
				UpdateColor ();
		}

		/// <summary>
		/// Channels only rise by step and are clamped at the target, so a channel above its target
		/// drops straight to it. With r at 0, step 0.5 and tr at 1, r goes 0.5 then 1. Once all
		/// three reach the target with a positive step, the next palette color is chosen. Needs all
		/// three sprites set.
		/// </summary>
		public void UpdateColor ()
		{
				r += step;
				g += step;
				b += step;
						
				if (r > tr)
						r = tr;
				if (g > tg)
						g = tg;
				if (b > tb)
						b = tb;
		
				col.r = r;
				col.g = g;
				col.b = b;
				col.a = alpha;
				sprite1.color = col;
				sprite10.color = col;
				sprite_rensa.color = col;
		
				if (step > 0 && r >= tr && g >= tg && b >= tb) {
						r = tr;
						g = tg;
						b = tb;
				
						ChangeDestColor ();
				}
		}
		
		void Update ()
		{	
				UpdateColor ();

		
				// The tint keeps cycling during the fade; only alpha and scale depend on the
				// timer.
				time -= Time.deltaTime;
				if (time < 0) {
						alpha -= 0.1f;
						Vector3 s = this.transform.localScale;
						s.x += scalestep;
						s.y += scalestep;
						this.transform.localScale = s;
				
						if (alpha < 0.1f) {
								onComplete ();							
						}
				}
		}
		/// <summary>
		/// Below 10 only the ones digit shows, so 7 gives "rensa_big_7". Otherwise 23 gives
		/// "rensa_big_2" for tens and "rensa_big_3" for ones.
		/// </summary>
		public void setNumber (int i)
		{
				if (i < 10) {
						sprite10.gameObject.SetActive (false);
						sprite1.gameObject.SetActive (true);
						sprite1.spriteName = "rensa_big_" + i;						
				} else {
						sprite10.gameObject.SetActive (true);
						sprite1.gameObject.SetActive (true);
						sprite1.spriteName = "rensa_big_" + i % 10;					
						sprite10.spriteName = "rensa_big_" + i / 10;
				}
		}
		

}
