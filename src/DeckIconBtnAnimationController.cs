/*
 * Holds an icon sprite, a texture and an SsPart for an icon button; its setters forward alpha and
 * icon id, and OnDestroy destroys both visuals.
 */
using UnityEngine;

public class DeckIconBtnAnimationController : MonoBehaviour
{
	
	/** 刀のアイコン */
	public UISprite image;

	public UITexture tama;
	
	public SsPart copyfromPart;

	public void SetAlpha(float x )
	{
		image.alpha = x;
	}

	public void SetTamaAlpha(float x )
	{
		tama.alpha = x;
	}
	
	public void SetIconData( int wid) {
		// The icon is resolved by IconManager from the id, with false passed as the third
		// argument.
		IconManager.SetIconAt ( image, wid, false );
	}

	void OnDestroy() {
		if( image != null )
		{
			GameObject.Destroy(image.gameObject);
			GameObject.Destroy(image);
			image = null;
		}
		if( tama != null )
		{
			GameObject.Destroy(tama.gameObject);
			GameObject.Destroy(tama);
			tama = null;
		}
		if( copyfromPart != null )
		{
			copyfromPart = null;
		}
	}

	void Start()
	{

	}
	
	void Update()
	{
	}
}
