/*
 * Rocks this object back and forth a quarter turn about X with an easeInOutBack curve, ping-pong
 * looping after a 0.4 second delay.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

	// Use this for initialization
	void Start () {

		iTween.RotateBy(this.gameObject,
                        iTween.Hash("x", 0.25,
                                    "easeType", "easeInOutBack",
                                    "loopType", "pingPong",
                                    "delay", .4));

	}

}
