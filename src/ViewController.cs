/*
 * Base class for screens and dialogs: each lifecycle method raises its matching completion event
 * if anything is subscribed, so a caller can chain steps by starting the next one in a handler.
 * Subclasses may delay the base call, so an event fires only when its step has really finished,
 * such as after an animation. viewDidUnload raises its event and then removes every subscriber.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    /** Protocol */

    public delegate void onCompleteDelegate();

    /** Hierarchy */

    public int hierarchy
    {
        get;
        protected set;
    }

    /// <summary>
    /// Assigned only by subclasses, and readable by any caller.
    /// </summary>
    public RootManager root
    {
        get;
        protected set;
    }

    /* event */

    public event onCompleteDelegate onCompleteDidLoad;
    public event onCompleteDelegate onCompleteWillAppear;
    public event onCompleteDelegate onCompleteDidAppear;
    public event onCompleteDelegate onCompleteWillDisappear;
    public event onCompleteDelegate onCompleteDidDisappear;
    public event onCompleteDelegate onCompleteDidUnload;
    public event onCompleteDelegate onCompleteBackToTop;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void viewDidLoad()
    {
        if (this.onCompleteDidLoad != null)
        {
            onCompleteDidLoad();
        }
    }

    public virtual void viewWillAppear()
    {
        if (this.onCompleteWillAppear != null)
        {
            onCompleteWillAppear();
        }
    }

    public virtual void viewDidAppear()
    {
        if (this.onCompleteDidAppear != null)
        {
            this.onCompleteDidAppear();
        }
    }

    public virtual void viewWillDisappear()
    {
        if (this.onCompleteWillDisappear != null)
        {
            onCompleteWillDisappear();
        }
    }

    public virtual void viewDidDisappear()
    {
        // The object is deactivated before the event is raised, so handlers see it inactive.
        gameObject.SetActive(false);

        if (this.onCompleteDidDisappear != null)
        {
            onCompleteDidDisappear();
        }
    }

    public virtual void viewDidUnload()
    {
        if (this.onCompleteDidUnload != null)
        {
            onCompleteDidUnload();
        }

        // Clearing after the event still lets the unload handler run, and leaves no handlers
        // attached if the view is loaded again.
        ClearAllDelegate();
    }

    public virtual void backToTop()
    {
        if (this.onCompleteBackToTop != null)
        {
            onCompleteBackToTop();
        }
    }

    /* delegate */

    public void ClearAllDelegate()
    {
        // Sets all seven events to null and so removes every subscriber at once; the null checks
        // skip only assignments that would change nothing.
        if (this.onCompleteDidLoad != null)
        {
            this.onCompleteDidLoad = null;
        }

        if (this.onCompleteWillAppear != null)
        {
            this.onCompleteWillAppear = null;
        }

        if (this.onCompleteDidAppear != null)
        {
            this.onCompleteDidAppear = null;
        }

        if (this.onCompleteWillDisappear != null)
        {
            this.onCompleteWillDisappear = null;
        }

        if (this.onCompleteDidDisappear != null)
        {
            this.onCompleteDidDisappear = null;
        }

        if (this.onCompleteDidUnload != null)
        {
            this.onCompleteDidUnload = null;
        }

        if (this.onCompleteBackToTop != null)
        {
            this.onCompleteBackToTop = null;
        }
    }
}
