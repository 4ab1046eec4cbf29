/*
 * Counts the coin label up over successive frames. StartGetCoinCountUp stores the target and
 * starts CoinCntUp by name. Each frame CoinCntUp adds 2 to cntnum, clamps it to the target and
 * shows it. Initialize resets the label and cntnum.
 */
using UnityEngine;
using System.Collections;

public class ResultGetCoin : ResultPartsBase {

	public GameObject coinnum;

	private int getcoinnum;
	private int cntnum;

	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void InitSet(){
		InitSetting(gameObject);
		Initialize();
		
	}

	public void Initialize(){
		coinnum.GetComponent<UILabel>().text = "00000";
		gameObject.transform.localPosition = new Vector3(-150, 99, 0);
		// cntnum is reset only here, so a second count-up without Initialize continues from the
		// last value.
		cntnum = 0;

	}
	
	public void Destroy(){
		coinnum = null;
		Destroy(gameObject);
	}

	public void SetCoinNum(int getcoinnum){
		// Writes the label directly and leaves cntnum unchanged.
		coinnum.GetComponent<UILabel>().text = getcoinnum.ToString();
	}

	public void StartGetCoinCountUp(int getcoin_num=0){
		getcoinnum = getcoin_num;
		StartCoroutine("CoinCntUp");
	}

	IEnumerator CoinCntUp(){
		
		// A target of 5 shows 2, 4, then 5 over three frames; a target of 0 or less shows nothing.
		while(cntnum<getcoinnum){
			yield return 0;
			cntnum+=2;
			if(cntnum>getcoinnum){
				cntnum = getcoinnum;
			}
			
			coinnum.GetComponent<UILabel>().text = cntnum.ToString();
		}
	}
	

}
