// Stand-in for the iTween tweening library (see DESIGN.md): each tween is an iTween component on its target, run over simulated time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	/// <summary>
	/// Only part of iTween's ease types; the real library also has spring, bounce, elastic, punch
	/// and others.
	/// </summary>
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeInCubic, easeOutQuint, easeInSine, easeOutSine, easeInExpo, easeOutExpo, easeInCirc, easeInBack, easeInOutBack }

	public enum LoopType { none, loop, pingPong }

	public bool isRunning;

	string type, method;
	Hashtable args;
	float time, delay, runningTime, percentage;
	bool started, reverse, disposed;
	EaseType easeType;
	LoopType loopType;
	bool isLocal;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash (params object[] args) {
		if (args.Length % 2 != 0) {
			Debug.LogError ("iTween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable hash = new Hashtable (args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) {
			hash.Add (args[i], args[i + 1]);
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, "move", "to"); }

	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, args, "scale", "to"); }

	public static void RotateBy (GameObject target, Hashtable args) { Launch (target, args, "rotate", "by"); }

	public static void FadeTo (GameObject target, Hashtable args) { Launch (target, args, "color", "fade"); }

	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, "value", "float"); }

	public static void ShakePosition (GameObject target, Hashtable args) { Launch (target, args, "shake", "position"); }

	/// <summary>Ends every tween on the target.</summary>
	public static void Stop (GameObject target) {
		foreach (iTween item in target.GetComponents<iTween> ()) {
			item.Dispose ();
		}
	}

	/// <summary>Ends the tweens on the target whose type and method start with the given name ("value", "move" ...).</summary>
	public static void Stop (GameObject target, string type) {
		foreach (iTween item in target.GetComponents<iTween> ()) {
			if ((item.type + item.method).StartsWith (type, StringComparison.OrdinalIgnoreCase)) {
				item.Dispose ();
			}
		}
	}

	public static void Pause (GameObject target) {
		foreach (iTween item in target.GetComponents<iTween> ()) {
			item.enabled = false;
		}
	}

	static void Launch (GameObject target, Hashtable args, string type, string method) {
		Hashtable clean = new Hashtable ();
		foreach (DictionaryEntry item in args) {
			object value = item.Value;
			if (value is int || value is double || value is long) {
				value = Convert.ToSingle (value);
			}
			clean[item.Key.ToString ().ToLower ()] = value;
		}
		iTween tween = target.AddComponent<iTween> ();
		tween.type = type;
		tween.method = method;
		tween.args = clean;
		// A speed argument, which iTween turns into a time, is not read here.
		tween.time = clean.Contains ("time") ? Convert.ToSingle (clean["time"]) : 1f;
		tween.delay = clean.Contains ("delay") ? Convert.ToSingle (clean["delay"]) : 0f;
		tween.easeType = clean.Contains ("easetype") ? ParseEnum<EaseType> (clean["easetype"]) : EaseType.easeOutExpo;
		tween.loopType = clean.Contains ("looptype") ? ParseEnum<LoopType> (clean["looptype"]) : LoopType.none;
		tween.isLocal = clean.Contains ("islocal") ? (bool)clean["islocal"] : false;
		if (type == "shake" || type == "rotate") {
			tween.easeType = EaseType.linear;
		}
	}

	static T ParseEnum<T> (object value) where T : struct {
		if (value is T) {
			return (T)value;
		}
		return (T)Enum.Parse (typeof(T), value.ToString (), true);
	}

	void Update () {
		if (disposed) {
			return;
		}
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0f) {
				return;
			}
			TweenStart ();
			if (disposed) {
				return;
			}
		}
		if (!isRunning) {
			return;
		}
		if (reverse ? percentage > 0f : percentage < 1f) {
			Apply ();
			if (type != "value") {
				CallBack ("onupdate", args["onupdateparams"]);
			}
			runningTime += Time.deltaTime;
			percentage = time > 0f ? runningTime / time : 1f;
			if (reverse) {
				percentage = 1f - percentage;
			}
		} else {
			TweenComplete ();
		}
	}

	void TweenStart () {
		started = true;
		CallBack ("onstart", args["onstartparams"]);
		ConflictCheck ();
		if (disposed) {
			return;
		}
		GenerateTargets ();
		isRunning = true;
		percentage = reverse ? 1f : 0f;
		runningTime = 0f;
	}

	void GenerateTargets () {
		switch (type) {
		case "move":
		case "shake":
			from = isLocal ? transform.localPosition : transform.position;
			to = type == "move" ? Replace (from) : Replace (Vector3.zero);
			break;
		case "scale":
			from = transform.localScale;
			to = Replace (from);
			break;
		case "rotate":
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 amount = Replace (Vector3.zero);
			to = new Vector3 (from.x + amount.x * 360f, from.y + amount.y * 360f, from.z + amount.z * 360f);
			break;
		case "color":
			fromValue = CurrentAlpha ();
			toValue = args.Contains ("alpha") ? Convert.ToSingle (args["alpha"]) : 0f;
			break;
		case "value":
			// Only float from and to values work here; iTween's ValueTo also tweens Vector2,
			// Vector3, Color and Rect values.
			fromValue = Convert.ToSingle (args["from"]);
			toValue = Convert.ToSingle (args["to"]);
			break;
		}
	}

	/// <summary>
	/// Only x, y and z are read; iTween's Vector3 or Transform arguments such as position, scale
	/// and amount are ignored here.
	/// </summary>
	Vector3 Replace (Vector3 v) {
		return new Vector3 (
			args.Contains ("x") ? Convert.ToSingle (args["x"]) : v.x,
			args.Contains ("y") ? Convert.ToSingle (args["y"]) : v.y,
			args.Contains ("z") ? Convert.ToSingle (args["z"]) : v.z);
	}

	void Apply () {
		float p = Ease (easeType, Math.Min (Math.Max (percentage, 0f), 1f));
		switch (type) {
		case "move":
			SetPosition (Lerp (from, to, p));
			break;
		case "scale":
			transform.localScale = Lerp (from, to, p);
			break;
		case "rotate":
			if (isLocal) {
				transform.localEulerAngles = Lerp (from, to, p);
			} else {
				transform.eulerAngles = Lerp (from, to, p);
			}
			break;
		case "shake":
			float left = 1f - percentage;
			SetPosition (new Vector3 (
				from.x + UnityEngine.Random.Range (-to.x * left, to.x * left),
				from.y + UnityEngine.Random.Range (-to.y * left, to.y * left),
				from.z + UnityEngine.Random.Range (-to.z * left, to.z * left)));
			break;
		case "color":
			SetAlpha (fromValue + (toValue - fromValue) * p);
			break;
		case "value":
			CallBack ("onupdate", fromValue + (toValue - fromValue) * p);
			break;
		}
	}

	void SetPosition (Vector3 v) {
		if (isLocal) {
			transform.localPosition = v;
		} else {
			transform.position = v;
		}
	}

	static Vector3 Lerp (Vector3 a, Vector3 b, float p) {
		return new Vector3 (a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
	}

	float CurrentAlpha () {
		Renderer r = GetComponent<Renderer> ();
		return r != null && r.material != null ? r.material.color.a : 1f;
	}

	/// <summary>
	/// Every renderer below this object is faded; iTween's includechildren argument is not read
	/// here.
	/// </summary>
	void SetAlpha (float alpha) {
		foreach (Renderer r in GetComponentsInChildren<Renderer> ()) {
			if (r.material != null) {
				Color c = r.material.color;
				c.a = alpha;
				r.material.color = c;
			}
		}
	}

	void TweenComplete () {
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply ();
		if (loopType == LoopType.none) {
			Dispose ();
		} else {
			TweenLoop ();
		}
		CallBack ("oncomplete", args["oncompleteparams"]);
	}

	void TweenLoop () {
		if (loopType == LoopType.loop) {
			percentage = 0f;
			Apply ();
		} else {
			reverse = !reverse;
		}
		runningTime = 0f;
		delay = args.Contains ("delay") ? Convert.ToSingle (args["delay"]) : 0f;
		started = false;
	}

	/// <summary>A new tween of the same kind ends the older running one (or itself when both are the same).</summary>
	void ConflictCheck () {
		if (type == "value") {
			return;
		}
		foreach (iTween item in GetComponents<iTween> ()) {
			if (item == this || item.disposed || !item.isRunning || item.type != type || item.method != method) {
				continue;
			}
			if (SameArgs (item.args)) {
				Dispose ();
				return;
			}
			item.Dispose ();
		}
	}

	bool SameArgs (Hashtable other) {
		if (other.Count != args.Count) {
			return false;
		}
		foreach (DictionaryEntry item in args) {
			if (!other.Contains (item.Key) || !Equals (other[item.Key], item.Value)) {
				return false;
			}
		}
		return true;
	}

	void CallBack (string name, object value) {
		if (!args.Contains (name)) {
			return;
		}
		string message = args[name] as string;
		if (message == null) {
			Debug.LogError ("iTween Error: Callback method references must be passed as a String!");
			return;
		}
		GameObject target = args.Contains (name + "target") ? (GameObject)args[name + "target"] : gameObject;
		target.SendMessage (message, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose () {
		disposed = true;
		isRunning = false;
		Destroy (this);
	}

	static float Ease (EaseType ease, float v) {
		const float s = 1.70158f;
		switch (ease) {
		case EaseType.easeOutQuad: return -v * (v - 2f);
		case EaseType.easeInOutQuad:
			v *= 2f;
			if (v < 1f) return 0.5f * v * v;
			v--;
			return -0.5f * (v * (v - 2f) - 1f);
		case EaseType.easeInCubic: return v * v * v;
		case EaseType.easeOutQuint: v--; return v * v * v * v * v + 1f;
		case EaseType.easeInSine: return 1f - (float)Math.Cos (v * Math.PI / 2);
		case EaseType.easeOutSine: return (float)Math.Sin (v * Math.PI / 2);
		case EaseType.easeInExpo: return (float)Math.Pow (2, 10 * (v - 1));
		case EaseType.easeOutExpo: return (float)(1 - Math.Pow (2, -10 * v));
		case EaseType.easeInCirc: return -((float)Math.Sqrt (1 - v * v) - 1f);
		case EaseType.easeInBack: return v * v * ((s + 1f) * v - s);
		case EaseType.easeInOutBack:
			float s2 = s * 1.525f;
			v *= 2f;
			if (v < 1f) return 0.5f * (v * v * ((s2 + 1f) * v - s2));
			v -= 2f;
			return 0.5f * (v * v * ((s2 + 1f) * v + s2) + 2f);
		default: return v;
		}
	}
}
