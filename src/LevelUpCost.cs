/*
 * Shows the cost increase in a result panel. Setting upcostnum stores the value and writes it to
 * the UpCost label.
 */
using UnityEngine;

public class LevelUpCost : ResultPartsBase {

	public GameObject UpCost;

	private int _upcostnum;

	private bool _targetRecorded;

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
		
		// Captures the slide-in target only on the first call, while the object is still at its
		// placed position; a later capture would record (-500, 114) instead.
		if(!_targetRecorded){
			InitSetting(gameObject);
			_targetRecorded = true;
		}
		gameObject.transform.localPosition = new Vector3(-500, 114, 0);
		UpCost.GetComponent<UILabel>().text = "0";
	}
	
	public void Destroy(){
		UpCost = null;
		Destroy(gameObject);
	}

	public int upcostnum{
		get{ return _upcostnum;}
		set{_upcostnum = value;
			
			UpCost.GetComponent<UILabel>().text = _upcostnum.ToString();
		}
	}
	
}
