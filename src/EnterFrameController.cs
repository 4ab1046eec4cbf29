/*
 * Runs registered callbacks once per frame from LateUpdate, using static dictionaries keyed by the
 * delegate itself, so adding one delegate twice keeps a single entry. Callbacks marked for removal
 * are dropped before and after each run, and DelayedCall builds a self-removing countdown on top
 * of this.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnterFrameController : MonoBehaviour {
	private static  EnterFrameController instance;	

	public bool updated;


	private static Dictionary<System.Action,System.Action> dictfunc = new Dictionary<System.Action,System.Action>();
	private static Dictionary<System.Action,System.Action> dictremoval = new Dictionary<System.Action,System.Action>();

	
	// Use this for initialization
	void Start () {
		// With more than one tagged object this one destroys itself; only a lone object becomes
		// the instance.
		GameObject[] destroyobj = GameObject.FindGameObjectsWithTag("EnterFrameController");
		if (destroyobj.Length > 1) {
			foreach (GameObject g in destroyobj) {
				if (g != this.gameObject) {
					Destroy(this.gameObject);
				}
			}
		} else {
			instance = this;
		}
	}
	
	public static EnterFrameController getInstance(){
		return instance;
	}

	public static void AddEnterframe(System.Action f){
		dictfunc[f] = f;
	}

	public static void removeEnterframe(System.Action f){
		dictfunc.Remove (f);
	}

	public static void markAsRemovalFunc(System.Action f){
		dictremoval[f] = f;
	}

	public static void execute(){
		//removal
		foreach (KeyValuePair<System.Action,System.Action> pair in dictremoval) {
			removeEnterframe(pair.Value);
		}


		if (dictfunc.Count > 0) {
			// Iterates a copy so callbacks may add or remove entries during the loop.
			List<System.Action> list = new List<System.Action>(dictfunc.Values);
			foreach (System.Action func in list) {
				func();
			}
			
			foreach (KeyValuePair<System.Action,System.Action> pair in dictremoval) {
				removeEnterframe(pair.Value);
			}
			dictremoval.Clear();
		}
	}
	
	void LateUpdate () {
		if (dictfunc.Count > 0) {
			execute();
		}
	}

	public static void DelayedCall(System.Action func, float time){
		System.Action hoge = null;
		float t = time;
		bool fired = false;
		// Counts down by Time.deltaTime each frame, calls func once after going below zero, then
		// marks itself for removal at the end of that run.
		hoge = () => {
			t -= Time.deltaTime;
			if(t < 0 && !fired){
				func();
				fired = true;
				markAsRemovalFunc(hoge);
			}
		};
		AddEnterframe(hoge);
	}
}
