/*
 * Holds a number sprite and a rensa sprite and destroys both, along with their GameObjects, either
 * when destroy() is called or when this component is destroyed.
 */
using UnityEngine;

public class GameRensaNumSmall : MonoBehaviour
{
		public UISprite num;
		public UISprite rensa;
	
		public void destroy()
		{
				if (num != null) {
						Destroy(num.gameObject);
						Destroy(num);
						num = null;
				}
				if (rensa != null) {
						Destroy(rensa.gameObject);
						Destroy(rensa);
						rensa = null;
				}
				
		}
		void OnDestroy()
		{
				this.destroy();
		}	
}
