/*
 * Destroys itself and its object on Start in every scene, since the scene check has an empty body;
 * Setanimetype parses the label text as an int for the staging animation.
 */
using UnityEngine;


public class Debug_Gacha : MonoBehaviour 
{

	public UILabel label;
	public GachaMultiStaging multistaging;


	void Start () 
	{
		Init();
	}
	
	void Update () 
	{
	
	}

	void Init()
	{
		if (Application.loadedLevelName == "GachaScene") 
		{
		}
	
		Destroy(this);
		Destroy(this.gameObject);
	}

	public void Setanimetype()
	{
		Debug.Log (" デバック開始 ");
		
		string text = label.text;

		multistaging.Debug_setanime( int.Parse(text) );
	}
	
}
