/*
 * A board coin that shows one of five drop types and, while isNeedMove is set, glides toward its
 * destination grid cell. set_dropnum picks the sprite from the type and isPlus, so isPlus must be
 * set first. LateUpdate steps the position each frame. On arrival it restores full alpha on the
 * board block at the old cell and adopts the destination as its current cell.
 */
using UnityEngine;

public class KaitenCoinController : MonoBehaviour
{
		public GameManager gm;
		public int currentIndex_i, currentIndex_j;
		public int destIndex_i, destIndex_j;
		public bool isPlus;
		private ActionType num_drop = ActionType.GEKI;
	
		/// <summary>
		/// Mapping: TOTSU uses drop_1, ZAN drop_2, SAI drop_3, GEKI drop_4 and MEI drop_5, each
		/// with "_plus" when isPlus is set. Any other type is stored but leaves the sprite
		/// unchanged. Needs sprite, which Awake assigns.
		/// </summary>
		public void set_dropnum (ActionType i)
		{
				num_drop = i;
				if (i == ActionType.ZAN) {
						if (this.isPlus) {
								this.sprite.spriteName = "drop_2_plus";
						} else {
								this.sprite.spriteName = "drop_2";
						}
				} else if (i == ActionType.TOTSU) {
						if (this.isPlus) {
								this.sprite.spriteName = "drop_1_plus";
						} else {
								this.sprite.spriteName = "drop_1";
						}
				} else if (i == ActionType.SAI) {
						if (this.isPlus) {
								this.sprite.spriteName = "drop_3_plus";
						} else {
								this.sprite.spriteName = "drop_3";
						}
				} else if (i == ActionType.GEKI) {
						if (this.isPlus) {
								this.sprite.spriteName = "drop_4_plus";
						} else {
								this.sprite.spriteName = "drop_4";
						}
				} else if (i == ActionType.MEI) {
						if (this.isPlus) {
								this.sprite.spriteName = "drop_5_plus";
						} else {
								this.sprite.spriteName = "drop_5";
						}
				}
		}

		public ActionType get_dropnum ()
		{
				return	num_drop;
		}

		public UISprite sprite = null;
		public bool isNeedMove = false;

		void Awake ()
		{
				sprite = this.gameObject.GetComponent<UISprite> ();
		}

		void LateUpdate ()
		{
				if (isNeedMove == false)
						return;
		
				float _x = GameManager.Get_pos_X (this.destIndex_i);
				// The j index is offset by 4 before conversion to a position; the i index is not.
				float _y = GameManager.Get_pos_Y (this.destIndex_j - 4);
		
				float speedMax = 3.0f;
				Vector3 p = this.transform.localPosition;
				float _dx = p.x;
				float _dy = p.y;
		
				float dx = _x - _dx;
				float dy = _y - _dy;
		
				float rut = speedMax;
		
				// Each moving axis steps a fixed 3 units toward the target by sign. The coin snaps
				// once the straight-line distance is 3 or less; a target 10 units away on x takes
				// steps to 7, 4, 1 away, then snaps.
				float dist = (float)System.Math.Sqrt (dx * dx + dy * dy);
				//変位
				if (dx != 0) {
						dx = rut * (System.Math.Abs (dx) / dx);
				} 
				if (dy != 0) {
						dy = rut * (System.Math.Abs (dy) / dy);
				} 
				if (dist <= rut) {
						isNeedMove = false;
						p.x = _x;
						p.y = _y;
						this.transform.localPosition = p;
			
						// The block at the cell the coin left is made fully visible again once the
						// coin lands.
						gm.blocks [this.currentIndex_i, this.currentIndex_j].block.sprite1.alpha = 1.0f;
						this.currentIndex_i = this.destIndex_i;
						this.currentIndex_j = this.destIndex_j;
				} else {
						p.x += dx;
						p.y += dy;
						this.transform.localPosition = p;
				}
		}

		/// <summary>
		/// Drops the game manager reference and destroys the cached sprite and its GameObject.
		/// </summary>
		void OnDestroy ()
		{
				if (this.gm != null)
						this.gm = null;
				if (this.sprite != null) {
						Destroy (this.sprite);
						Destroy (this.sprite.gameObject);
						this.sprite = null;
				}
		}
}
