/*
 * Shows current and maximum cost labels. Each property setter stores its value and writes it to
 * its label. Initialize parks the panel at (-600, 0) and resets only the maximum label to 0.
 */
using UnityEngine;

public class MaxCost : ResultPartsBase {

	public GameObject MaxCostNum;
	public GameObject CurrentCostNum;

	private int _currentcost;
	private int _maxcost;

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
		
		gameObject.transform.localPosition = new Vector3(-600f, 0, 0);
		MaxCostNum.GetComponent<UILabel>().text = "0";
	}
	
	public void Destroy(){
		// Only MaxCostNum is cleared; CurrentCostNum keeps its reference.
		MaxCostNum = null;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Write-only: the value is shown and logged but cannot be read back.
	/// </summary>
	public int currentcost{
		set{_currentcost = value;
			CurrentCostNum.GetComponent<UILabel>().text = _currentcost.ToString();
			print  ("コスト = "+_currentcost);
		}
	}
	

	public int maxcost{
		get{ return _maxcost;}
		set{_maxcost = value;
			
			MaxCostNum.GetComponent<UILabel>().text = _maxcost.ToString();
		}
	}

}
