// Stand-in for the NGUI library's UIAtlas (see DESIGN.md): the material (and so texture) sprites draw with.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	Material material;

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public Texture texture
	{
		get { return material != null ? material.mainTexture : null; }
	}
}
