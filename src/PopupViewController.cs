/*
 * A view controller whose lifecycle overrides only forward to the base class; in Start it records
 * the object's parent in defaultParent.
 */
using UnityEngine;

public class PopupViewController : ViewController
{
    public Transform defaultParent;

    // Use this for initialization
    void Start()
    {
        // Captured in Start, so it holds the parent the object had when it first became active.
        defaultParent = gameObject.transform.parent;
    }
    	
    // Update is called once per frame
    void Update()
    {
    }

    public override void viewDidLoad()
    {
        base.viewDidLoad();
    }

    public override void viewWillAppear()
    {
        base.viewWillAppear();
    }

    public override void viewDidAppear()
    {
        base.viewDidAppear();
    }

    public override void viewWillDisappear()
    {
        base.viewWillDisappear();
    }

    public override void viewDidDisappear()
    {
        base.viewDidDisappear();
    }

    public override void viewDidUnload()
    {
        base.viewDidUnload();
    }
}
