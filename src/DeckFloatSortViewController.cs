/*
 * Shows nine sort buttons and a background image, and highlights the saved sort choice. Initialize
 * must run first, because Show and Hide return at once before it. Initialize hides the image and
 * calls Hide, so the panel starts hidden. After that, isVisible guards Show and Hide so objects
 * are toggled only on a real change. Each Show reads the saved sort number and, if it is not 0,
 * resets all buttons to the plain sprite and highlights that one.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatSortViewController : MonoBehaviour
{
	// 簡易ソート機能。
	// ソートのボタン(DeckFloatSortBtnController)を btn1 - btn9 としてこのクラスへ登録します。

	public DeckFloatSortBtnController btn1;	
	public DeckFloatSortBtnController btn2;	
	public DeckFloatSortBtnController btn3;	
	public DeckFloatSortBtnController btn4;	
	
	public DeckFloatSortBtnController btn5;	
	public DeckFloatSortBtnController btn6;	
	public DeckFloatSortBtnController btn7;	
	public DeckFloatSortBtnController btn8;	
	public DeckFloatSortBtnController btn9;	

	public UISprite image;

	bool initialized = false;

	// default value
	public int useSortNum = 1; // 非0
	public int updown = 1;
	// 表示状態(true=表示) 初期値true
	bool isVisible = true;

	/// <summary>
	/// Destroys all nine button components and the image along with their GameObjects.
	/// </summary>
	void OnDestroy ()
	{

		if (btn1 != null) {
			GameObject.Destroy (btn1);
			GameObject.Destroy (btn1.gameObject);
			btn1 = null;
		}
		if (btn2 != null) {
			GameObject.Destroy (btn2);
			GameObject.Destroy (btn2.gameObject);
			btn2 = null;
		}
		if (btn3 != null) {
			GameObject.Destroy (btn3);
			GameObject.Destroy (btn3.gameObject);
			btn3 = null;
		}
		if (btn4 != null) {
			GameObject.Destroy (btn4);
			GameObject.Destroy (btn4.gameObject);
			btn4 = null;
		}
		if (btn5 != null) {
			GameObject.Destroy (btn5);
			GameObject.Destroy (btn5.gameObject);
			btn5 = null;
		}
		if (btn6 != null) {
			GameObject.Destroy (btn6);
			GameObject.Destroy (btn6.gameObject);
			btn6 = null;
		}
		if (btn7 != null) {
			GameObject.Destroy (btn7);
			GameObject.Destroy (btn7.gameObject);
			btn7 = null;
		}
		if (btn8 != null) {
			GameObject.Destroy (btn8);
			GameObject.Destroy (btn8.gameObject);
			btn8 = null;
		}
		if (btn9 != null) {
			GameObject.Destroy (btn9);
			GameObject.Destroy (btn9.gameObject);
			btn9 = null;
		}
		if (image != null) {
			GameObject.Destroy (image);
			GameObject.Destroy (image.gameObject);
			image = null;
		}
		
	}

	public void Show ()
	{
		
		if (!initialized) {
			// 初期化前は何もしない
			return;
		}
		if (!isVisible) {
			isVisible = true;
			// Objects are reactivated only when the panel was hidden, but the highlight below is
			// refreshed on every Show.
			btn1.gameObject.SetActive (isVisible);	
			btn2.gameObject.SetActive (isVisible);	
			btn3.gameObject.SetActive (isVisible);	
			btn4.gameObject.SetActive (isVisible);	
			btn5.gameObject.SetActive (isVisible);	
			btn6.gameObject.SetActive (isVisible);	
			btn7.gameObject.SetActive (isVisible);	
			btn8.gameObject.SetActive (isVisible);	
			btn9.gameObject.SetActive (isVisible);
			image.gameObject.SetActive (isVisible);
		}
	
		// 保存されているソート状況に合わせてボタンを赤くする
		int num = DeckMasterDataManagerProxy.GetSavedSortNum ();

		// A saved value of 0 means no sort, and the current highlight is left as it is.
		if (num != 0) {
			ClearFocus ();
			SetFocus (num);
		}

		
	}

	public void Hide ()
	{
		
		if (!initialized) {
			return;
		}
		if (isVisible) {
			isVisible = false;
			btn1.gameObject.SetActive (isVisible);	
			btn2.gameObject.SetActive (isVisible);	
			btn3.gameObject.SetActive (isVisible);	
			btn4.gameObject.SetActive (isVisible);	
			btn5.gameObject.SetActive (isVisible);	
			btn6.gameObject.SetActive (isVisible);	
			btn7.gameObject.SetActive (isVisible);	
			btn8.gameObject.SetActive (isVisible);	
			btn9.gameObject.SetActive (isVisible);
			image.gameObject.SetActive (isVisible);
		}
	
	}

	/// <summary>
	/// Hide runs while isVisible still has its initial value of true, so it deactivates every
	/// button and sets isVisible to false; later calls to Initialize do nothing.
	/// </summary>
	public void Initialize ()
	{
		if (!initialized) {
			initialized = true;
			
			image.gameObject.SetActive (false);
			Hide ();
		}
		
	}

	void Awake ()
	{
	}

	void Start ()
	{
		
	}

	void Update ()
	{
	}

	public void ClearFocus ()
	{

		// Resets spriteName on all nine bases to the plain sprite; height is left as it is.
		btn1.baseimage.spriteName = btn2.baseimage.spriteName = btn3.baseimage.spriteName = btn4.baseimage.spriteName = btn5.baseimage.spriteName = btn6.baseimage.spriteName = btn7.baseimage.spriteName = btn8.baseimage.spriteName = btn9.baseimage.spriteName = "sortbase_ao";
		
	}

	/// <summary>
	/// x is 1-based: SetFocus(3) decrements to index 2 and turns the base of btn3 red with height
	/// 55. Values outside 1 to 9 index past the array and throw IndexOutOfRangeException.
	/// </summary>
	public void SetFocus (int x)
	{
		
		x--;
		DeckFloatSortBtnController[] btns = new DeckFloatSortBtnController[]{btn1, btn2, btn3, btn4, btn5, btn6, btn7, btn8, btn9};
		
		btns [x].baseimage.spriteName = "sortbase_aka";
		btns [x].baseimage.height = 55;
	}
}
