// The player's typed commands (DESIGN.md "The start"): taps, messages, keys, touches, simulated time and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Game.Player
{
	public static class Shell
	{
		// Simulated seconds run after each command.
		public const float Settle = 0.5f;

		const string Usage = "usage: tap PATH | send PATH METHOD [ARG] | key escape | touch X Y | drag X1 Y1 X2 Y2 ... | wait SECONDS | show [PATH] | restart | quit";

		// Runs one command line, writing what it has to say to output, then runs frames; false once the game is to end.
		public static bool Do(string line, TextWriter output)
		{
			string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) return true;
			float run = Settle;
			switch (a[0])
			{
			case "quit":
				return false;
			case "restart":
				Start.Restart();
				run = Program.Opening;
				break;
			case "show":
				output.Write(Show(a.Length > 1 ? Find(a[1]) : null));
				return true;
			case "wait" when a.Length == 2:
				run = Float(a[1]);
				break;
			case "tap" when a.Length == 2:
				Tap(a[1], output);
				break;
			case "send" when a.Length >= 3:
				Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null, output);
				break;
			case "key" when a.Length == 2 && a[1] == "escape":
				Input.FeedKey(KeyCode.Escape);
				break;
			case "touch" when a.Length == 3:
				Input.FeedTouch(Float(a[1]), Float(a[2]));
				break;
			case "drag" when a.Length >= 5 && a.Length % 2 == 1:
				Vector2[] points = new Vector2[(a.Length - 1) / 2];
				for (int i = 0; i < points.Length; i++) points[i] = new Vector2(Float(a[1 + 2 * i]), Float(a[2 + 2 * i]));
				Input.FeedDrag(points);
				break;
			default:
				output.WriteLine(Usage);
				return true;
			}
			Engine.Run(run);
			return !Engine.QuitRequested;
		}

		static float Float(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		// A tap through the UI camera; the button's UIButtonMessage, as the scene wired it, sends its message.
		static void Tap(string path, TextWriter output)
		{
			GameObject go = Find(path);
			// Else PATH may be the text of a button that the last OnGUI laid out.
			if (go == null && GUILayout.Press(path)) return;
			if (go == null) { output.WriteLine("tap: no object " + path); return; }
			if (!UICamera.Tap(go)) output.WriteLine("tap: " + path + " did not land (inactive, disabled, covered or touch locked)");
		}

		static void Send(string path, string method, string arg, TextWriter output)
		{
			GameObject go = Find(path);
			if (go == null) { output.WriteLine("send: no object " + path); return; }
			if (arg == null) go.SendMessage(method, SendMessageOptions.RequireReceiver);
			else go.SendMessage(method, Arg(go, method, arg), SendMessageOptions.RequireReceiver);
		}

		// ARG in the type of the parameter that a method of that name on go takes: a number or true/false for a number or
		// bool, else the text (a label's set_text).
		static object Arg(GameObject go, string method, string s)
		{
			foreach (Component c in go.GetComponents<Component>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name != method || ps.Length != 1) continue;
						Type pt = ps[0].ParameterType;
						return pt.IsPrimitive ? Convert.ChangeType(s, pt, CultureInfo.InvariantCulture) : s;
					}
			return s;
		}

		// The root objects of the running scene (active ones, and RootScene's).
		static List<Transform> Roots()
		{
			List<Transform> roots = new List<Transform>();
			if (Start.RootScene != null) roots.Add(Start.RootScene.transform);
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
			{
				Transform r = ((Component)o).transform.root;
				if (!roots.Contains(r)) roots.Add(r);
			}
			return roots;
		}

		static string PathOf(Transform t)
		{
			string p = t.name;
			for (t = t.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}

		static void Walk(Transform t, List<Transform> into)
		{
			into.Add(t);
			foreach (Transform c in t) Walk(c, into);
		}

		// An object by its name, the end of its path or its whole path; active ones first.
		public static GameObject Find(string path)
		{
			GameObject inactive = null;
			foreach (Transform root in Roots())
			{
				List<Transform> all = new List<Transform>();
				Walk(root, all);
				foreach (Transform t in all)
				{
					string p = PathOf(t);
					if (p != path && !p.EndsWith("/" + path)) continue;
					if (t.gameObject.activeInHierarchy) return t.gameObject;
					if (inactive == null) inactive = t.gameObject;
				}
			}
			return inactive;
		}

		// The active objects as an indented tree, each with what it shows: "label text", <sprite>, [on]/[off] for
		// an image button, =value for a slider or a popup list, rot=DEGREES when turned, and @X,Y the screen point of what takes a touch
		// (for touch and drag); below an object, the "labels" and button "texts" its last OnGUI laid out.
		public static string Show(GameObject from = null)
		{
			StringBuilder sb = new StringBuilder();
			if (from != null) Show(from.transform, 0, sb);
			else foreach (Transform root in Roots()) if (root.gameObject.activeInHierarchy) Show(root, 0, sb);
			return sb.ToString();
		}

		// The camera that draws t: the nearest one on t, above it, or beside one of those.
		static Camera Drawing(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t.GetComponent<Camera>() != null) return t.GetComponent<Camera>();
				foreach (Transform child in t)
					if (child.GetComponent<Camera>() != null) return child.GetComponent<Camera>();
			}
			return Camera.current;
		}

		static void Show(Transform t, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(t.name);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" <").Append(sprite.spriteName).Append('>');
			UIImageButton button = t.GetComponent<UIImageButton>();
			if (button != null) sb.Append(button.isEnabled ? " [on]" : " [off]");
			UISlider slider = t.GetComponent<UISlider>();
			if (slider != null) sb.Append(" =").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			UIPopupList popup = t.GetComponent<UIPopupList>();
			if (popup != null && popup.value != null) sb.Append(" =").Append(popup.value);
			int turn = (int)Math.Round(t.localEulerAngles.z) % 360;
			if (turn != 0) sb.Append(" rot=").Append(turn);
			BoxCollider box = t.GetComponent<BoxCollider>();
			Camera cam = box != null && box.enabled ? Drawing(t) : null;
			if (cam != null)
			{
				// The middle of the part of the box on the screen (a collider over the whole screen reaches past it).
				Vector3 a = cam.WorldToScreenPoint(t.TransformPoint(box.center - box.size * 0.5f)), b = cam.WorldToScreenPoint(t.TransformPoint(box.center + box.size * 0.5f));
				float x = (Math.Clamp(Math.Min(a.x, b.x), 0, Screen.width) + Math.Clamp(Math.Max(a.x, b.x), 0, Screen.width)) / 2;
				float y = (Math.Clamp(Math.Min(a.y, b.y), 0, Screen.height) + Math.Clamp(Math.Max(a.y, b.y), 0, Screen.height)) / 2;
				sb.Append(" @").Append((int)Math.Round(x)).Append(',').Append((int)Math.Round(y));
			}
			sb.Append('\n');
			foreach (var laid in GUILayout.Laid)
				if (laid.by.transform == t) sb.Append(' ', depth * 2 + 2).Append(laid.button ? "button \"" : "\"").Append(laid.text.Replace("\n", "\\n")).Append("\"\n");
			foreach (Transform c in t)
				if (c.gameObject.activeSelf) Show(c, depth + 1, sb);
		}
	}
}
