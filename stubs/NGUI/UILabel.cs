// Stand-in for the NGUI library's UILabel (see DESIGN.md): a widget showing text.
using UnityEngine;

public class UILabel : UIWidget
{
	public Color effectColor = Color.black;

	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
