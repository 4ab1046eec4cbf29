/*
 * Drives the tutorial through a chain of steps. Once the root reports initialisation, it waits one
 * second, starts the tutorial and walks the 100 steps. Each step logs the current stepId and hands
 * the next step to tutorial.Next as its callback.
 */
using UnityEngine;

public class TutorialManagerTest : MonoBehaviour {
	private TutorialManager tutorial;

	private void Start() {
		// The steps read the player's data: signed in first.
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		// The one second delay is counted from the root's completion, not from Start.
		root.onInitComplete += () => Invoke("initialize", 1f);
		root.Initialize();
	}

	private void Update() {

	}

	private void initialize() {
		tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		tutorial.Initialize();
		tutorial.Next(200, null);
		step100();
	}

	private void step100() {
		Debug.Log("step100 : " + tutorial.stepId);
		tutorial.Next(step103);
	}

	private void step103() {
		Debug.Log("step103 : " + tutorial.stepId);
		tutorial.Next(step104);
	}

	private void step104() {
		Debug.Log("step104 : " + tutorial.stepId);
		tutorial.Next(step105);
	}

	private void step105() {
		Debug.Log("step105 : " + tutorial.stepId);
		tutorial.Next(step106);
	}

	private void step106() {
		Debug.Log("step106 : " + tutorial.stepId);
		tutorial.Next(step107);
	}

	private void step107() {
		Debug.Log("step107 : " + tutorial.stepId);
		tutorial.Next(step108);
	}

	private void step108() {
		Debug.Log("step108 : " + tutorial.stepId);
		tutorial.Next(step109);
	}

	private void step109() {
		// Last step of the 100 chain: hides the pointer arrow and passes null, so no further step
		// is queued.
		tutorial.HidePointArrow();
		tutorial.Next(null);
	}

	private void step200() {
		Debug.Log("step200 : " + tutorial.stepId);
		tutorial.Next(step203);
	}

	private void step203() {
		Debug.Log("step203 : " + tutorial.stepId);
		tutorial.Next(step204);
	}

	private void step204() {
		Debug.Log("step204 : " + tutorial.stepId);
		tutorial.Next(step205);
	}

	private void step205() {
		Debug.Log("step205 : " + tutorial.stepId);
		tutorial.Next(step206);
	}

	private void step206() {
		Debug.Log("step206 : " + tutorial.stepId);
		tutorial.Next(step207);
	}

	private void step207() {
		// Ends the 200 chain the same way, hiding the arrow and queuing nothing further.
		tutorial.HidePointArrow();
		tutorial.Next(null);
	}
}
