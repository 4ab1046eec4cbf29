using UnityEngine;

public class IconSceneCallDebuBtn : MonoBehaviour {
    /// <summary>
    /// Needs a RootManager object. It pushes the view named "Test_IconManagerScene".
    /// </summary>
    void OnClick () {    
        print("OnClick");
        RootManager r = GameObject.Find("RootManager").GetComponent<RootManager>();
        r.navigation.PushViewController("Test_IconManagerScene");

    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
