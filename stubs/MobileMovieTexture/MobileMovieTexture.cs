// Stand-in for the mobile movie texture plug-in's player (see DESIGN.md): a movie plays for a fixed simulated time, then raises onFinished.
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour {

	public delegate void OnFinished (MobileMovieTexture sender);

	public event OnFinished onFinished;

	public string m_path;

	// Every stand-in movie lasts this many simulated seconds.
	const float MovieLength = 3f;

	bool playing;
	float playTime;

	public void Initialize () {
		playing = false;
		playTime = 0f;
	}

	public void Play () {
		Debug.Log ("MobileMovieTexture: play " + m_path);
		playing = true;
		playTime = 0f;
	}

	public void Stop () {
		playing = false;
		playTime = 0f;
	}

	void Update () {
		if (!playing) {
			return;
		}
		playTime += Time.deltaTime;
		if (playTime >= MovieLength) {
			playing = false;
			if (onFinished != null) {
				onFinished (this);
			}
		}
	}
}
