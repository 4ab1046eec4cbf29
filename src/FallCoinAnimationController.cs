/*
 * Animates a coin sprite falling onto goalposition with gravity and bounces in LateUpdate while
 * isPlaying is set. When the rebound dies out it activates the linked CoinController, leaves the
 * static members list and hands its object back to GameManager through set_instance_fall.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FallCoinAnimationController: MonoBehaviour
{
	public float vely = -0.9f;
	public bool isPlaying;
	public bool isPlus;
	private ActionType num_drop = ActionType.GEKI;
	public DropSprite sprite;
	public Vector3 startpositon;
	public Vector3 goalposition;

	public CoinController block;
	
	public static List<FallCoinAnimationController> members = new List<FallCoinAnimationController>();
	
	/// <summary>
	/// Set isPlus first, as it selects the "_plus" sprite; this also rerolls the start speed to
	/// between -13.9 and -14.8.
	/// </summary>
	public void set_dropnum(ActionType i){
		num_drop = i;
		if (i == ActionType.ZAN) {
			if(isPlus){
				sprite.spriteName = "drop_2_plus";
			}else{
			sprite.spriteName = "drop_2";
			}
		} else if (i == ActionType.TOTSU) {
			if(isPlus){
				sprite.spriteName = "drop_1_plus";
			}else{
				sprite.spriteName = "drop_1";
			}
		} else if (i == ActionType.SAI) {
			if(isPlus){
				sprite.spriteName = "drop_3_plus";
			}else{			
				sprite.spriteName = "drop_3";
			}
		} else if (i == ActionType.GEKI) {
			if(isPlus){
				sprite.spriteName = "drop_4_plus";
			}else{			
				sprite.spriteName = "drop_4";
			}
		} else if (i == ActionType.MEI) {
			if (this.isPlus) {
				this.sprite.spriteName = "drop_5_plus";
			} else {			
				this.sprite.spriteName = "drop_5";
			}
		}
		vely = -13.9f - 0.1f*UnityEngine.Random.Range(0,10);
	}
	
	public ActionType get_dropnum(){
		return num_drop;
	}

	void Awake ()
	{
		vely = -13.9f - 0.1f*UnityEngine.Random.Range(0,10);

	}

	void Start(){
		members.Add(this);
	}
	
	void LateUpdate(){
		if (!isPlaying) {
			return;
		}
		
		// Gravity 3.5 and damping 0.998 per frame; passing goalposition.y snaps there and rebounds
		// at 0.24 of the speed, so -20 becomes 4.8, and the fall finishes once the rebound is
		// under 1.5.
		vely -= 3.5f;
		vely *= 0.998f;
		Vector3 p = transform.localPosition;
		p.y += vely;
		
		if (p.y < goalposition.y) {
			vely *= -0.24f;
			p.y = goalposition.y;
			
			if (Mathf.Abs(vely) < 1.5) {
				if (block != null) {
					block.gameObject.SetActive(true);
					block = null;
				}
				members.Remove(this);
				isPlaying = false;
				GameManager.getInstance().set_instance_fall(this.gameObject);
			}
		}
		if (isPlaying) {
			transform.localPosition = p;
		}
	}


	void OnDestroy(){
		block = null;
	}

}
