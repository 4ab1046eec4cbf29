/*
 * Shows current and maximum stamina labels. Each property setter stores its value and writes it to
 * its label. Initialize only moves the panel to (-600, -40) and leaves both labels as they are.
 */
using UnityEngine;

public class MaxStamina : ResultPartsBase {
	
	public GameObject MaxStaminaNum;
	public GameObject CurrentStaminaNum;
	
	private int _currentstamina;
	private int _maxstamina;
	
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
		
		gameObject.transform.localPosition = new Vector3(-600f, -40, 0);
	}
	
	public void Destroy(){
		// Only MaxStaminaNum is cleared; CurrentStaminaNum keeps its reference.
		MaxStaminaNum = null;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Write-only: the value is shown and logged but cannot be read back.
	/// </summary>
	public int currentstamina{
		set{_currentstamina = value;
			CurrentStaminaNum.GetComponent<UILabel>().text = _currentstamina.ToString();
			print  ("スタミナ = "+_currentstamina);
		}
	}
	
	
	public int maxstamina{
		get{ return _maxstamina;}
		set{_maxstamina = value;
			
			MaxStaminaNum.GetComponent<UILabel>().text = _maxstamina.ToString();
		}
	}
}
