/*
 * Detail float for one weapon pocket, wrapping floatview. ShowData fills the float with a pocket
 * and picks which buttons apply, and Show opens it once and resets the frame counter. While the
 * float shows a card, Update keeps the favorite and close buttons in line every frame; for any
 * other view it hides them. Card and toso clicks from floatview toggle those buttons, and Hide
 * moves the panel away.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatShousaiViewController : MonoBehaviour
{
	public UIImageButton btn_history;
	public UIImageButton btn_close;
	public UIImageButton btn_fav;
	public UIImageButton btn_fav_off;

    public DeckCommonShousaiFloatViewController floatview;
	public DeckViewController deckview;

	public UILabel label_id;

	// フロート表示中
	bool isShowing = false;

	// 出現してからの経過フレーム数
	int showingtime = 0;
	
	/// <summary>
	/// The pocket last passed to ShowData; Update and OnClickTosoEvent check its id for favorite
	/// status.
	/// </summary>
	WeaponPocketData currentShowingPocket;
	

	/// <summary>
	/// _useURL, _useClose and _useFav hold the choices made in ShowData, which Update applies again
	/// every frame.
	/// </summary>
	bool _useURL = false;
	bool _useClose = true;
	bool _useFav = true;
	
	void OnDestroy ()
	{
		isShowing = false;
		if (deckview != null) {
			GameObject.Destroy (deckview);
			GameObject.Destroy (deckview.gameObject);
			deckview = null;
		}
		if (floatview != null) {
			GameObject.Destroy (floatview);
			GameObject.Destroy (floatview.gameObject);
			floatview = null;
		}
		if (btn_fav_off != null) {
			GameObject.Destroy (btn_fav_off);
			GameObject.Destroy (btn_fav_off.gameObject);
			btn_fav_off = null;
		}
		if (btn_fav != null) {
			GameObject.Destroy (btn_fav);
			GameObject.Destroy (btn_fav.gameObject);
			btn_fav = null;
		}
		if (btn_close != null) {
			GameObject.Destroy (btn_close);
			GameObject.Destroy (btn_close.gameObject);
			btn_close = null;
		}
	}
	
	/// <summary>
	/// When x is true, btn_fav_off is shown and btn_fav hidden; when false, the reverse.
	/// </summary>
	public void ChangeFavBtn (bool x)
	{
		btn_fav.gameObject.SetActive (!x);
		btn_fav_off.gameObject.SetActive (x);
	}

	public void Hide ()
	{
		isShowing = false;
		// Moves the panel to y 11111 instead of deactivating it.
		transform.localPosition = new Vector3 (0, 11111, 0);
		floatview.Hide ();
		btn_close.gameObject.SetActive (false);
		
		btn_fav.gameObject.SetActive (false);
	}
	
	public void Show ()
	{
		print ("DeckFloatShousaiViewController.Show");
		if (isShowing) {
			print ("すでに詳細ひらいている");
			return;
		}
		showingtime = 0;
		isShowing = true;
		floatview.Show ();
		btn_close.gameObject.SetActive (true);
		
		btn_fav.gameObject.SetActive (true);
		
		
		// Turning _useFav off here makes Update hide both favorite buttons until a later ShowData
		// sets it again.
		_useFav = false;

		btn_fav.gameObject.SetActive (false);
		btn_fav_off.gameObject.SetActive (false);
	}
	
	public void ShowData (WeaponPocketData pocket, bool useUra = true, bool useClose = true, bool useFav = true, bool useURL = false)
	{
		
		
		_useFav = false;
		btn_fav.gameObject.SetActive (false);
		btn_fav_off.gameObject.SetActive (false);


		btn_history.gameObject.SetActive (false);
		btn_fav.gameObject.SetActive (false);
		_useClose = useClose;
		_useFav = useFav;
		
		currentShowingPocket = pocket;
		
		// Removing each handler before adding it keeps one subscription each when ShowData runs
		// more than once.
		floatview.OnClickCardEvent -= OnClickCardEvent;
		floatview.OnClickCardEvent += OnClickCardEvent;
		
		floatview.OnClickTosoEvent -= OnClickTosoEvent;
		floatview.OnClickTosoEvent += OnClickTosoEvent;
		

		this._useURL = useURL;
		// The last argument passed to floatview.ShowData is the opposite of useURL.
		if (useURL) {
			floatview.ShowData (pocket, deckview.root, useUra, false);
		} else {
			floatview.ShowData (pocket, deckview.root, useUra, true);
		}
		label_id.text = pocket.weaponId + "";
		
		bool flag = DeckMasterDataManagerProxy.IsFavoriteID (pocket.id);
		
		btn_fav.isEnabled = deckview.IsAddToFavoriteOK (pocket.id);


		// With useURL the close button sits at x 0 and the history button is shown; otherwise the
		// close button moves a fixed offset to the left.
		Vector3 p = btn_close.transform.localPosition;
		if (useURL) {
			p.x = 0f;
		} else {
			p.x = -61.47964f;
		}
		btn_close.transform.localPosition = p;

		if (useURL) {
			btn_history.gameObject.SetActive (true);
		}
			
	}
	
	private void OnClickCardEvent ()
	{
		// Clicks within 10 frames of Show or of the last accepted click are ignored, because
		// Update counts showingtime up and this handler resets it. For example, a click at frame 6
		// does nothing, while one at frame 12 is handled and restarts the count.
		if (showingtime < 10) {
			return;
		}
		showingtime = 0;
		deckview.root.sound.PlaySE ("se_button_tap_1");
		btn_close.gameObject.SetActive (false);
		
		btn_fav.gameObject.SetActive (false);
		btn_fav_off.gameObject.SetActive (false);
	}
	
	private void OnClickTosoEvent ()
	{
		deckview.root.sound.PlaySE ("se_button_tap_2");
		btn_close.gameObject.SetActive (true);
		
		// A favorited pocket shows btn_fav_off and hides btn_fav; otherwise the reverse.
		bool flag = DeckMasterDataManagerProxy.IsFavoriteID (currentShowingPocket.id);
		btn_fav.gameObject.SetActive (!flag);
		btn_fav_off.gameObject.SetActive (flag);
	}
	
	void Awake ()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
		if (isShowing) {
			showingtime++;
			if (floatview.showingtype == "card") {
				
				bool flag = DeckMasterDataManagerProxy.IsFavoriteID (currentShowingPocket.id); 
				if (_useFav) {
					// SetActive is only called when the current state differs from the wanted one.
					if (btn_fav.gameObject.activeSelf != (!flag)) {
						btn_fav.gameObject.SetActive (!flag);
					}
					if (btn_fav_off.gameObject.activeSelf != flag) {
						btn_fav_off.gameObject.SetActive (flag);	
					}
				} else {
					if (btn_fav.gameObject.activeSelf) {
						btn_fav.gameObject.SetActive (false);
					}
					if (btn_fav_off.gameObject.activeSelf) {
						btn_fav_off.gameObject.SetActive (false);	
					}
				}
				
				
				if (!_useURL) {
					if (btn_close.gameObject.activeSelf != _useClose) {
						btn_close.gameObject.SetActive (_useClose);	
					}
				}
			} else {
				btn_close.gameObject.SetActive (false);
				btn_fav.gameObject.SetActive (false);
				btn_fav_off.gameObject.SetActive (false);
			}
		}
	}

	public void Initialize ()
	{
		floatview.Initialize ();
	}
}
