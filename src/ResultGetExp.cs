/*
 * Counts the experience label up over successive frames. StartGetExpCountUp stores the target and
 * starts ExpCntDown by name. Each frame ExpCntDown adds 2 to cntnum, clamps it to the target and
 * shows it. Initialize resets the label and cntnum.
 */
using UnityEngine;
using System.Collections;

public class ResultGetExp : ResultPartsBase {
	
	public GameObject expnum;

	private int getexpnum;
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
		expnum.GetComponent<UILabel>().text = "00000";
		gameObject.transform.localPosition = new Vector3(-151, 53, 0);
		// cntnum is reset only here, so a second count-up without Initialize continues from the
		// last value.
		cntnum = 0;
		
	}
	
	public void Destroy(){
		expnum = null;
		Destroy(gameObject);
	}
	
	public void SetExpNum(int getexpnum){
		// Writes the label directly and leaves cntnum unchanged.
		expnum.GetComponent<UILabel>().text = getexpnum.ToString();
	}

	public void StartGetExpCountUp(int getexp_num=0){
		getexpnum = getexp_num;
		StartCoroutine("ExpCntDown");
	}
	
	IEnumerator ExpCntDown(){
		
		// A target of 5 shows 2, 4, then 5 over three frames; a target of 0 or less shows nothing.
		while(cntnum<getexpnum){
			yield return 0;
			cntnum+=2;
			if(cntnum>getexpnum){
				cntnum = getexpnum;
			}
			
			expnum.GetComponent<UILabel>().text = cntnum.ToString();
		}
	}
	
}
