/*
 * References the labels and controls of a serial-code panel and lets callers switch its input on
 * or off as a group.
 */
using UnityEngine;

public class OthersSerialCodePanelController : MonoBehaviour {

	public UILabel  title_txt;
	public UILabel  message_txt;
	public UILabel  serialcode_txt;

	public GameObject sendbtn_obj;
	public GameObject serialInput_obj;
	public GameObject closebtn_obj;

	void Awake (){

	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// True enables and false disables the BoxCollider on the send button, serial input and close
	/// button together; each object must carry a BoxCollider, since GetComponent returns null and
	/// the assignment then throws.
	/// </summary>
	public void SetBtn(bool type){
		if( type )
		{
			sendbtn_obj.GetComponent<BoxCollider>().enabled = true;
			serialInput_obj.GetComponent<BoxCollider>().enabled = true;
			closebtn_obj.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			sendbtn_obj.GetComponent<BoxCollider>().enabled = false;
			serialInput_obj.GetComponent<BoxCollider>().enabled = false;
			closebtn_obj.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
