/*
 * Sets a GameObject active or inactive only when its state differs.
 */
using UnityEngine;

public class Util {

	public static void Active(GameObject o, bool b){
		if (o.activeSelf != b) {
			o.SetActive(b);
		}
	}


	public Util () {

	}

}
