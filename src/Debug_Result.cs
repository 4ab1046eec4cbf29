/*
 * When GameResultScene is the loaded level, hooks the result controller's load event to its
 * viewWillAppear and starts its debug initialization. In every case, Start then destroys this
 * component and its object.
 */
using UnityEngine;

public class Debug_Result : MonoBehaviour {

	public GameResultViewController gameresultcontroller;


	public GameObject UI_Root;
	public GameObject Panel;

	private bool isfirst;

	// Use this for initialization
	void Start () {
	

		print ("GameResultScene : Start" );

		// Outside that scene the controller is left untouched.
		if( Application.loadedLevelName == "GameResultScene"){

			gameresultcontroller.onCompleteDidLoad += gameresultcontroller.viewWillAppear;
			gameresultcontroller.Debug_Result_Initialize();

		}

		Object.Destroy(this);
		Object.Destroy(this.gameObject);

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Delete_BattleResultComponent(){

		// The first call destroys through the field. Later calls reach the controller through
		// GetComponent and then clear the field.
		if( isfirst == false ){
			isfirst = true;
			gameresultcontroller.ObjectDestroy();
		}else{
		
			this.gameresultcontroller.GetComponent<GameResultViewController>().ObjectDestroy();
			this.gameresultcontroller = null;
		}


	}

	public void Create_BattleResultComponent(){

	}

}
