/*
 * Plays the shockwave sprite sequence, frames 00 to 07, one per rendered frame, each time
 * StartAnimation is called.
 */
using UnityEngine;
using System.Collections;

public class WaveAnimation : MonoBehaviour
{
	private string sprite_name1 = "shockwave_000";
	private string sprite_index2 = "0";
	
	private UISprite sprite;
	
	private string sprite_name2;
	private int sprite_index;
	
	private int cnt;
	
	// Use this for initialization
	public WaveAnimation()
	{

	}

	//-------------------------------------- 更新.
	// 一度、瞬間的に呼ばれる（Uo関数の前）
	void Awake()
	{
    }

	// Useこの関数はStartです for initialization
	void Start ()
	{
	}
	
	// 毎フレーム呼び出される
	void Update ()
	{
	}
	
	public void Initialize()
	{
		// The sprite comes from the scene object named "Wave" found by GameObject.Find, not
		// necessarily this object, and it must be found before StartAnimation runs.
		sprite = GameObject.Find("Wave").GetComponent<UISprite>();
	}

	public void StartAnimation() 
	{
		StartCoroutine("Draw") ;
		print("Wave Wave");
	}
	
	private IEnumerator Draw()
	{
		sprite_index = 0;
		sprite_index2 = "0" + 0;
		sprite.spriteName = sprite_name1 + sprite_index2;

		// Each run restarts sprite_index at 0 and advances it once per frame, ending with frame 07
		// on screen.
		while (sprite_index < 7 )
		{
			cnt++;
			if (cnt > 0)
			{
				cnt = 0;
				sprite_index++;
			}
				
			if (sprite_index < 10)
			{
				sprite_index2 = "0" + sprite_index;
			}
			else
			{
				sprite_index2 = string.Empty + sprite_index;
			}
			sprite.spriteName = sprite_name1 + sprite_index2;
			yield return null;
		}
		
	}
	
}
