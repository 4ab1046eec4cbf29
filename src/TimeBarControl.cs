/*
 * Drives a countdown bar. Initialize sizes the bar to 320 by 10, hides it and fills the slider,
 * and each SetSlideValue call shows the bar and sets the fill from elapsed time.
 */
using UnityEngine;

public class TimeBarControl : MonoBehaviour
{
	//表示するバー
	public GameObject bar;

	private UISlider uislider;
	private UISprite bar_uisprite;

	// Use this for initialization
	public TimeBarControl()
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

	//バー初期化
	public void Initialize()
	{
		uislider = gameObject.GetComponent<UISlider>();
		bar_uisprite = bar.GetComponent<UISprite>();


		//大きさを規定
		bar_uisprite.width = 320;
		bar_uisprite.height = 10;
		bar_uisprite.alpha = 0;
		uislider.value = 1;
	}

	//スライドバーの値をセットする
	public void SetSlideValue(float time)
	{
		bar_uisprite.alpha = 1;

		// The fill is 1 - time/320, so 160 gives 0.5; once the value is no longer above 0, it
		// stays at 0.
		if(uislider.value > 0)
		uislider.value = 1 - (time / 320f);
		else
		uislider.value = 0;
	}

}
