using UnityEngine;

public class FPSCounter : MonoBehaviour {
	private int count = 0;
	private float timestart;
	private float timeConsume;
	public UILabel label_fps;

	// Use this for initialization
	void Start () {
		timestart = Time.time;
	}

	// Update is called once per frame
	void Update () {
		count++;
		float curTime = Time.time;
		// Counts frames over at least one second: 58 frames in 1.01 s shows "FPS:58".
		if((curTime - timestart) >= 1.0f){
			label_fps.text = "FPS:"+count;
			timestart = curTime;
			count = 0;
		}
	}
}
