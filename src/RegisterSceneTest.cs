/*
 * One second after start, and only in the scene named RegisterScene, chains the root's
 * initialisation into the register controller's load, appear and did-appear steps, then removes
 * itself.
 */
using UnityEngine;

public class RegisterSceneTest : MonoBehaviour {
	private void Start() {
		Invoke("initialize", 1f);
	}

	private void Update() {

	}

	private void initialize() {
		if (Application.loadedLevelName.Equals("RegisterScene")) {
			RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
			RegisterViewController registerVC = GameObject.Find("RegisterViewController").GetComponent<RegisterViewController>();
			root.onInitComplete += registerVC.viewDidLoad;
			registerVC.onCompleteDidLoad += registerVC.viewWillAppear;
			registerVC.onCompleteWillAppear += registerVC.viewDidAppear;

			root.Initialize();
		}

		Destroy(this);
		Destroy(gameObject);
	}
}
