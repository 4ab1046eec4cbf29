using UnityEngine;

public class LevelUpStamina : ResultPartsBase {

	public GameObject UpStamina;

	private int _upstaminanum;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// InitSetting records the editor position as the slide-in target before Initialize moves the
	/// panel off to the left.
	/// </summary>
	public void InitSet(){
		InitSetting(gameObject);
		Initialize();
		
	}
	
	public void Initialize(){
		
		gameObject.transform.localPosition = new Vector3(-500, 70, 0);
		UpStamina.GetComponent<UILabel>().text = "0";
	}
	
	public void Destroy(){
		UpStamina = null;
		Destroy(gameObject);
	}
	

	
	public int upstaminanum{
		get{ return _upstaminanum;}
		set{_upstaminanum = value;
			
			// The label is refreshed on every assignment, so the UpStamina reference is needed
			// until Destroy.
			UpStamina.GetComponent<UILabel>().text = _upstaminanum.ToString();
		}
	}
}
