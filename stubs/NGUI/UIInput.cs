// Stand-in for the NGUI library's UIInput (see DESIGN.md): a text field keeping its text and focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose value changed last (NGUI sets it while telling its listeners).</summary>
	public static UIInput current;

	internal static UIInput focus;

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (v == mValue) return;
			mValue = v;
			current = this;
		}
	}

	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public bool selected
	{
		get { return focus == this; }
		set
		{
			if (value) focus = this;
			else if (focus == this) focus = null;
		}
	}

	void OnDisable ()
	{
		if (focus == this) focus = null;
	}
}
