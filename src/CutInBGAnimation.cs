/*
 * While move_chk is set, scrolls the UISprite's main texture every frame, adding a fixed 0.0095 to
 * the vertical offset and a random step between -0.002 and 0.002 to the horizontal one.
 */
using UnityEngine;

public class CutInBGAnimation : MonoBehaviour
{
	//ランダムに歪める
	private float x_add;
	private float y_add;
	private float random_y;
	private float random_x;

	public bool move_chk;
	// Use this for initialization
	public CutInBGAnimation()
	{

    }
	
	// Use this for initialization
	void Start ()
	{

    }


	//テクスチャをずらす
	void Update ()
	{
	    if(move_chk)
		{
			random_y = Random.Range(0.008f, 0.12f);
			random_x = Random.Range(-0.002f, 0.002f);

		    y_add += 0.0095f;
			x_add += random_x;
			
			gameObject.GetComponent<UISprite>().material.SetTextureOffset("_MainTex", new Vector2(x_add, y_add));
		}
		
    }
	
	public void ResetTexture()
	{
		// Only the material offset is zeroed here; x_add and y_add keep their totals, so the next
		// scroll continues from them.
		gameObject.GetComponent<UISprite>().material.SetTextureOffset("_MainTex", new Vector2(0, 0));
	}
	
	

}
