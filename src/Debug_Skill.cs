/*
 * Shows a skill's name, needed command and needed combo count on three labels, through write-only
 * properties.
 */
using UnityEngine;

public class Debug_Skill : MonoBehaviour {
	
	public GameObject skillName;
	public GameObject skillNeedCommand;
	public GameObject skillNeedcomboNum;
	
	private string _skill_name;
	private string _skill_needcommand;
	private string _skill_needcombonum;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each setter stores the text and copies it at once to the UILabel on its GameObject, so that
	/// object must carry a UILabel.
	/// </summary>
	public string skill_name{
		set{
			_skill_name = value;
			skillName.GetComponent<UILabel>().text = _skill_name;
		}
	}
	
	public string skill_needcommand{
		set{
			_skill_needcommand = value;
			skillNeedCommand.GetComponent<UILabel>().text = _skill_needcommand;
		}
	}
	
	public string skill_needcombonum{
		set{
			_skill_needcombonum = value;
			skillNeedcomboNum.GetComponent<UILabel>().text = _skill_needcombonum;
		}
	}
}
