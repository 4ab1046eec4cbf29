/*
 * Shows a detail panel for one weapon pocket, with a card view and a torso view. ShowData stores
 * the pocket and root, then runs the _ShowData coroutine. That coroutine fills the labels,
 * limit-break stars and skill views, loads the card texture from an asset bundle and fades it in.
 * While the panel is visible in card mode and no transition is running, Update alternates between
 * the base stat labels and the limit-break bonus labels and drives the three-panel slider.
 * Clicking the card runs _ShowTorso, and clicking the torso returns to the card through HideTorso.
 * Initialize must run before Show or Hide, and isPlayingTransition is shared between the
 * coroutines and the per-frame callbacks registered with EnterFrameController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckCommonShousaiFloatViewController : MonoBehaviour {
	public UISprite scl_arrow_l;
	public UISprite scl_arrow_r;
	bool isDragging;
	public List<GameObject> scl_objects;
	int targetIndex;
	float velx;
	Vector3 lastMousePos;
	public List<UISprite> dots;
	public UILabel label_ua_name;
	public UILabel label_ua_description;
	public UILabel label_ua_zan;
	public UILabel label_ua_totu;
	public UILabel label_ua_sai;
	public UILabel label_ua_geki;
	public UILabel label_ua_rt;

	bool isVisible = false;
	public UIImageButton btn_shousai;
	bool isPlayingTransition = false;
	public GameObject cardnode;
	public GameObject torsonode;
	public UISprite torsobase;
	public UITexture torsobg;
	public UITexture torso;
	public UILabel torsolabel;

	/// <summary>
	/// Local x at which the selected panel comes to rest (-133); panels are laid out W (330) apart
	/// from here.
	/// </summary>
	float X0 = -400+267;

	public event OnClickCardEventDelegate OnClickCardEvent;
	public delegate void OnClickCardEventDelegate ();


	public event OnClickTorsoEventDelegate OnClickTosoEvent;
	public delegate void OnClickTorsoEventDelegate ();

	/// <summary>
	/// Records the touch point so that the first drag frame measures its movement from where the
	/// press began.
	/// </summary>
	public void OnPressSlideArea () {
		isDragging = true;
		lastMousePos = GetMousePosition ();
	}

	public void OnClickSlideArrowLeft () {
		// Arrow taps are ignored while the panels still move faster than 1 unit per frame, so a
		// quick double tap cannot skip a panel.
		if (Mathf.Abs (velx) > 1f) return;
		// A positive velx makes OnReleaseSlideArea take its first branch and step the target one
		// panel to the left.
		velx = 2f;
		OnReleaseSlideArea ();
	}

	public void OnClickSlideArrowRight () {
		if (Mathf.Abs (velx) > 1f) return;
		velx = -2f;
		OnReleaseSlideArea ();
	}

	/// <summary>
	/// A flick faster than 1 unit per frame moves the target one panel in that direction. Otherwise
	/// the nearest panel is chosen, limited to one step from the previous target. For example, with
	/// target 0, velx 0.5 and panel 2 nearest, the target becomes 1.
	/// </summary>
	public void OnReleaseSlideArea () {
		isDragging = false;
		if (velx > 1f) {
			targetIndex--;
		} else if (velx < -1f) {
			targetIndex++;
		} else {
			int pre = targetIndex;
			targetIndex = GetCenterPanelIndex ();
			if (targetIndex > pre+1) targetIndex--;
			else if (targetIndex < pre-1) targetIndex++;
		}
		// Clamped to 0..2 because exactly three panels are driven.
		if (targetIndex < 0) {
			targetIndex = 0;
		} else if (targetIndex > 2) {
			targetIndex = 2;
		}
		UpdateDots (targetIndex);
	}

	/// <summary>
	/// Returns the index of the panel that would sit closest to X0 after 15 more frames at the
	/// current velocity. The list is sorted ascending by distance, so scl_objects must not be
	/// empty.
	/// </summary>
	int GetCenterPanelIndex () {
		int n = scl_objects.Count;
		List<PANELDIST> list = new List<PANELDIST>();
		for (int i = 0; i < n; i++) {
			PANELDIST p = new PANELDIST ();
			p.dist = Mathf.Abs (X0 - velx * 15f - scl_objects [i].transform.localPosition.x);
			p.obj = scl_objects [i];
			p.i = i;
			list.Add (p);		
	
		}
		list.Sort (delegate (PANELDIST x1, PANELDIST x2) {
    		if (x1.dist - x2.dist > 0) return 1;
		    if (x1.dist - x2.dist < 0) return -1;
		    return 0;
	
		} ); 
		return list [0].i;
	}

	/// <summary>
	/// Pairs a panel's projected distance with its index so that the sort can recover the index.
	/// </summary>
	struct PANELDIST {
		public float dist;
		public GameObject obj;
		public int i;
	}

	/// <summary>
	/// Requires at least one active touch. It returns the first touch in UI camera local space so
	/// that frame deltas are comparable with panel x movement.
	/// </summary>
	Vector3 GetMousePosition () {
		//スクリーン座標
		Vector3 data;
		Touch t = Input.GetTouch(0);
		data = (Vector3)t.position;

		//スクリーン座標をワールド座標に変換
		var mousePos = UICamera.mainCamera.ScreenToWorldPoint( data );
		//ワールド座標をカメラのローカル座標に変換
		var localPos = UICamera.mainCamera.transform.InverseTransformPoint(mousePos);
		return localPos;
	}

	/// <summary>
	/// While dragging, velx is half the finger's x movement since the last frame. After release, a
	/// spring moves the target panel to X0. For example, at distance 100 with velx 0, velx becomes
	/// (0 + 22) * 0.51 = 11.22.
	/// </summary>
	void UpdateSlideArea () {
		if (isDragging) {
			Vector3 pos = GetMousePosition ();
			velx = pos.x - lastMousePos.x;
			velx *= 0.5f;
			lastMousePos = pos;
		} else {
			velx *= 0.98f;
			float distToPos = X0 - scl_objects [targetIndex].transform.localPosition.x;
			// Within 5 units the remaining distance is used directly, so the panel lands exactly
			// on X0.
			if (Mathf.Abs (distToPos) < 5) {
				velx = distToPos;
			} else {
				velx = velx + distToPos * 0.22f;
				velx *= 0.51f;
				// Speed has a floor of 5 away from the snap zone, so the approach does not creep.
				if (Mathf.Abs (velx) < 5) {
					if (velx < 0) {
						velx = -5;
					} else if (velx > 0) {
						velx = 5;
					}
				}
			}
		}
		// The arrows rest at ±136 and move outward by a third of the remaining distance; at
		// distance 60 they sit at ±156.
		float distToPos2 = X0 - scl_objects [targetIndex].transform.localPosition.x;
		distToPos2 *= 0.333f;

		Vector3 arrowpos = scl_arrow_l.transform.localPosition;
		arrowpos.x = -136f - Mathf.Abs (distToPos2);
		scl_arrow_l.transform.localPosition = arrowpos;

		arrowpos = scl_arrow_r.transform.localPosition;
		arrowpos.x = 136f + Mathf.Abs (distToPos2);
		scl_arrow_r.transform.localPosition = arrowpos;

		// Resistance at the ends: motion is cut to 40% when the first panel is pushed right past
		// X0, or when the last panel is left of X0 with velx below 3.
		if (targetIndex == 0 && velx > 0) {
			if (scl_objects [0].transform.localPosition.x > X0)
				velx *= 0.4f;
		} else if (targetIndex == 2 && velx < 3) {
			if (scl_objects [2].transform.localPosition.x < X0)
				velx *= 0.4f;
		}
		// All three panels move by the same velx, so their W spacing never changes.
		for (int i = 0; i < 3; i++) {
			GameObject obj = scl_objects [i];
			Vector3 pos = obj.transform.localPosition;
			pos.x += velx * 1f;
			obj.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// The selected dot replays its TweenScale and switches to "dot_on" after a 0.1 s delay, while
	/// the others switch off at once. The left arrow is hidden at panel 0 and the right arrow at
	/// panel 2; dots needs at least three entries.
	/// </summary>
	void UpdateDots (int x) {
		int n2 = 3;
		for (int i = 0; i < n2; i++) {
			UISprite obj = dots [i];
			if (i == x) {
				obj.GetComponent<TweenScale> ().Reset ();
				obj.GetComponent<TweenScale> ().Play (true);
				System.Action hoge = () => {
					obj.spriteName = "dot_on";
				};
				EnterFrameController.DelayedCall (hoge, 0.1f);
			} else {
				obj.spriteName = "dot_off";
			}
		}
		Util.Active (scl_arrow_l.gameObject, !(x == 0));
		Util.Active (scl_arrow_r.gameObject, !(x == 2));

	}

	// Update is called once per frame
	void Update () {
		// The bonus labels are zeroed every frame, so they stay hidden unless the card branch
		// below raises them.
		label_hp_gtp.alpha = 0;
		label_kaifuku_gtp.alpha = 0;
		label_attack_gtp.alpha = 0;
		if (isVisible && showingtype == "card" && isPlayingTransition == false) {
			framecount++;
			// With a target of 60 fps, FRAME is 120 and omega = framecount/120 * π. v =
			// 3cos(omega) crosses 0 at frame 60 and reaches -3 at frame 120, so one full cycle
			// takes 240 frames.
			int FRAME = Application.targetFrameRate * 2;
			float omega = framecount / (float)FRAME * toRad * 180;
			if (omega < 0)
				omega = 0;
			float v = Mathf.Cos (omega) * 3f;
			// Negative framecount, set to -10 by _ShowData, keeps the base labels fully visible
			// for the first frames.
			if (framecount < 0) {
				v = 1f;
			}
			// Pockets with no limit breaks never show the bonus labels.
			if (_currentShowingWeaponPocketData.limitBreakCount == 0) {
				v = 1f;
			}
			// In the positive half the base labels are shown with alpha clamped to 1; in the
			// negative half the bonus labels take alpha -v.
			if (v >= 0) {
				if (v > 1)
					v = 1;
				label_kaifuku.alpha = label_attack.alpha = label_hp.alpha = v;
				label_hp_gtp.alpha = 
				label_kaifuku_gtp.alpha = 
				label_attack_gtp.alpha = 0;
			} else {
				label_hp_gtp.alpha = 
				label_kaifuku_gtp.alpha = 
				label_attack_gtp.alpha = -v;
				label_kaifuku.alpha = label_attack.alpha = label_hp.alpha = 0;
			}
			UpdateSlideArea ();
		}
	}

	/// <summary>
	/// Kept as a float so the omega division stays fractional and negative start values delay the
	/// cycle.
	/// </summary>
	float framecount = 0;
	WeaponPocketData _currentShowingWeaponPocketData;
	RootManager _root;
	public GameFloatRensaDropViewController skillInfoView_1;
	public GameFloatRensaDropViewController skillInfoView_2;
	public GameFloatRensaDropViewController skillInfoView_3;
	public UISprite slash1;
	public UISprite slash2;
	public UISprite slash3;
	public UITexture caradimage;
	public UILabel label_attack;
	public UILabel label_kaifuku;
	public UILabel label_level_max;
	public UILabel label_next;
	public UILabel label_level;
	public UILabel label_cost;
	public UILabel label_exp;
	public UILabel label_hp;
	public UILabel label_hp_gtp;
	public UILabel label_attack_gtp;
	public UILabel label_kaifuku_gtp;
	public UILabel label_gtp;
	public UILabel label_ls_name;
	public UILabel label_ls_desc;
	public string showingtype = "";

	/// <summary>
	/// Degrees to radians; toRad * 180 in Update equals π.
	/// </summary>
	const float toRad = Mathf.PI / 180.0f;
	const float toRot = 180.0f / Mathf.PI;
	/// <summary>
	/// When false, label_next shows "0" instead of the remaining experience.
	/// </summary>
	bool nextCount = true;

	/// <summary>
	/// Sets isPlayingTransition for the whole fill. Only the final fade callback clears it, which
	/// keeps ShowTorso and the slider idle until the card is fully visible.
	/// </summary>
	private IEnumerator _ShowData () {
		showingtype = "card";
		isPlayingTransition = true;
		caradimage.alpha = 0;

		velx = 0;
		targetIndex = 0;
		UpdateDots (0);
		for (int i = 0; i < 3; i++) {
			Vector3 slidepos = scl_objects [i].transform.localPosition;
			// Panels are placed at -133, 197 and 527, matching X0 plus W times the index.
			slidepos.x = -400+267 + W * i;
			scl_objects [i].transform.localPosition = slidepos;
		}
		cardnode.gameObject.SetActive (true);
		torso.gameObject.SetActive (false);
		cardnode.transform.localScale = new Vector3 (1f, 1f, 1f);
		WeaponPocketData pocket = _currentShowingWeaponPocketData;
		RootManager root = _root;
		UnitArtData ua = pocket.unitArtData;

		if (ua != null) {
			label_ua_name.text = ua.name;
			label_ua_description.text = ua.description + "。";
			label_ua_rt.text = ua.rechargeTurn + "ターン";
			label_ua_zan.text = NumberUtil.StepDegits (ua.needZanPt, 2);
			label_ua_totu.text = NumberUtil.StepDegits (ua.needTotsuPt, 2);
			label_ua_geki.text = NumberUtil.StepDegits (ua.needGekiPt, 2);
			label_ua_sai.text = NumberUtil.StepDegits (ua.needSaiPt, 2);
		} else {
			// Without unit art data, placeholder texts are shown in place of the values.
			label_ua_name.text = "なし";
			label_ua_description.text = "";
			label_ua_rt.text = "0ターン";
			label_ua_zan.text = "00";
			label_ua_totu.text = "00";
			label_ua_geki.text = "00";
			label_ua_sai.text = "00";
		}

		print ("リーダースキル処理");
		// Leader art is resolved in this order: the pocket's own data, then lookup by leaderArtId,
		// then the weapon's defaultLeaderArt. When leaderArtId is negative the labels stay "なし"
		// and the weapon is not consulted.
		if (pocket.leaderArtData == null) {
			label_ls_name.text = "なし";
			label_ls_desc.text = "";
			if (pocket.leaderArtId >= 0) {
				LeaderArtData ls = root.masterData.leaderArt.GetLeaderArtDataById(pocket.leaderArtId);
				if (ls != null) {
					print ("リーダースキルあり");
					print ("ls.name" + ls.name);
					print ("ls.description:" + ls.description);
					label_ls_name.text = ls.name;
					label_ls_desc.text = ls.description + "。";

				} else {
					print ("リーダースキルなし");
					WeaponData weapon = DeckMasterDataManagerProxy.root.masterData.weapon.GetWeaponDataById (pocket.weaponId);
					print ("ポケットにリーダースキルがないのでウェポンから引っ張る");
					if (weapon != null) {
						LeaderArtData myls = root.masterData.leaderArt.GetLeaderArtDataById (weapon.defaultLeaderArt);
						if (myls != null) {
							label_ls_name.text = myls.name;
							label_ls_desc.text = myls.description + "。";
						}
					} else {
						print ("それでもなければなし");
						label_ls_name.text = "なし";
						label_ls_desc.text = "";
					}
				}


			}






		} else {
			print ("リーダースキルあり");
			label_ls_name.text = pocket.leaderArtData.name;
			label_ls_desc.text = pocket.leaderArtData.description + "。";
			
		}
		label_ls_name.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		label_ls_desc.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		label_gtp.text = pocket.limitBreakCount + "/" + pocket.maxLimitBreakCount;
		int n = gtp_stars.Count;
		// Every star is activated and then deactivated, which leaves all of them off before the
		// per-pocket pass.
		for (int i = 0; i < n; i++) {
			gtp_stars [i].gameObject.SetActive (true);
			gtp_stars [i].gameObject.SetActive (false);
		}
		// For example, with max 5, count 3 and eight stars, stars 0 to 4 become visible and stars
		// 0 to 2 switch on.
		n = pocket.maxLimitBreakCount;
		if (n > gtp_stars.Count) {
			n = gtp_stars.Count;
		}
		for (int i = 0; i < n; i++) {
			gtp_stars [i].gameObject.SetActive (true);
			gtp_stars [i].spriteName = "gtp_star_off";
		}
		n = pocket.limitBreakCount;
		if (n > gtp_stars.Count) {
			n = gtp_stars.Count;
		}
		for (int i = 0; i < n; i++) {
			gtp_stars [i].spriteName = "gtp_star_on";
		}
		label_hp_gtp.text = "+" + pocket.limitBreakHp;
		label_kaifuku_gtp.text = "+" + pocket.limitBreakHeal;
		label_attack_gtp.text = "+" + pocket.limitBreakAtk;
		framecount = -10;
		label_attack.text = "" + pocket.currentAtk;
		label_cost.text = "" + pocket.cost;
		label_level.text = "" + NumberUtil.StepDegits (pocket.level, 2);
		// Remaining experience is clamped at 0 so that it never shows a negative value.
		int napocket = pocket.displayNeedExp - pocket.exp;
		if (napocket < 0)
			napocket = 0;
		label_next.text = "" + napocket;
		if (!nextCount) {
			label_next.text = "0";
		}
		label_exp.text = pocket.totalExp + ("");
		skillInfoView_1.Hide (1);
		skillInfoView_2.Hide (1);
		skillInfoView_3.Hide (1);

		// The weapon record is used without a null check, so pocket.weaponId must exist in the
		// master weapon data.
		WeaponData w = root.masterData.weapon.GetWeaponDataById (pocket.weaponId);


		label_level_max.text = "( 最大Lv." + w.maxLevel + " )";
		// Each skill view and its slash sprite are shown only when the skill id resolves; all
		// three views were hidden just above.
		SkillData s = root.masterData.skill.GetSkillDataById (w.skillId0);
		if (s != null) {
			slash1.gameObject.SetActive (true);
			skillInfoView_1.Show (s, 1);
		}
		s = root.masterData.skill.GetSkillDataById (w.skillId1);
		if (s != null) {
			slash2.gameObject.SetActive (true);
			skillInfoView_2.Show (s, 1);
		}
		s = root.masterData.skill.GetSkillDataById (w.skillId2);
		if (s != null) {


			slash3.gameObject.SetActive (true);
			skillInfoView_3.Show (s, 1);
		}
		label_kaifuku.text = "" + pocket.currentHeal;
		label_hp.text = "" + pocket.currentHp;
		string t0 = NumberUtil.StepDegits (pocket.weaponId, 4);
		string filename = "/weapons/card_" + t0 + ".bin";

		// Waits for the bundle to load. Unload(false) releases the bundle but keeps the loaded
		// texture in use.
		yield return StartCoroutine (root.api.LoadAssetBundle (filename, delegate(AssetBundle bundle) {
			Texture2D tex = bundle.Load ("card_" + t0) as Texture2D;
			caradimage.mainTexture = tex;

			bundle.Unload (false);
			bundle = null;
		})); 
		// Declared first so the lambda can remove itself. Adding 0.333 per frame reaches above
		// 0.99 on the third frame.
		System.Action hoge = null;
		hoge = () => {
			caradimage.alpha += 0.333f;
			if (caradimage.alpha > 0.99f) {
				caradimage.alpha = 1f;
				EnterFrameController.markAsRemovalFunc (hoge);
				Resources.UnloadUnusedAssets ();
				isPlayingTransition = false;
			}
		};
		EnterFrameController.AddEnterframe (hoge);
		showingtype = "card";
		label_hp_gtp.alpha = 0;
		label_kaifuku_gtp.alpha = 0;
		label_attack_gtp.alpha = 0;
	}

	/// <summary>
	/// The pocket and root are stored for the coroutine to read. _useUra also decides whether
	/// clicking the card opens the torso view.
	/// </summary>
	public void ShowData (WeaponPocketData pocket, RootManager root, bool _useUra = true, bool _nextCount = true) {
		useUra = _useUra;
		btn_shousai.gameObject.SetActive (useUra);
		showingtype = "card";
		_currentShowingWeaponPocketData = pocket;
		_root = root;
		nextCount = _nextCount;
		StartCoroutine ("_ShowData");
	}



	/// <summary>
	/// Reactivates only the children that were active when Initialize ran. Children added later are
	/// missing from the dictionary.
	/// </summary>
	public void Show () {
		if (!initialized)
			return;
		isVisible = true;
		framecount = 0;
		int n = transform.childCount;
		for (int i = 0; i < n; i++) {
			GameObject obj = transform.GetChild (i).gameObject;
			if (initialVisibleDict [obj]) {
				obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Drops back to card mode if the torso is showing and deactivates the recorded children. It
	/// then releases both textures and forces asset unloading and a garbage collection.
	/// </summary>
	public void Hide () {
		if (!initialized)
			return;
		isVisible = false;
		if (showingtype != "card")
			HideTorso ();
		int n = transform.childCount;
		for (int i = 0; i < n; i++) {
			GameObject obj = transform.GetChild (i).gameObject;
			if (initialVisibleDict [obj]) {
				obj.SetActive(false);
			}
		}
		isPlayingTransition = false;
		caradimage.mainTexture = null;
		torso.mainTexture = null;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	bool useUra = true;

	/// <summary>
	/// The event fires before ShowTorso, even when ShowTorso then does nothing because a transition
	/// is running.
	/// </summary>
	void OnClickCard () {
		if (!useUra)
			return;
		if (OnClickCardEvent != null) {
			OnClickCardEvent();
		}
		ShowTorso ();
	}

	void OnClickTorso () {
		// Clicks are ignored until the torso has fully faded in.
		if(torso.alpha<0.99f)return;
		if (OnClickTosoEvent != null) {
			OnClickTosoEvent();
		}
		if (isPlayingTransition)
			return;
		HideTorso ();
	}

	public void ShowTorso () {
		if (isPlayingTransition)
			return;
		showingtype = "torso";
		StartCoroutine ("_ShowTorso");
	}

	float W = 330;

	/// <summary>
	/// Chains three per-frame callbacks. The first shrinks the card by 0.05 per frame down to 0.1
	/// and fades torsobase in over four frames. The second starts after the body texture loads and
	/// fades the torso in by 0.1 per frame while shrinking it from 0.5 to about 0.45; it then hides
	/// the card and starts the third. The third fades torsobase out over five frames while fading
	/// torsobg in, and then clears isPlayingTransition.
	/// </summary>
	IEnumerator _ShowTorso () {
		isPlayingTransition = true;
		// torsobg uses a scale of 0.55 when scaleresult is above 2 and 0.5 otherwise.
		if(DeckDisplayScale.scaleresult > 2f){
			torsobg.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
		} else {
			torsobg.transform.localScale = new Vector3(1/2f, 1/2f, 1/2f);
		}
		torsolabel.alpha = 0;

		torso.alpha = 0;
		float ts = 0.5f;
		torso.transform.localScale = new Vector3 (ts, ts, ts);
		torsonode.transform.localPosition = new Vector3 (0, 0, 0);
		torsobase.alpha = 0f;
		if (torsobg != null) {
			torsobg.alpha = 0f;
		}
		System.Action hoge3 = null;
		hoge3 = () => {
			torsobase.alpha -= 0.2f;
			if (torsobg != null)
				torsobg.alpha = 1f - torsobase.alpha;
			
			if (torsobase.alpha < 0.01f) {
				torsobase.alpha = 0f;
				if (torsobg != null)
					torsobg.alpha = 1f;
				EnterFrameController.markAsRemovalFunc (hoge3);
				Resources.UnloadUnusedAssets ();
				isPlayingTransition = false;
			}
		};
		float s = 1f;
		System.Action hoge = null;
		hoge = () => {
			s -= 0.05f;
			if (s < 0.1f) {
				s = 0.1f;
			}
			cardnode.transform.localScale = new Vector3 (s, s, s);
			torsobase.alpha += 0.25f;
			if (torsobase.alpha > 0.99f) {
				torsobase.alpha = 1f;
				EnterFrameController.markAsRemovalFunc (hoge);
			}
		};
		EnterFrameController.AddEnterframe (hoge);
		WeaponPocketData pocket = _currentShowingWeaponPocketData;
		string t0 = NumberUtil.StepDegits (pocket.weaponId, 4);
		string filename = "/weapons/body_" + t0 + ".bin";
		yield return StartCoroutine (_root.api.LoadAssetBundle (filename, delegate(AssetBundle bundle) {
			Texture2D tex = bundle.Load ("body_" + t0) as Texture2D;
			torso.mainTexture = tex;
			bundle.Unload (false);
			bundle = null;
		}));

		WeaponData weapondata = DeckMasterDataManagerProxy.GetMasterWeaponData (pocket.weaponId);
		torsolabel.text =  "" + Time.time;
		torso.gameObject.SetActive (true);

		System.Action hoge2 = null;
		hoge2 = () => {
			if (torso.mainTexture != null) {
				torsolabel.text = weapondata.messageCharactor;
				ts -= 0.005f;
				torso.transform.localScale = new Vector3 (ts, ts, ts);
	
				torso.alpha += 0.1f;
				if (torso.alpha > 0.99f) {
					torso.alpha = 1f;
					EnterFrameController.AddEnterframe (hoge3);
					cardnode.gameObject.SetActive (false);
					EnterFrameController.markAsRemovalFunc (hoge2);
				}
				torsolabel.alpha = torso.alpha;
			} else {
				EnterFrameController.markAsRemovalFunc (hoge2);
			}
		};
		EnterFrameController.AddEnterframe (hoge2);
		yield return null;
	}

	/// <summary>
	/// Switches back at once with no animation, parking torsonode at x -400 and restoring the
	/// card's full scale.
	/// </summary>
	public void HideTorso () {
		showingtype = "card";
		cardnode.gameObject.SetActive (true);
		torsonode.transform.localPosition = new Vector3 (-400f, 0f, 0f);
		torso.gameObject.SetActive (false);
		cardnode.transform.localScale = new Vector3 (1f, 1f, 1f);

	}

	bool initialized = false;

	Dictionary<GameObject,bool> initialVisibleDict = new Dictionary<GameObject,bool>();
	
	public List<UISprite> gtp_stars = new List<UISprite>();

	/// <summary>
	/// For each listed reference that is still set, destroys the component and then its GameObject,
	/// and clears the field.
	/// </summary>
	void OnDestroy() {
		if (label_kaifuku_gtp != null) {
			Destroy(label_kaifuku_gtp);
			Destroy(label_kaifuku_gtp.gameObject);
			label_kaifuku_gtp = null;
		}
		if (label_attack_gtp != null) {
			Destroy(label_attack_gtp);
			Destroy(label_attack_gtp.gameObject);
			label_attack_gtp = null;
		}
		if (label_hp_gtp != null) {
			Destroy(label_hp_gtp);
			Destroy(label_hp_gtp.gameObject);
			label_hp_gtp = null;
		}
		if (slash1 != null) {
			Destroy(slash1);
			Destroy(slash1.gameObject);
			slash1 = null;
		}
		if (label_exp != null) {
			Destroy(label_exp);
			Destroy(label_exp.gameObject);
			label_exp = null;
		}
		if (label_cost != null) {
			Destroy(label_cost);
			Destroy(label_cost.gameObject);
			label_cost = null;
		}
		if (label_level != null) {
			Destroy(label_level);
			Destroy(label_level.gameObject);
			label_level = null;
		}
		if (label_next != null) {
			Destroy(label_next);
			Destroy(label_next.gameObject);
			label_next = null;
		}
		if (label_kaifuku != null) {
			Destroy(label_kaifuku);
			Destroy(label_kaifuku.gameObject);
			label_kaifuku = null;
		}
		if (skillInfoView_1 != null) {
			Destroy(skillInfoView_1);
			Destroy(skillInfoView_1.gameObject);
			skillInfoView_1 = null;
		}
		if (caradimage != null) {
			Destroy(caradimage);
			Destroy(caradimage.gameObject);
			caradimage = null;
		}
		if (label_attack != null) {
			Destroy(label_attack);
			Destroy(label_attack.gameObject);
			label_attack = null;
		}
	}

	/// <summary>
	/// Runs only once, so a repeated call cannot hit a duplicate-key Add. It records each direct
	/// child's activeSelf for Show and Hide, then starts hidden.
	/// </summary>
	public void Initialize () {
		if (initialized)
			return;
		initialized = true;
		int n = transform.childCount;
		for (int i = 0; i < n; i++) {
			GameObject obj = transform.GetChild (i).gameObject;
			initialVisibleDict.Add(obj,obj.activeSelf);
		}
		Hide ();
	}
}
