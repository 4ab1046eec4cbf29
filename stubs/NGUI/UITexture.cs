// Stand-in for the NGUI library's UITexture (see DESIGN.md): a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	/// <summary>Also takes the texture's own size, as NGUI does.</summary>
	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		width = mTexture.width;
		height = mTexture.height;
	}
}
