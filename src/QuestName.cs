using UnityEngine;

public class QuestName : ResultPartsBase {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// The slide-in target is captured here, before Initialize moves the title off to the left.
	/// </summary>
	public void InitSet(){
		InitSetting(gameObject);
		Initialize();
		
	}
	
	public void Initialize(){
		
		gameObject.transform.localPosition = new Vector3(-600, 219, 0);

	}
	
	public void ObjectDestroy(){
		ObjectDestory();
		Destroy(this);
		Destroy(gameObject);
	}
}
