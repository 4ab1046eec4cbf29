/*
 * Result panel for skill bonus counts and bonus coins. Each property setter stores its value and
 * writes it to the matching label. InitSet captures the placed position before Initialize hides
 * the OK button and parks the panel at (-400, -283). SetBtn shows or hides the OK button.
 */
using UnityEngine;

public class ResultSkillPanel : ResultPartsBase {

	public GameObject okbtn1_obj;
	public GameObject greatcnt_obj;
	public GameObject goodcnt_obj;
	public GameObject finishcnt_obj;
	public GameObject addcoin_obj;

	/// <summary>
	/// These backing fields are public, so writing them directly skips the label update the
	/// properties perform.
	/// </summary>
	public int _skillgreatcnt;
	public int _skillgoodcnt;
	public int _skillfinishcnt;
	public int _bonuscoinnum;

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
		okbtn1_obj.SetActive(false);

		gameObject.transform.localPosition = new Vector3(-400, -283, 0);

	}
	
	public void Destroy(){
		Destroy(gameObject);
	}

	public void SetSkillBonus(){

	}

	public void SetBtn(bool type){
		// true shows the OK button and false hides it.
		if(type){
			okbtn1_obj.SetActive(true);
		}else{
			okbtn1_obj.SetActive(false);
		}
	}


	public int skillgreatcnt{
		get{ return  _skillgreatcnt;}
		set{_skillgreatcnt = value;
			greatcnt_obj.GetComponent<UILabel>().text = _skillgreatcnt.ToString();
		}
	}
	
	public int skillgoodcnt{
		get{ return  _skillgoodcnt;}
		set{_skillgoodcnt = value;
			goodcnt_obj.GetComponent<UILabel>().text = _skillgoodcnt.ToString();
		}
	}
	
	/// <summary>
	/// Write-only, like bonuscoinnum: the value is shown but has no getter.
	/// </summary>
	public int skillfinishcnt{
		set{_skillfinishcnt = value;
			finishcnt_obj.GetComponent<UILabel>().text = _skillfinishcnt.ToString();
		}
	}
	
	public int bonuscoinnum{
		set{_bonuscoinnum = value;
			addcoin_obj.GetComponent<UILabel>().text = _bonuscoinnum.ToString();
		}
	}

}
