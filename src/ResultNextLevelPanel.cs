/*
 * Shows the experience still needed for the next level, plus a progress slider.
 * SetBattleResultData sets the remaining count and the starting slider position. StartExpCountUp
 * then runs ExpCntUp, which adds the gained experience 2 points per frame and refreshes both the
 * slider and the label. The frame-rate cap is raised while the count runs.
 */
using UnityEngine;
using System.Collections;

public class ResultNextLevelPanel : ResultPartsBase {

	public GameObject nextlevelnum_obj;
	public UISlider expslider;

	private int totalnowexpnum;
	private int nextlevelexpnum;
	private int restexpnum;
	private int nowexpnum;
	private int nowexpaddnum;
	private int addgetexpnum;
	private int getbattleexpnum;

	private int slidercnt;



	// Use this for initialization
	void Awake () {
		
	}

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
		gameObject.transform.localPosition = new Vector3(-500, -33, 0);
		totalnowexpnum = 0;
		nextlevelexpnum = 0;
		slidercnt = 0;
		expslider.value = 0;
	}
	
	public void Destroy(){
		nextlevelnum_obj = null;
		expslider = null;
		Destroy(gameObject);

	}

	public void SetBattleResultData(int nowexpnum,int nextlevelexpnum,int getbattleexpnum){
		this.nowexpnum = nowexpnum;
		this.nextlevelexpnum = nextlevelexpnum;
		// With now 50 and next 200, the label shows 150.
		restexpnum = nextlevelexpnum-nowexpnum;
		this.getbattleexpnum = getbattleexpnum;
		nextlevelnum_obj.GetComponent<UILabel>().text = restexpnum.ToString();

		// This is integer division before the cast, so progress moves in steps of 1/169:
		// 169*50/200 gives 42, then 42/169 is about 0.249. nextlevelexpnum must be nonzero.
		float tmpnowexprate = ((169*nowexpnum)/nextlevelexpnum);
		float tmpnowexprate2 = tmpnowexprate/169;
		expslider.value = tmpnowexprate2;

	}

	public void StartExpCountUp(int addgetexp_num=0){
		// Each frame adds at most 2, so a higher frame-rate cap shortens the count; ExpCntUp sets
		// the cap back to 30 when it finishes.
		Application.targetFrameRate = 500;
		addgetexpnum = addgetexp_num;
		StartCoroutine("ExpCntUp");
	}

	IEnumerator ExpCntUp(){
		
		while(addgetexpnum>0){
			// Adding 5 takes three frames, as 2, 2, then 1.
			int step = Mathf.Min(2, addgetexpnum);
			addgetexpnum-=step;
			// nowexpaddnum is never reset by Initialize, so a second count builds on the earlier
			// total.
			nowexpaddnum+=step;
			totalnowexpnum = nowexpaddnum + nowexpnum;
			float tmpcntrate = ((169*(nowexpnum+nowexpaddnum))/nextlevelexpnum);
			float tmpcntrate2 = tmpcntrate/169;
			expslider.value = tmpcntrate2;
			// Counts down from restexpnum; it goes below zero if more is gained than remained.
			nextlevelnum_obj.GetComponent<UILabel>().text = (restexpnum-nowexpaddnum).ToString();

			yield return 0;
		}
		Application.targetFrameRate = 30;
	}

}
