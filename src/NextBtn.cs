using UnityEngine;

public class NextBtn : ResultPartsBase {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// This only records the position and hides the sprite and its direct children. It never moves
	/// the button.
	/// </summary>
	public void InitSet(){
		InitSetting(gameObject);
		Initialize();
		
	}
	
	public void Initialize(){
	}

}
