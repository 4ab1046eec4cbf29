/*
 * Shows the weapon collection book as a scrolling grid, four icons per row. Show builds a pool of
 * 36 icons from the master weapon list. Each frame, Update turns a touch drag or a scrollbar press
 * into a vertical velocity, moves every icon by it, and carries whole rows of four from one end of
 * the pool to the other, so 36 icons cover the full list. Icons report presses through
 * OnPressIcon, and Update decides whether a press opens the detail popup. Hide destroys the pool,
 * so Show must run again before Update does any work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Serializable record of one weapon's stats; the initialized fields start at 0 except
/// maxLimitBreakCount, which starts at 9.
/// </summary>
[Serializable]
public class DeckWeaponPocketDataClone {
	public int atkTypeId { get; set; }
	public int limitBreakCount = 0;
	public int weaponID = 0;
	public int level = 0;	

	public int currentHp { get; set; }
	public int currentAtk { get; set; }
	public int currentDef { get; set; }
	public int currentHeal { get; set; }
	public int cost { get; set; }
	public int exp = 0;
	public int currentNeedExp { get; set; }
	public int currentAwardExp { get; set; }
	public int currentComposePrice { get; set; }
	public int currentSalePrice { get; set; }
	public int maxLimitBreakCount = 9;
}

/// <summary>
/// One grid cell; presses reach the page only while zukan is set, and Hide clears it before
/// destroying the icon.
/// </summary>
public class DeckZukanIconController: MonoBehaviour {
	public DeckZukanPageViewController zukan;
	public UILabel label;
	public UISprite notget;
	public UISprite image;
	public UISprite back;
	public WeaponData data;
	public float y;

	public void OnPressFunc() {		
		if(zukan != null){
			zukan.OnPressIcon(this);
		}
	}
	public void OnReleaseFunc() {
		if(zukan != null){
			zukan.OnReleaseIcon(this);
		}
	}
	public void Initialize() {
	}

	/// <summary>
	/// SetData reads zukan.deckview, so zukan must be assigned first. A weapon the history reports
	/// as new shows only the not-obtained sprite and has its collider off, so it cannot be pressed.
	/// </summary>
	public void SetData(WeaponData w) {
		data = w;
		IconManager.SetIconAt(image, w.id, false);
		label.text = "No." + NumberUtil.StepDegits(w.collectionId, 4);
		bool b = zukan.deckview.root.data.weaponHistoryData.isNew(data.id);
		if(b){
			Util.Active(notget.gameObject, true);
			Util.Active(image.gameObject, false);
			Util.Active(back.gameObject, false);
			GetComponent<BoxCollider>().enabled = false;
		}else{
			Util.Active(notget.gameObject, false);
			Util.Active(image.gameObject, true);
			Util.Active(back.gameObject, true);
			GetComponent<BoxCollider>().enabled = true;
		}
	}
	
}


public class DeckZukanPageViewController : DeckPageViewController {

	public List<WeaponData> currentWeaponList = new List<WeaponData>();
	/// <summary>
	/// Size of the recycled pool, nine rows of four; Show and Update index icons 0 to iconNum - 1,
	/// so the list must hold this many entries.
	/// </summary>
	private int iconNum = 36;
	public List<DeckZukanIconController> icons = new List<DeckZukanIconController>();
	public List<DeckZukanIconController> icons_out_top = new List<DeckZukanIconController> ();
	public List<DeckZukanIconController> icons_out_bottom = new List<DeckZukanIconController> ();
	public List<DeckZukanIconController> icons_in = new List<DeckZukanIconController> ();

	private bool isShowingShousai = false;
	private float dragStartYpos = 0;
	private float velx = 0;
	private float vely = 0;
	/// <summary>
	/// Cache for GetTotalHeight; any value above zero is returned as is, and -1 means not yet
	/// computed.
	/// </summary>
	private int _totalHeight = -1;
	private Vector3 startmousepos;
	private Vector3 lastmousepos;
	private Vector3 movedmousepos;
	private float iconPressingTime = 0;

	/// <summary>
	/// Grid layout: X0/Y0 place the top-left icon, W and H are the column and row pitch, and S
	/// scales each icon; Show reassigns Y0.
	/// </summary>
	static int X0 = -98;
	static int Y0 = 140 + 10 + 3;
	static int W = 65;
	static int H = 75;
	static float S = 0.574f;

	public bool isMouseDown = false;
	public DeckZukanIconController pressingIcon;

	private int firstID;
	private int lastID;
	private int isHitTopOrBottom = 0;
	/// <summary>
	/// Sum of every vely applied since Show; RenderScrollBar divides it by GetTotalHeight to place
	/// the thumb.
	/// </summary>
	public float ypos = 0;
	public float lastypos = 0;
	private int dansuCount = 0;
	public BoxCollider collider_front;
	public BoxCollider collider_back;
	/// <summary>
	/// 0 when no scrollbar part is held, 1 for the thumb and 2 for the track; cleared on release.
	/// </summary>
	public int pressing = 0;
	/// <summary>
	/// Grows while the scrollbar is held; at 6 or more, Update scrolls from the scrollbar instead
	/// of the drag.
	/// </summary>
	private int pressingTime = 0;
	private bool isAfterDragging = false;

	public UISprite base_all;
	public UISprite base_top;
	public UISprite base_bottom;
	public UISprite base_body;
	public UILabel keiyaku_label_1;
	public UILabel keiyaku_label_2;
	public UISprite keiyaku_base;

	public UISprite scroll_back;
	public UISprite scroll_front;


	public GameObject layer;
	public UIImageButton btn_back;
	public GameObject zukanIcon;

	public override void Initialize () {
		isShowing = false;
	}

	public override void Show () {
		Util.Active(base_top.gameObject, false);
		Util.Active(base_body.gameObject, false);
		Util.Active(base_bottom.gameObject, false);

		isShowingShousai = false;
		isMouseDown = false;

		// Show reads entries 0 to iconNum - 1, so the list needs at least 36 weapons; rows are
		// later refilled by id plus or minus one.
		currentWeaponList = deckview.root.masterData.weapon.list;
		this.firstID = currentWeaponList[0].id;
		this.lastID = currentWeaponList[currentWeaponList.Count - 1].id;

		// Obtained count over total, each padded to four digits.
		keiyaku_label_1.text = NumberUtil.StepDegits(GetKeiyakuCount(), 4);
		keiyaku_label_2.text = NumberUtil.StepDegits(currentWeaponList.Count, 4);

		if (DeckDisplayScale.scaleresult > 2) {
			keiyaku_label_1.transform.localPosition = new Vector3 (keiyaku_label_1.transform.localPosition.x,
				240,
				keiyaku_label_1.transform.localPosition.z);
			keiyaku_label_2.transform.localPosition = new Vector3 (keiyaku_label_2.transform.localPosition.x,
				240,
				keiyaku_label_2.transform.localPosition.z);
			keiyaku_base.transform.localPosition = new Vector3 (keiyaku_base.transform.localPosition.x,
				240,
				keiyaku_base.transform.localPosition.z);



			btn_back.transform.localPosition = new Vector3 (btn_back.transform.localPosition.x,
				240,
				btn_back.transform.localPosition.z);

		} else {

			keiyaku_label_1.transform.localPosition = new Vector3 (keiyaku_label_1.transform.localPosition.x,
				207,
				keiyaku_label_1.transform.localPosition.z);
			keiyaku_label_2.transform.localPosition = new Vector3 (keiyaku_label_2.transform.localPosition.x,
				207,
				keiyaku_label_2.transform.localPosition.z);
			keiyaku_base.transform.localPosition = new Vector3 (keiyaku_base.transform.localPosition.x,
				207,
				keiyaku_base.transform.localPosition.z);



			btn_back.transform.localPosition = new Vector3 (btn_back.transform.localPosition.x,
				207,
				btn_back.transform.localPosition.z);
		}


		// Grid origin is 180 on larger scales and 150 otherwise; the scrollbar and the top spring
		// also read Y0.
		Y0 = DeckDisplayScale.scaleresult > 2 ? (180) : (150);

		int i = 0;

		int c = 4;
		int count = this.iconNum;

		// Example: i = 5 gives xi = 1 and yi = 1, so the icon sits at (X0 + 65, Y0 - 75).
		for(i = 0; i < count; i++){
			int xi = i % c;
			int yi = i / c;

			GameObject icon = Instantiate(zukanIcon, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			icon.transform.parent = layer.transform;
			icon.transform.transform.localScale = new Vector3(S, S, S);
			icon.transform.transform.localPosition = new Vector3(X0 + xi * W, Y0 - yi * H);

			DeckZukanIconController dzi = icon.GetComponent<DeckZukanIconController> ();
			
			dzi.zukan = this;
			dzi.SetData (currentWeaponList[i]);
			icons.Add (dzi);
			
			// Icons stay inactive until the layer scale below is set, and the later loop activates
			// all of them.
			icon.SetActive(false);
		}


		isShowing = true;
		isBackKeyAcceptable = true;
		btn_back.isEnabled = true;

		bool b = true;
		btn_back.gameObject.SetActive(b);
		this.ypos = 0;
		this.scroll_back.gameObject.SetActive (b);
		this.scroll_front.gameObject.SetActive (b);

		if (DeckDisplayScale.scaleresult > 2) {
			float s = 0.9f;
			layer.transform.localScale = new Vector3 (s, s, s);
		}



		count = this.iconNum;
		for(i = 0; i < count; i++){
			DeckZukanIconController dzic = icons[i];
			dzic.gameObject.SetActive(true);
		}


	}

	/// <summary>
	/// Counts entries the weapon history does not report as new, the same test SetData uses for the
	/// not-obtained look; an empty list gives 0.
	/// </summary>
	private int GetKeiyakuCount(){

		

		int n = 0;

		int count = this.currentWeaponList.Count;
		for(int i = 0; i < count; i++){

			WeaponData dzic = this.currentWeaponList[i];

			if(this.deckview.root.data.weaponHistoryData.isNew(dzic.id) == true){
				continue;
			}
			n = n + 1;
		}

		return n;
	}


	/// <summary>
	/// Rows are the index of lastID plus one, divided by four and rounded up. Example: lastID at
	/// index 149 gives 150 entries, 38 rows and 38 * 75 - 375 = 2475. It also stores dansuCount,
	/// which RenderScrollBar reads only after calling this.
	/// </summary>
	private int GetTotalHeight(){
		if (this._totalHeight > 0) {
			return this._totalHeight;
		}
		WeaponData w = this.GetWeaponByID (this.lastID);
		
		int index = this.GetListIndexOf (w) + 1;
		
		int danCount = 0;
		for(; danCount * 4 < index; danCount++){
		}
		
		this.dansuCount = danCount;
		
		int i = danCount * H - 375;
		this._totalHeight = i;

		return i;
	}

	/// <summary>
	/// Linear scan matching by id; returns -1 when no entry matches.
	/// </summary>
	private int GetListIndexOf(WeaponData w){
		
		int count = this.currentWeaponList.Count;
		for(int i = 0; i < count; i++){
			WeaponData item = this.currentWeaponList[i];
			if(item.id == w.id){
				return i;
			}
		}
		return -1;
	}

	private WeaponData GetWeaponByID(int i){

		return this.currentWeaponList.Find (delegate(WeaponData item){
			return item.id == i;
		} );
	}


	/// <summary>
	/// Looks up the id offset by x, not the list position, and returns null when no weapon has that
	/// id.
	/// </summary>
	private WeaponData GetNextWeaponOf(WeaponData w, int x){

		int id = w.id + x;

		return this.currentWeaponList.Find (delegate(WeaponData item){
			return item.id == id;
		} );
	}

	/// <summary>
	/// Drops the frame rate to 30, detaches each icon so late presses are ignored, then destroys
	/// the pool.
	/// </summary>
	public override void Hide () {
		Application.targetFrameRate =  30;
		this.isShowing = false;
		this.isBackKeyAcceptable = false;
		this.btn_back.isEnabled = false;
		this.pressingIcon = null;

		bool b = false;
		this.btn_back.gameObject.SetActive(b);
		this.scroll_back.gameObject.SetActive (b);
		this.scroll_front.gameObject.SetActive (b);

		int count = this.icons.Count;
		for(int i = 0; i < count; i++){
			DeckZukanIconController dzic = icons[i];
			dzic.zukan = null;

			UnityEngine.GameObject.Destroy(dzic);
			UnityEngine.GameObject.Destroy(dzic.gameObject);
		}
		icons.Clear();
	}

	/// <summary>
	/// The thumb's fraction is ypos over the total height, clamped to 0..1; its height is 6 rows'
	/// share of the track, at least 40. Example: track 680 and 38 rows give 107, travel 340 - 53.5
	/// = 286.5, and fraction 0.5 moves the thumb 143 down. Bar width grows from 12 to 15 while the
	/// scrollbar is held.
	/// </summary>
	void RenderScrollBar(){
	
		float s = layer.transform.localScale.x;

		float x = (X0 + W * 3.5f) * s + 15;

		float	y = Y0 + 50f * S + 9;

		y = y * s;

		scroll_back.transform.localPosition = new Vector3(x, y, scroll_back.transform.localPosition.z);
		scroll_back.height = DeckDisplayScale.scaleresult > 2 ? (700) : (680);
		scroll_back.width = pressingTime > 0 ? (15) : (12);
		scroll_front.width = pressingTime > 0 ? (15) : (12);
		float pos = (float)ypos / (float)GetTotalHeight();

		if(pos < 0){
			pos = 0;
		}else if(pos > 1){
			pos = 1;
		}

		float hheight = 6f / (float)dansuCount;

		scroll_front.height = (int)(hheight * scroll_back.height);
		if(scroll_front.height < 40){
			scroll_front.height = 40;
		}

		float schioso = scroll_back.height * 0.5f - scroll_front.height * 0.5f;

		scroll_front.transform.localPosition = new Vector3(x, y - pos * schioso, scroll_front.transform.localPosition.z);
		
		// The colliders are resized with the sprites, so the touch areas match the drawn thumb and
		// track.
		Vector3 center = collider_front.center;
		center.y = -scroll_front.height * 0.5f;
		collider_front.center = center;

		
		Vector3 size = collider_front.size;
		size.y = scroll_front.height * 1f;
		collider_front.size = size;
		
		center = collider_back.center;
		center.y = -scroll_back.height * 0.5f;
		collider_back.center = center;
		
		size = collider_back.size;
		size.y = -scroll_back.height * 1f;
		collider_back.size = size;

	}

	private void Start() {
		pagetype = "zukan";
	}


	public void OnPressScrollFront(){
		pressing = 1;
	}
	public void OnPressScrollBack(){
		pressing = 2;
	}


	public void OnPressIcon(DeckZukanIconController icon){
		this.pressingIcon = icon;
	}

	public void OnReleaseIcon(DeckZukanIconController icon){
	}

	/// <summary>
	/// The guard prevents a second popup; the flag is cleared by HideShousai or by Update once
	/// deckview reports no floating windows.
	/// </summary>
	public void ShowShousai(WeaponData data) {
		if (isShowingShousai) {
			return;
		}

		deckview.root.sound.PlaySE("se_button_tap_1");

		isShowingShousai = true;
		deckview.ShowFloatShousai (data,false,true,false);
	}

	public void HideShousai() {
		deckview.root.sound.PlaySE("se_button_tap_2");

		isShowingShousai = false;
		deckview.HideFloatShousai ();
	}


	void Update() {
		if (this.isShowing) {

		} else {
			return;
		}

		CheckBackKeyPressed ();

		// While the popup is open and deckview still has floating windows, input and scrolling are
		// skipped.
		if (this.isShowingShousai) {
			if(this.deckview.isFloatingNum > 0){
				return;
			}else{
				this.isShowingShousai = false;
			}
		}


		bool b = false;
		// A touch counts only when button 0 is down, the first touch has fingerId 0, and fewer
		// than three touches are present.
		if (Input.GetMouseButton (0)) {
			Touch t = Input.GetTouch (0);
			b = t.fingerId == 0;

			if (Input.touchCount > 2) {
				b = false;
			}
		}
		

		if (b) {


			Vector3 mousepos = GetScreenPos (GetTouchPoint ());
			
			// First frame of a press: record the start points and reset the travel and hold
			// counters.
			if (isMouseDown == false) {
				lastmousepos = mousepos;
				startmousepos = mousepos;
				dragStartYpos = ypos;
				movedmousepos.x = 0;
				movedmousepos.y = 0;
				movedmousepos.z = 0;
				iconPressingTime = 0;
				this.isAfterDragging = false;
			}
			float xmov = mousepos.x - startmousepos.x;
			float ymov = mousepos.y - startmousepos.y;
			
			velx = xmov;
			float s = layer.transform.localScale.x;
			// Per-frame finger delta times the layer scale, so the grid follows the finger.
			vely = (mousepos.y - lastmousepos.y) * s;

			// Sums absolute per-frame travel, so back-and-forth wiggling still counts; a magnitude
			// under 10 counts as a tap.
			movedmousepos.x += Math.Abs (mousepos.x - lastmousepos.x);
			movedmousepos.y += Math.Abs (mousepos.y - lastmousepos.y);
			
			lastmousepos = mousepos;
			isMouseDown = true;


			if (pressingIcon != null) {
				iconPressingTime = iconPressingTime + 1;
			}
			
			// A long press is more than 30 frames on an icon with under 10 units of travel.
			// Clearing pressingIcon stops the release from opening the popup again.
			if (iconPressingTime > 30 && movedmousepos.magnitude < 10) {
				ShowShousai(pressingIcon.data);

				pressingIcon = null;

				movedmousepos.x = 0;
				movedmousepos.y = 0;
				movedmousepos.z = 0;
				iconPressingTime = 0;
			}
		} else {
			// On the release frame a tap opens the detail. If the scrollbar was held, velocity is
			// zeroed so nothing flings. After that, velocity decays 5% per frame.
			if(this.isMouseDown){
				this.isAfterDragging = true;
				if(this.pressingIcon != null){
					if(movedmousepos.magnitude < 10){
						this.ShowShousai(pressingIcon.data);
					}
				}
				if(this.pressingTime > 0){
					vely  = vely*0;
				}
				this.pressing = 0;
				this.pressingIcon = null;

				movedmousepos.x = 0;
				movedmousepos.y = 0;
				movedmousepos.z = 0;
				iconPressingTime = 0;
			}
			this.pressingTime = 0;
			isMouseDown = false;

			velx = velx * 0.95f;
			vely = vely * 0.95f;
		}
		

		// A moving thumb adds 5 per frame, so it reaches the threshold of 6 in two frames; a still
		// thumb or the track adds 1, which takes six.
		if (pressing == 1) {
			if(Math.Abs(vely) > 0.1f){
				pressingTime = pressingTime + 5;

			}else{
				pressingTime = pressingTime + 1;
				
			}
		} else if (pressing == 2) {
			pressingTime = pressingTime + 1;
		}else{
			pressingTime = 0;
		}
		
		// Scrollbar mode maps the touch height along the track to a target fraction, and vely
		// becomes half the gap to the current fraction in content units. At scale 1 the content
		// may run up to H past the total height; on larger scales it stops at the total.
		if (pressingTime >= 6) {

			movedmousepos.x = 0;
			movedmousepos.y = 0;
			movedmousepos.z = 0;



			float mag = DeckDisplayScale.scaleresult > 2 ? (1.1f) : (1f);
			
			Vector3 localpos = GetLocalPos (GetTouchPoint ());
			
			float ymin = scroll_back.transform.localPosition.y * 1f;
			float pos1 = ymin - scroll_back.height * 0.5f * mag + scroll_front.height * 0.5f * 1f;
			float schioso = scroll_back.height * 0.5f - scroll_front.height * 0.5f;
			float pos0 = (float)ypos / (float)(GetTotalHeight () + H);
			
			
			float pos = (ymin - localpos.y - scroll_front.height * 0.25f) / schioso;
			if (pos < 0) {
				pos = 0;
			} else if (pos > 1) {
				pos = 1;
			}
			
			if (pos0 < 0) {
				pos0 = 0;
			} else if (pos0 > 1) {
				pos0 = 1;
			}

			
			float poss = pos - pos0;
			
			vely = GetTotalHeight() * poss * 1f;
			
			print (ypos + ":" + GetTotalHeight());
			
			if(mag == 1){
				if(ypos + vely - GetTotalHeight() >= H){
					vely = H + GetTotalHeight() - ypos;
				}
			}else{
				if(ypos + vely - GetTotalHeight() >= 0){
					vely = 0 + GetTotalHeight() - ypos;
				}
			
			}

			vely *= 0.5f;
		}

		// Velocity before the edge adjustments, so the sign tests below see the drag direction.
		float vely0 = vely;



		float my = 0;

		// If the icon holding firstID has sunk below Y0, a released grid springs back by a third
		// of the gap per frame. A drag that pushes further down is cut to a ninth.
		if (GetTopIcon () != null) {
			DeckZukanIconController dzic0 = GetTopIcon ();
			if (dzic0.transform.localPosition.y < Y0) {
				if(!isMouseDown){
					my = Y0 - dzic0.transform.localPosition.y;
					vely = my * 0.333f;
				}else{
					if(vely0 < 0){
						vely = Math.Abs(vely) * -0.111f;
					}
				}
			}
		}

		// If the lastID icon has risen to -100 or above, a released grid springs down. Upward drag
		// is cut to a third, and no upward motion is allowed while the scrollbar is held.
		if (GetBottomIcon () != null) {
			DeckZukanIconController dzicb = GetBottomIcon ();
			if (dzicb.transform.localPosition.y >= -100) {
				if(!isMouseDown){
					my = -100 - dzicb.transform.localPosition.y;
					vely = my * 0.333f;
				}else{
					if(vely0 > 0){
						vely = Math.Abs(vely) * 0.333f;
					}
					if(pressingTime > 0){
						if(vely > 0){
							vely = 0;
						}
					}
				}
			}
		}

		// Only the final vely is added, so the scrollbar stays in step with the icons.
		ypos += vely;
		this.RenderScrollBar ();
		
		int i = 0;
		
		int count = this.iconNum;
		for(i = 0; i < count; i++){
			DeckZukanIconController dzic = icons[i];
        	Vector3 mm = dzic.transform.localPosition;
			mm.y += vely;
			
			dzic.transform.localPosition = mm;
		}
		
		
		// While the first pooled icon is at or below 250 and is not the first weapon, the last
		// four icons are moved to the front one row higher, filled with descending ids. Once the
		// front holds firstID, the rest of that row repeats firstID and is hidden. Each icon keeps
		// its x, so columns stay aligned because 36 is a whole number of rows.
		if(this.icons[0].data.id != firstID){
			while(this.icons[0].transform.localPosition.y <= 250){
				float yy = this.icons[0].transform.localPosition.y;
				for(int j = 0; j < 4; j++){
					DeckZukanIconController dzic = this.icons[icons.Count - 1];
					this.icons.RemoveAt(icons.Count - 1);


					if(this.icons[0].data.id == firstID){
						Util.Active(dzic.gameObject, false);
						dzic.SetData(this.GetWeaponByID(firstID));
					}else{
						Util.Active(dzic.gameObject, true);
						dzic.SetData(this.GetNextWeaponOf(this.icons[0].data, -1));
					}

					this.icons.Insert(0, dzic);

					Vector3 v = dzic.transform.localPosition;
					v.y = yy + 1 * H;
					dzic.transform.localPosition = v;
				}

			}
		}

		// Mirror of the top refill: rows go to the bottom while the last icon is at or above -250,
		// and slots past lastID are hidden.
		if(icons[icons.Count - 1].data.id != lastID){
			while(this.icons[icons.Count - 1].transform.localPosition.y >= -250){
				float yy = this.icons[icons.Count - 1].transform.localPosition.y;
				for(int j = 0; j < 4; j++){
					DeckZukanIconController dzic = this.icons[0];
					this.icons.RemoveAt(0);

					if(this.icons[icons.Count - 1].data.id >= lastID){
						Util.Active(dzic.gameObject, false);
						dzic.SetData(this.GetWeaponByID(lastID));
					}else{
						Util.Active(dzic.gameObject, true);
						dzic.SetData(this.GetNextWeaponOf(this.icons[icons.Count - 1].data, 1));
					}
					this.icons.Add(dzic);
					
					Vector3 v = dzic.transform.localPosition;
					v.y = yy + -1 * H;
					dzic.transform.localPosition = v;
				}
			}
		}
		// Runs the spring again after recycling. base_top is placed 100 * S * 0.5 + 10 (about
		// 38.7) above the first icon, or parked at a fixed height when no first icon is pooled.
		if (GetTopIcon () != null) {
			DeckZukanIconController dzic0 = GetTopIcon ();
			if (dzic0.transform.localPosition.y < Y0) {
				if(!isMouseDown){
					my = Y0 - dzic0.transform.localPosition.y;
					vely = my * 0.333f;
				}else{
					if(vely0 < 0){
						vely = Math.Abs(vely) * -0.333f;
					}
				}
			}
			
			
			Vector3 hoge0 = dzic0.transform.localPosition;
			hoge0.x = 0;
			hoge0.y += (100 * S * 0.5f + 10) * 1;
			base_top.transform.localPosition = hoge0;
		} else {
			Vector3 hoge = base_top.transform.localPosition;
			hoge.y = 382.6017f;
			base_top.transform.localPosition = hoge;
		}
		
		this.base_all.transform.localPosition = this.base_top.transform.localPosition;



		// The body starts half of base_top's height below the top sprite.
		Vector3 hogee = base_top.transform.localPosition;
		hogee.y -= base_top.height * 0.5f;
		hogee.y += 0.1f;
		this.base_body.transform.localPosition = hogee;

		// base_bottom sits 5 units below the last icon. The body height is twice the top-to-bottom
		// gap minus the bottom sprite's height, and the bottom then snaps to the body's lower
		// edge. Without a last icon the body is 1200 tall.
		if(GetBottomIcon() != null){
			DeckZukanIconController dzicb = GetBottomIcon ();
			if (dzicb.transform.localPosition.y > -100) {
				if(!isMouseDown){
					my = -100 - dzicb.transform.localPosition.y;
					vely = my * 0.333f;
				}else{
					if(vely0 > 0){
						vely = Math.Abs(vely) * 0.333f;
					}
				}
			}
			


			Vector3 hoge0 = dzicb.transform.localPosition;
			hoge0.x = 0;
			hoge0.y -= (5);
			base_bottom.transform.localPosition = hoge0;
			
			float hsa = base_top.transform.localPosition.y - base_bottom.transform.localPosition.y;
			hsa *= 2;
			hsa -= base_bottom.height * 1;
			base_body.height = (int)hsa;
			
			Vector3 bodyy = base_bottom.transform.localPosition;
			bodyy.y = this.base_body.transform.localPosition.y - base_body.height * 0.5f;
			
			bodyy.y ++;
			base_bottom.transform.localPosition = bodyy;
		}else{
			base_body.height = 1200;
		}

		this.base_all.height = (int)(this.base_top.height * 1 + this.base_body.height * 1 + this.base_bottom.height * 1);


		lastypos = ypos;
	}

	
	/// <summary>
	/// Scans from the end for an active icon holding lastID; hidden filler copies are skipped, and
	/// null means the last row is not in the pool.
	/// </summary>
	private DeckZukanIconController GetBottomIcon(){
		int count = icons.Count;

		for(int o = count - 1; o > -1; o--){
			DeckZukanIconController dzic = icons[o];
			if(dzic.data.id == this.lastID && dzic.gameObject.activeSelf){
				return dzic;
			}
		}
		return null;
	}


	private DeckZukanIconController GetTopIcon(){
		int count = icons.Count;
		
		for(int o = 0; o < count; o++){
			DeckZukanIconController dzic = icons[o];
			if(dzic.data.id == this.firstID && dzic.gameObject.activeSelf){
				return dzic;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Screen point to this page's local space; scrollbar mode compares it with the scroll sprites'
	/// positions.
	/// </summary>
	private Vector3 GetLocalPos(Vector3 p){
		
		Vector3 worldpos = deckview.cam.ScreenToWorldPoint (p);   // マウスのスクリーン座標からワールド座標に変換して代入
		
		Vector3 localpos = base.transform.InverseTransformPoint (worldpos);
		
		return localpos;
		
	}

	/// <summary>
	/// Screen point to camera-local space; used only for drag deltas.
	/// </summary>
	private Vector3 GetScreenPos(Vector3 p){

		Vector3 worldpos = deckview.cam.ScreenToWorldPoint (p);   // マウスのスクリーン座標からワールド座標に変換して代入
		Vector3 localpos = deckview.cam.transform.InverseTransformPoint (worldpos);
		
		return localpos;
		
	}

	/// <summary>
	/// Only the first touch is read.
	/// </summary>
	private Vector3 GetTouchPoint(){
		Touch touch = Input.GetTouch(0);
		Vector3 vector = touch.position;
		return vector;
	}

	/// <summary>
	/// Stops Update before handing the back action to deckview.
	/// </summary>
	public override void OnBackKeyPressed()
	{
		print ("OnBackKeyPressed"); 
 
		this.isShowing = false;
		deckview.OnClickBackBtn ();
	}

	void OnDestroy() {
	}
}
