/*
 * Controls an arrow made of an end label sprite and four arrow sprites. Initialize and Reset both
 * set all five sprites to alpha 0, and Update repeats that every frame while invisible_chk is set.
 * FadeIn tweens a value from 0 to 1, and FadeUpdate applies each step to every UISprite under this
 * object. ObjectDestroy removes the five sprites, then this component and its GameObject.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
	private string sprite_name1 = "arrow_000";
	private string sprite_index2 = "0";
	
	private UISprite sprite;

	private string sprite_name2;
	private int sprite_index;

	private int cnt;

	public UISprite endtext_cs;		//終点のフォントクラスget
	public UISprite arrow1_cs;		//矢印１段目
	public UISprite arrow2_1_cs;	//矢印２段目
	public UISprite arrow2_2_cs;	//矢印２段目
	public UISprite arrow3_cs;		//矢印３段目

	private Transform[] child_obj_transform;		//配下オブジェ

	public bool invisible_chk;
	// Use this for initialization
	public ArrowAnimation()
	{

	}

	//-------------------------------------- 更新.
	// Useこの関数はStartです for initialization
	void Start ()
	{
    }
	
	// 毎フレーム呼び出される
	void Update ()
	{
		if(invisible_chk)
		{
			Reset();
		}
	}

	//オブジェクトを消してメモリから破棄する
	public void ObjectDestroy()
	{
		Destroy(endtext_cs.gameObject);
		Destroy(arrow1_cs.gameObject);
		Destroy(arrow2_1_cs.gameObject);
		Destroy(arrow2_2_cs.gameObject);
		Destroy(arrow3_cs.gameObject);
		endtext_cs = null;
		arrow1_cs = null;
		arrow2_1_cs = null;
		arrow2_2_cs = null;
		arrow3_cs = null;
		Destroy(this);
		Destroy(gameObject);
	}

	//テクスチャのイニシャライズ
	public void Initialize()
	{
		//最初は透明にしとく
		endtext_cs.alpha = 0;
		arrow1_cs.alpha = 0;
		arrow2_1_cs.alpha = 0;
		arrow2_2_cs.alpha = 0;
		arrow3_cs.alpha = 0;
	}

	//Arrowの性質上、リセット状態しかありえなかったからResetだけにしました
	public void Reset()
	{
		//最初は透明にしとく
		endtext_cs.alpha = 0;
		arrow1_cs.alpha = 0;
		arrow2_1_cs.alpha = 0;
		arrow2_2_cs.alpha = 0;
		arrow3_cs.alpha = 0;
	}

	//シンプルに点滅させるやつ
	public void FadeIn(double time=0.10f, double delay = 0.00f)
	{
		// iTween sends onupdate and oncomplete as messages to this GameObject, which is how the
		// private handlers receive them; the defaults give a 0.1 s fade with no delay.
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",time,"delay",delay,
		                                           "onupdate", "FadeUpdate",
		                                           "oncomplete", "FadeInComplete"));
	}

	//フェードイン完了
	private void FadeInComplete()
	{
	}
	
	//フェード更新
	private void FadeUpdate( float val )
	{
		//全配下オブジェクトをアルファ
		child_obj_transform = gameObject.GetComponentsInChildren<Transform>();

		// The child list is rebuilt on every step and includes this object itself, so every
		// UISprite under the arrow follows the fade, not only the five fields.
		foreach (Transform child in child_obj_transform)
		{
			GameObject obj = child.gameObject;
			if(obj.GetComponent<UISprite>()!= null)
			{
				obj.GetComponent<UISprite>().alpha = val;
			}
		}
	}

	//テキストの角度のセット
	public void SetStringangle(float st_rotate)
	{
		endtext_cs.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0f);
	}

}
