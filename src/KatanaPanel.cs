/*
 * Holds a row of GetTakaraBox slots. InitSet first records the panel's placed position as
 * target_vec, and Reset then parks the panel at (600, -154). CreateTakaraIcon instantiates
 * takaraboxmaxnum boxes as children and initializes each one. VisibleState either returns the
 * panel to target_vec or moves it far off screen at x 3000.
 */
using UnityEngine;
using System.Collections.Generic;

public class KatanaPanel : ResultPartsBase {

	public GetTakaraBox takarabox_prefab;
	public int takaraboxmaxnum = 10;

	public List<GetTakaraBox> takaraicon_list = new List<GetTakaraBox>();



	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitSet(){
		InitSetting(gameObject);
		// Must follow InitSetting, which needs to capture the placed position before Reset moves
		// the panel.
		Initialize();

	}

	public void Initialize(){
		Reset();

	}
	public void Reset(){
		gameObject.transform.localPosition = new Vector3(600f, -154, 0);
	}

	public void ObjectDestroy(){
		ObjectDestory();
		for(int i=0;i<takaraicon_list.Count;i++){
			GetTakaraBox tmpbox = takaraicon_list[i];
			// This removes only the GetTakaraBox component; the box objects go when this
			// gameObject is destroyed below.
			Destroy(tmpbox);
		}
		takaraicon_list.Clear();
		// The list is nulled, so CreateTakaraIcon must not be called afterwards.
		takaraicon_list=null;
		Destroy(this);
		Destroy(gameObject);
	}


	public void CreateTakaraIcon(){
		
		for(int i=0;i<takaraboxmaxnum;i++){
			GetTakaraBox takaraicon = (GetTakaraBox)Instantiate(takarabox_prefab, new Vector3(0,0,0), Quaternion.identity);
			takaraicon.transform.parent = gameObject.transform;
			takaraicon.transform.localScale =  new Vector3(1f,1f,1f);
			// Slot i sits at x = -224 + 50i, so the default 10 slots span x -224 to 226.
			takaraicon.transform.localPosition =  new Vector3(-224f+i*50f,0,0);
			takaraicon.Initialize();
			takaraicon_list.Add(takaraicon);
		}

	}

	public void VisibleState(bool type){
		if(type){
			gameObject.transform.localPosition = target_vec;
		}else{
			gameObject.transform.localPosition = new Vector3(3000,0,0);
		}
	}

}
