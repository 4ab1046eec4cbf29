/*
 * Home view that wires up the header and footer and, every time it appears, immediately pushes the
 * quest scene. Its hierarchy level is set to 1 in Awake, before any Start runs.
 */
using UnityEngine;

public class HomeViewController : ViewController {
    public GameObject contents;
    public GameObject menu;
    public HeaderController header;
    public FooterController footer;
    public UITexture shrine;

    void Awake() {
        hierarchy = 1;
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Header and footer set their own root in their Start, so this must run after those.
    /// </summary>
    public void Initialize() {
        root = GameObject.Find("RootManager").GetComponent<RootManager>();
        header.Initialize();
        footer.Initialize();
    }

    public override void viewDidLoad() {
        base.viewDidLoad();
    }

    public override void viewWillAppear() {
        base.viewWillAppear();
    }

    public override void viewDidAppear() {
        base.viewDidAppear();
        root.navigation.PushViewController("QuestScene");
    }

    public override void viewWillDisappear() {
        base.viewWillDisappear();
    }

    public override void viewDidDisappear() {
        base.viewDidDisappear();
    }

    public override void viewDidUnload() {
        base.viewDidUnload();
    }
}
