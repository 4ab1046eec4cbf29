/*
 * Shows a number as five zero-padded digit sprites named "scorenum_" followed by the digit. The
 * setter picks a branch by magnitude and peels off digits by subtraction and integer division; the
 * getter returns the last value set. Example: 4072 gives x1000 = 4, then x = 72, x100 = 0, x10 =
 * 7, x1 = 2, and sprites 0, 4, 0, 7, 2. For 100000 or more the ten-thousands digit has two or more
 * figures, so 123456 gives "scorenum_12". A negative value falls into the first branch and names
 * "scorenum_-3" for -3.
 */
using UnityEngine;

public class Num5Controller : MonoBehaviour {

	private int _value;
	public UISprite num1;
	public UISprite num10;
	public UISprite num100;
	public UISprite num1000;
	public UISprite num10000;


	public int num {

		set {

			this._value = value;

			int v = value;
			if(v < 10){
				this.num1.spriteName = "scorenum_" + v;
				this.num10.spriteName = "scorenum_" + 0;
				this.num100.spriteName = "scorenum_" + 0;
				this.num1000.spriteName = "scorenum_" + 0;
				this.num10000.spriteName = "scorenum_" + 0;
			}else if(v < 100){
				// Integer division already floors non-negative values, so FloorToInt only converts
				// the result back to int.
				int x10 = Mathf.FloorToInt(v / 10);
				int x1 = v % 10;

				this.num1.spriteName = "scorenum_" + x1;
				this.num10.spriteName = "scorenum_" + x10;
				this.num100.spriteName = "scorenum_" + 0;
				this.num1000.spriteName = "scorenum_" + 0;
				this.num10000.spriteName = "scorenum_" + 0;
			}else if(v < 1000){
				int x100 = Mathf.FloorToInt(v / 100);

				int x = v -  (x100 * 100);

				int x10 = Mathf.FloorToInt(x / 10);
				x = v -  (x100 * 100) - (x10 * 10);
				int x1 = x % 10;

				this.num1.spriteName = "scorenum_" + x1;
				this.num10.spriteName = "scorenum_" + x10;
				this.num100.spriteName = "scorenum_" + x100;
				this.num1000.spriteName = "scorenum_" + 0;
				this.num10000.spriteName = "scorenum_" + 0;
			}else if(v < 10000){
				int x1000 = Mathf.FloorToInt(v / 1000);
				int x = v -  (x1000 * 1000);
				int x100 = Mathf.FloorToInt(x / 100);
				x = v -  (x1000 * 1000) - (x100 * 100);
				int x10 = Mathf.FloorToInt(x / 10);
				x = v -  (x1000 * 1000) - (x100 * 100) - (x10 * 10);
				int x1 = x % 10;
				
				this.num1.spriteName = "scorenum_" + x1;
				this.num10.spriteName = "scorenum_" + x10;
				this.num100.spriteName = "scorenum_" + x100;
				this.num1000.spriteName = "scorenum_" + x1000;
				this.num10000.spriteName = "scorenum_" + 0;
			}else {
				int x10000 = Mathf.FloorToInt(v / 10000);
				int x = v -  (x10000 * 10000);
				int x1000 = Mathf.FloorToInt(x / 1000);
				x = v -  (x10000 * 10000) - (x1000 * 1000);
				int x100 = Mathf.FloorToInt(x / 100);
				x = v -  (x10000 * 10000) - (x1000 * 1000) - (x100 * 100);
				int x10 = Mathf.FloorToInt(x / 10);
				x = v -  (x10000 * 10000) - (x1000 * 1000) - (x100 * 100) - (x10 * 10);
				int x1 = x % 10;
				
				this.num1.spriteName = "scorenum_" + x1;
				this.num10.spriteName = "scorenum_" + x10;
				this.num100.spriteName = "scorenum_" + x100;
				this.num1000.spriteName = "scorenum_" + x1000;
				this.num10000.spriteName = "scorenum_" + x10000;
				
			}
		}
		get {
			return this._value;
		}
	}

}
