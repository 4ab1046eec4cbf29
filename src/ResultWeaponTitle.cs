using UnityEngine;

public class ResultWeaponTitle : ResultPartsBase {
	
	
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
	
	/// <summary>
	/// Sets the start point after InitSetting has stored the slide-in target.
	/// </summary>
	public void Initialize(){
		gameObject.transform.localPosition = new Vector3(-219f, 355f, 0);
	}

}
