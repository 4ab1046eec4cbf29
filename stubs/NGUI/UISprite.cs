// Stand-in for the NGUI library's UISprite (see DESIGN.md): a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";

	UIAtlas mAtlas;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
	}
}
