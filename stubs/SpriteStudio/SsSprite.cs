// Stand-in for the SpriteStudio player's sprite component (see DESIGN.md): plays its animation's frames over simulated time.
// _endAnimeFrame: the play range's last frame as the scene held it (0: the animation's own last frame).
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(Renderer))]
public class SsSprite : MonoBehaviour {

	public delegate void AnimationCallback (SsSprite sprite);

	/// <summary>Called when the last of PlayCount plays ends (never when PlayCount is 0, which loops).</summary>
	public AnimationCallback AnimationFinished;

	public float _animeFrame;
	public int _startAnimeFrame;
	public int _endAnimeFrame;
	public bool PlayAtStart = true;
	public int PlayCount = 1;
	public Vector3 Scale = Vector3.one;

	SsAnimation animation;
	List<SsPart> parts = new List<SsPart> ();
	bool playing, finished;
	int playedCount;
	int lastFrame = -1;
	int changes;

	/// <summary>The animation played; a sprite given none plays the one its prefab held, named after its object.</summary>
	public SsAnimation Animation {
		get {
			if (animation == null) {
				animation = new SsAnimation (gameObject.name);
			}
			return animation;
		}
		set {
			if (value != animation) {
				parts = new List<SsPart> ();
			}
			animation = value;
			changes++;
			_startAnimeFrame = 0;
			_endAnimeFrame = 0;
			_animeFrame = 0f;
			lastFrame = -1;
			playedCount = 0;
			finished = false;
			playing = PlayAtStart && value != null;
		}
	}

	public float AnimFrame {
		get { return _animeFrame; }
		set {
			_animeFrame = value;
			finished = false;
			lastFrame = (int)Math.Floor (value) - 1;
		}
	}

	public int StartFrame {
		get { return _startAnimeFrame; }
		set { _startAnimeFrame = value; }
	}

	int EndFrame {
		get { return _endAnimeFrame > 0 ? _endAnimeFrame : Animation.EndFrame; }
	}

	void Awake () {
		parts = new List<SsPart> ();
	}

	void Start () {
		if (PlayAtStart && !playing) {
			Play ();
		}
	}

	/// <summary>Plays on from the current frame (from StartFrame when the last play had ended).</summary>
	public void Play () {
		if (Animation == null) {
			return;
		}
		if (finished || _animeFrame > EndFrame) {
			AnimFrame = StartFrame;
		}
		playedCount = 0;
		playing = true;
	}

	public void Pause () {
		playing = false;
	}

	public bool IsPlaying () {
		return playing;
	}

	/// <summary>Brings the sprite to its current frame, kept within the animation, whether playing or not.</summary>
	public void UpdateAlways () {
		if (Animation == null) {
			return;
		}
		_animeFrame = Math.Max (StartFrame, Math.Min (_animeFrame, EndFrame));
	}

	/// <summary>The part of that name; the stand-in animation holds every part asked for.</summary>
	public SsPart GetPart (string name) {
		foreach (SsPart part in parts) {
			if (part.name == name) {
				return part;
			}
		}
		SsPart made = new SsPart (this, name, name.EndsWith ("position") ? 0 : Animation.UserDataFrame);
		parts.Add (made);
		return made;
	}

	public SsPart[] GetParts () {
		return parts.ToArray ();
	}

	void Update () {
		if (Animation == null) {
			return;
		}
		if (!playing) {
			// Held on a frame: the player still evaluates it, so its keys are raised (once).
			if (!finished && lastFrame < (int)Math.Floor (_animeFrame)) {
				PassFrames ((int)Math.Floor (_animeFrame), changes);
			}
			return;
		}
		int end = EndFrame;
		int start = Math.Min (StartFrame, end);
		int change = changes;
		_animeFrame += Time.deltaTime * SsAnimation.FPS;
		while ((int)Math.Floor (_animeFrame) > end) {
			if (!PassFrames (end, change)) {
				return;
			}
			playedCount++;
			if (PlayCount > 0 && playedCount >= PlayCount) {
				_animeFrame = end;
				lastFrame = end;
				playing = false;
				finished = true;
				if (AnimationFinished != null) {
					AnimationFinished (this);
				}
				return;
			}
			_animeFrame = start + (_animeFrame - (end + 1));
			lastFrame = start - 1;
		}
		PassFrames ((int)Math.Floor (_animeFrame), change);
	}

	/// <summary>Raises the user-data keys of the frames after the last one passed, up to the given one; false if a key handler changed the animation or played/paused it.</summary>
	bool PassFrames (int upTo, int change) {
		int after = lastFrame;
		bool was = playing;
		lastFrame = upTo;
		foreach (SsPart part in parts.ToArray ()) {
			part.PassFrames (after, upTo);
			if (changes != change || playing != was) {
				return false;
			}
		}
		return true;
	}
}
