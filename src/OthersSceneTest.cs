/*
 * Runs only in OthersScene: it chains the chosen ViewController's load and appear callbacks onto
 * RootManager's init, starts RootManager, then destroys itself.
 */
using UnityEngine;

public class OthersSceneTest : MonoBehaviour
{

	public ViewController testtarget;
	
    void Start()
    {
        // Invoke with zero delay runs Init from Invoke rather than directly inside Start.
        Invoke("Init", 0);
    }

	void Init()
	{
		// In any other scene the harness removes its component and GameObject and wires nothing.
		if( Application.loadedLevelName != "OthersScene")
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}

		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		root.onInitComplete += testtarget.viewDidLoad;	// 選択したテストのVCのviewDidLoadを呼ぶ
		testtarget.onCompleteDidLoad += testtarget.viewWillAppear;	// WillApperを呼ぶ
		testtarget.onCompleteWillAppear += testtarget.viewDidAppear;		// DidApperを呼ぶ
		root.Initialize();

		testtarget = null;

		Destroy(this);
		Destroy(this.gameObject);
	}
}
