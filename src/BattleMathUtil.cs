/*
 * Shuffles the list in place by swapping two random indices Count times, then returns the same
 * list. An empty list is returned unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class BattleMathUtil : MonoBehaviour {


	public static List<int> ShuffleIntAry(List<int> list){
		
		for (int n = 0; n < list.Count; n++){
			int i = UnityEngine.Random.Range(0, list.Count);
			int k = UnityEngine.Random.Range(0, list.Count);
			
			int tmp = list[i];
			list[i] = list[k];
			list[k] = tmp;
		}
		
		return list;
	}
	
}
