/*
 * Returns the fixed local positions of enemies for a fight with 1, 2 or 3 enemies. Any other count
 * gives an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyLayoutData : MonoBehaviour {

	public EnemyLayoutData(){}
	
	public static List<Vector3> GetEnemyPotisions ( int enemyNum){
		
		List<Vector3> vecs = new List<Vector3>();
		
		
		if(enemyNum== 1){
			vecs.Add(new Vector3(-50,37,0));
		}
		if(enemyNum== 2){
			vecs.Add(new Vector3(-50,37,0));
			vecs.Add(new Vector3(-109,52,0));
			
		}
		if(enemyNum== 3){
			// The two positions used for two enemies come second and third here, after a new front
			// slot.
			vecs.Add(new Vector3(16,50,0));
			vecs.Add(new Vector3(-50,37,0));
			vecs.Add(new Vector3(-109,52,0));
		}
		
		return vecs;
	}
}
