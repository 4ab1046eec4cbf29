/*
 * Runs a scrollable home menu page of a deck view: a title, six image buttons and a count readout.
 * Show fixes every element's y position, fills the count labels and gathers the elements into
 * scrollobjects; Hide clears that list. While the page is showing, Update calls RenderScroll to
 * move all gathered objects by one shared per-frame offset, then RenderScrollBar to size and place
 * the bar from btn1's y. Pressing the bar sets pressing, which makes RenderScroll jump toward the
 * pressed point. During the tutorial only the bar is drawn, and the CreateTutorial methods leave a
 * single button enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DeckHomePageViewController : DeckPageViewController
{
	/// <summary>
	/// Set in Show from btn2 and btn6; RenderScrollBar sizes the bar track from their difference.
	/// </summary>
	float y0;
	float y1;
	public BoxCollider collider_front;
	public BoxCollider collider_back;
	public UISprite sprite_numbase;
	public UISprite scroll_back;
	public UISprite scroll_front;

	public UIImageButton btn1;
	public UIImageButton btn2;
	public UIImageButton btn3;
	public UIImageButton btn4;
	public UIImageButton btn5;
	public UIImageButton btn6;
	
	public UILabel label_katana;
	public UILabel label_katana_max;
	public UISprite sprite_title;

	List<GameObject> scrollobjects = new List<GameObject>();

	/// <summary>
	/// 0 means no bar press, 1 the bar front and 2 the bar back; RenderScroll resets it to 0 on
	/// every frame without a touch.
	/// </summary>
	public int pressing = 0;
	/// <summary>
	/// ytop and ybottom bound btn1's local y. Show places btn1 at -171, which equals ybottom, so
	/// the content starts at the lower limit and has 51 units of travel.
	/// </summary>
	int ytop = -120;
	int ybottom = -171;
	/// <summary>
	/// Counts frames of a bar press; once it passes 5, the bar press drives the scroll instead of
	/// the drag.
	/// </summary>
	int pressingTime = 0;
	float dragStartYpos;
	float velx = 0;
	float vely = 0;
	Vector3 startmousepos;
	Vector3 lastmousepos;
	Vector3 movedmousepos;
	public bool isMouseDown = false;
	/// <summary>
	/// Sum of absolute moves since the current touch began; it is reset when the touch starts.
	/// </summary>
	public float ymoveval = 0;
	
	/// <summary>
	/// Compared with the account's maxWeaponPocket in Show; at or above it, btn1 is disabled.
	/// </summary>
	static int MAX_CARD_NUM = 300;
	/// <summary>
	/// Each tutorial variant enables one button and disables the rest, then refreshes the overlays.
	/// </summary>
	public void CreateTutorialHensei()
	{
		btn2.isEnabled = true;
		btn3.isEnabled = false;
		btn4.isEnabled = false;
		btn5.isEnabled = false;
		btn1.isEnabled = false;
		btn6.isEnabled = false;
		UpdateKabuse();
	}
	public void CreateTutorialKyouka()
	{
		btn2.isEnabled = false;
		btn3.isEnabled = true;
		btn4.isEnabled = false;
		btn5.isEnabled = false;
		btn1.isEnabled = false;
		btn6.isEnabled = false;
		UpdateKabuse();
	}	
	public void CreateTutorialSinka()
	{
		btn2.isEnabled = false;
		btn3.isEnabled = false;
		btn4.isEnabled = true;
		btn5.isEnabled = false;
		btn1.isEnabled = false;
		btn6.isEnabled = false;
		UpdateKabuse();
	}

	/// <summary>
	/// Shows the "a_kabuse" child of each of btn2 to btn6 exactly when that button is disabled.
	/// </summary>
	void UpdateKabuse()
	{
		btn2.transform.Find("a_kabuse").gameObject.SetActive(!btn2.isEnabled);
		btn3.transform.Find("a_kabuse").gameObject.SetActive(!btn3.isEnabled);
		btn4.transform.Find("a_kabuse").gameObject.SetActive(!btn4.isEnabled);
		btn5.transform.Find("a_kabuse").gameObject.SetActive(!btn5.isEnabled);
		btn6.transform.Find("a_kabuse").gameObject.SetActive(!btn6.isEnabled);	
	}
	
	public override void Show()
	{
		isShowing = true;
		isBackKeyAcceptable = true;
		
		btn1.gameObject.SetActive(true);
		btn2.gameObject.SetActive(true);
		btn3.gameObject.SetActive(true);
		btn4.gameObject.SetActive(true);
		btn5.gameObject.SetActive(true);
		btn6.gameObject.SetActive(true);
		btn2.transform.Find("a_kabuse").gameObject.SetActive(false);
		btn3.transform.Find("a_kabuse").gameObject.SetActive(false);
		btn4.transform.Find("a_kabuse").gameObject.SetActive(false);
		btn5.transform.Find("a_kabuse").gameObject.SetActive(false);
		btn6.transform.Find("a_kabuse").gameObject.SetActive(false);
		// Count held versus allowed, shown as plain numbers.
		int have = DeckMasterDataManagerProxy.root.data.weaponPocketList.list.Count;
		int limit = DeckMasterDataManagerProxy.root.data.userStatus.maxWeaponPocket;
		label_katana.text = have + "";
		label_katana_max.text = limit + "";
		if( limit >= MAX_CARD_NUM )
		{
			print ("刀所持数ボタンの最大所持数制限でボタンをオフに");
			btn1.isEnabled = false;
		}else{
			btn1.isEnabled = true;
		}
		RootManager rootmanager = GameObject.Find("RootManager").GetComponent<RootManager>();
		// charId 1 picks title_arashi; any other value picks title_fubuki.
		sprite_title.spriteName = rootmanager.data.profile.charId == 1 ? "title_arashi" : "title_fubuki";
		// Fixed positions undo any offset RenderScroll applied during an earlier showing.
		Vector3 v = sprite_title.transform.localPosition; v.y = 112; sprite_title.transform.localPosition = v;
		v = btn2.transform.localPosition; v.y = 70.5f; btn2.transform.localPosition = v;
		v = btn3.transform.localPosition; v.y = 21f; btn3.transform.localPosition = v;
		v = btn4.transform.localPosition; v.y = -27.5f; btn4.transform.localPosition = v;
		v = btn5.transform.localPosition; v.y = -75.5f; btn5.transform.localPosition = v;
		v = btn6.transform.localPosition; v.y = -125f; btn6.transform.localPosition = v;
		v = btn1.transform.localPosition; v.y = -171f; btn1.transform.localPosition = v;
		v = sprite_numbase.transform.localPosition; v.y = -184f; sprite_numbase.transform.localPosition = v;
		v = label_katana.transform.localPosition; v.y = -183f; label_katana.transform.localPosition = v;
		v = label_katana_max.transform.localPosition; v.y = -183f; label_katana_max.transform.localPosition = v;
		
		// With the layout above, y0 = 70.5 and y1 = -125.
		y0 = btn2.transform.localPosition.y;
		y1 = btn6.transform.localPosition.y;

		// Cleared first so a repeated Show does not add an object twice, which would move it twice
		// per frame.
		scrollobjects.Clear();
		scrollobjects.Add(sprite_title.gameObject);
		scrollobjects.Add(btn2.gameObject);
		scrollobjects.Add(btn3.gameObject);
		scrollobjects.Add(btn4.gameObject);
		scrollobjects.Add(btn5.gameObject);
		scrollobjects.Add(btn6.gameObject);
		scrollobjects.Add(btn1.gameObject);
		scrollobjects.Add(sprite_numbase.gameObject);
		scrollobjects.Add(label_katana.gameObject);
		scrollobjects.Add(label_katana_max.gameObject);
	}

	public override void Hide()
	{
		// Emptying the list stops RenderScroll from moving anything.
		scrollobjects.Clear();
		isShowing = false;
		isBackKeyAcceptable = false;
		btn1.gameObject.SetActive(false);
		btn2.gameObject.SetActive(false);
		btn3.gameObject.SetActive(false);
		btn4.gameObject.SetActive(false);
		btn5.gameObject.SetActive(false);
		btn6.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Destroys each button's and label's GameObject, then nulls the field; the null checks skip
	/// references that are already gone.
	/// </summary>
	void OnDestroy()
	{
		if( btn6 != null )
		{
			GameObject.Destroy(btn6.gameObject);
			GameObject.Destroy(btn6);
			btn6 = null;
		}
		if( btn1 != null )
		{
			GameObject.Destroy(btn1.gameObject);
			GameObject.Destroy(btn1);
			btn1 = null;
		}
		if( btn2 != null )
		{
			GameObject.Destroy(btn2.gameObject);
			GameObject.Destroy(btn2);
			btn2 = null;
		}
		if( btn3 != null )
		{
			GameObject.Destroy(btn3.gameObject);
			GameObject.Destroy(btn3);
			btn3 = null;
		}
		if( btn4 != null )
		{
			GameObject.Destroy(btn4.gameObject);
			GameObject.Destroy(btn4);
			btn4 = null;
		}
		if( btn5 != null )
		{
			GameObject.Destroy(btn5.gameObject);
			GameObject.Destroy(btn5);
			btn5 = null;
		}
		if( label_katana != null )
		{
			GameObject.Destroy(label_katana.gameObject);
			GameObject.Destroy(label_katana);
			label_katana = null;
		}
		if( label_katana_max != null )
		{
			GameObject.Destroy(label_katana_max.gameObject);
			GameObject.Destroy(label_katana_max);
			label_katana_max = null;
		}
	}
	
	public void OnPressScrollFront()
	{
		pressing = 1;
	}
	
	public void OnReleaseScrollFront()
	{

	}
	
	public void OnPressScrollBack()
	{
		pressing = 2;
	}
	

	public void OnReleaseScrollBack()
	{
		
	}

	
	/// <summary>
	/// Screen point to world through the deck camera, then into the camera's own space, so drag
	/// deltas do not depend on this page's transform.
	/// </summary>
	Vector3 GetScreenPos(Vector3 p)
	{		
		Vector3 v = deckview.cam.ScreenToWorldPoint(p);
		Vector3 v2 = deckview.cam.transform.InverseTransformPoint(v);
		return v2;
	}

	/// <summary>
	/// Screen point into this page's local space, the same space as scroll_back's localPosition.
	/// </summary>
	Vector3 GetLocalPos(Vector3 p)
	{
		Vector3 v = deckview.cam.ScreenToWorldPoint(p);
		Vector3 v2 = transform.InverseTransformPoint(v);
		return v2;
	}
	
	
	Vector3 GetTouchPoint()
	{
		Vector3 vec3 = Input.GetTouch(0).position;
		return vec3;
	}

	void RenderScroll()
	{
		Vector3 v;
		// A drag counts only while mouse button 0 is held, touch 0 has fingerId 0, and there are
		// at most two touches.
		bool isDoMove = Input.GetMouseButton(0);
		if( Input.GetMouseButton(0) )
		{
			Touch trg = Input.GetTouch(0);
			isDoMove = trg.fingerId == 0;
			if( Input.touchCount > 2 )
			{
				isDoMove = false;
			}
		}
		if( isDoMove )
		{
			v = GetScreenPos(GetTouchPoint());
			
			// First frame of a drag: anchor the start and last points and clear the accumulators.
			if( !isMouseDown )
			{
				ymoveval = 0;
				lastmousepos = v;
				startmousepos = v;
				movedmousepos.x = 0;
				movedmousepos.y = 0;
				movedmousepos.z = 0;
			}
			
			float xval = v.x - startmousepos.x;
			float yval = v.y - startmousepos.y;
			
			velx = xval;
			int scrollSpeed = 1;
			// Velocity is this frame's y delta, so the content follows the finger one to one.
			vely = (v.y - lastmousepos.y) * scrollSpeed;
			movedmousepos.x += v.x - lastmousepos.x;
			movedmousepos.y += v.y - lastmousepos.y;
			
			lastmousepos = v;
			
			isMouseDown = true;
			
		}
		else
		{
			if( isMouseDown )
			{
				movedmousepos.x = 0;
				movedmousepos.y = 0;
				movedmousepos.z = 0;
			}
			
			pressing = 0;
			pressingTime = 0;
			
			isMouseDown = false;
			// After release the velocity decays geometrically, e.g. 10, 8, 6.4, giving inertia.
			vely *= 0.8f;
		}

		

		// A front press counts 5 per frame while moving faster than 0.1, otherwise 1, so it passes
		// 5 in two frames; a back press needs six frames.
		if( pressing == 1 )
		{
			if( Math.Abs(vely) > 0.1f ){
				pressingTime+=5;
			}else{
				pressingTime ++;
			}
		}else
		if( pressing == 2 )
		{
			pressingTime ++;
		}else{
			pressingTime = 0;
		}
		
		if( pressingTime > 5 )
		{
			movedmousepos.x = 0;
			movedmousepos.y = 0;
			movedmousepos.z = 0;
			
			Vector3 point = GetLocalPos(GetTouchPoint());
			
			float high = scroll_back.transform.localPosition.y;
			float low = high - scroll_back.height * 0.5f;
			
			// h is the thumb's current fraction along the track; h2 is the touched fraction,
			// offset by a quarter of the thumb height. Both are clamped to 0..1.
			float top = scroll_back.height * 0.5f - scroll_front.height * 0.5f;
			float h = (high - scroll_front.transform.localPosition.y) / top;
			float h2 = 0;
			h2 = (high - point.y - scroll_front.height * 0.25f) / top;
			if( h2 < 0 ){
				h2 = 0;
			}else
			if( h2 > 1 ){
				h2 = 1;
			}
			if( h < 0 ){
				h = 0;
			}else
			if( h > 1 ){
				h = 1;
			}
			float tf = h2 - h;
			// Velocity becomes the full 51-unit range times the gap, e.g. h = 0 and h2 = 0.5 give
			// 25.5.
			vely = (ytop - ybottom) * (tf) * 1f;
		}
		int cnt = scrollobjects.Count;
		float move = vely;
		float targetys = btn1.transform.localPosition.y + move;
		
		// Past either limit, a drag is slowed to 0.2 of its velocity. After release, motion
		// further out moves half the distance back and reverses at 0.2 speed. Motion inward sets
		// velocity to half the remaining gap, e.g. btn1 at -110 with ytop -120 moves -5, then
		// -2.5.
		if( targetys > ytop ){
			if( isMouseDown ){
				vely *= 0.2f;
				move = vely;
			}else{
				if( vely > 0 ){
					//error position;
					
					move = ytop - btn1.transform.localPosition.y;
					move *= 0.5f;
					vely *= -0.2f;
				}else{
					//over aria opt.
					
					move = ytop - btn1.transform.localPosition.y;
					vely = move *0.5f;
					move = vely;
				}
			}
		}else
		if( targetys < ybottom ){
			if( isMouseDown ){
				vely *= 0.2f;
				move = vely;
			}else{
				
				if( vely < 0 ){
					//error position;
					move = ybottom - btn1.transform.localPosition.y;
					move *= 0.5f;
					vely *= -0.2f;
				}else{
					//over aria opt.
					move = ybottom - btn1.transform.localPosition.y;
					vely = move *0.5f;
					move = vely;
				}
			}
		}
		ymoveval += Math.Abs(move);
		// The same offset goes to every gathered object, which keeps their layout intact.
		for( int i=0;i<cnt;i++)
		{
			GameObject go = scrollobjects[i];
			v = go.transform.localPosition;
			v.y += move;
			go.transform.localPosition = v;
		}
	}
	
	void RenderScrollBar()
	{
		// The bar widens from 12 to 15 while a bar press is counting.
		scroll_back.width = pressingTime>0 ? 15 : 12;
		scroll_front.width = pressingTime>0 ? 15 : 12;
		// The bar's x scales with 2 / scaleresult, and the track height divides by that same
		// factor.
		float magx = ( 2.0f / DeckDisplayScale.scaleresult);
		Vector3 v = scroll_back.transform.localPosition;
		v.x = 149 * magx;
		v.y = y0 + 22;
		scroll_back.transform.localPosition = v;
		v.z = -10;
		scroll_front.transform.localPosition = v;
		
		float archeight = (y0 - y1);
		archeight *= (1f/magx);//baseposition 
		// E.g. with y0 - y1 = 195.5 and scaleresult 2, magx is 1 and the track is 479 high.
		scroll_back.height = (int)(archeight * 2 +88);
		
		float targety = btn1.transform.localPosition.y;
		float height = ytop - ybottom;
		float hw = ytop - targety;
		// r is 1 with btn1 at ytop and 0 at ybottom. Outside 0.01..0.99 it snaps to 0 or 1, and
		// overshoot shrinks the thumb by 50 per unit of r, e.g. r = 1.2 gives 323.
		float r = 1-(hw/height);
		if( r < 0.01f ){
			scroll_front.height = (int)(333f - 50f * (0 - r));
			r = 0;
		}else
		if( r > 0.99f ){
			scroll_front.height = (int)(333f - 50f * (r - 1));
			r = 1;
		}else{
			scroll_front.height = 333;
		}
		// The thumb slides down the free track length by r.
		v.y = v.y - r * (scroll_back.height * 0.5f - scroll_front.height * 0.5f);
		scroll_front.transform.localPosition = v;
		
		// The front collider's center sits half a thumb height below the sprite's position and its
		// height matches the thumb, so it follows the visible thumb.
		Vector3 cv = collider_front.center;
		cv.y = -scroll_front.height * 0.5f;
		collider_front.center =  cv;
		Vector3 cs = collider_front.size;
		cs.y = scroll_front.height * 1f;
		collider_front.size = cs;
		
		// The back collider's center is placed the same way for the track.
		cv = collider_back.center;
		cv.y = -scroll_back.height * 0.5f;
		collider_back.center = cv;
		cs = collider_back.size;
		cs.y = -scroll_back.height * 1;
		collider_back.size = cs;
	}
	
	// Use this for initialization
	void Start()
	{
		// Identifies this page to DeckPageViewController code.
		pagetype = "home";
	}
	
	// Update is called once per frame
	void Update()
	{
		if( !isShowing ) return;
		CheckBackKeyPressed();
		// While questTutorialFinished is false the bar is drawn but no scrolling happens.
		// Afterwards, a positive isFloatingNum pauses both scrolling and the bar.
		if( deckview.root.questTutorialFinished == false ) //! チュートリアル中は何もさせない
		{
			RenderScrollBar();
		}
		else
		{
			if( deckview.isFloatingNum > 0 ) return;
			
			RenderScroll();
			RenderScrollBar();
		}
	}
	public override void OnBackKeyPressed ()
	{
		// Cleared first so Update stops acting from the next frame; the deck view then handles the
		// key.
		isShowing = false;
		deckview.OnBackKeyPressed();
	}
}
