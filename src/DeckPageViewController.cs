/*
 * Base class for deck screen pages, where Show and Hide switch the optional image and the
 * isShowing and isBackKeyAcceptable flags together. The remaining virtual hooks are empty for
 * subclasses to override. CheckBackKeyPressed passes the back key on to OnBackKeyPressed only
 * while the page is shown.
 */
using UnityEngine;
using System.Threading;

public class DeckPageViewController : MonoBehaviour{
	
	public DeckViewController deckview;  //deckviewconのインスタンス参照用
	
	//ページ種別名の宣言ーーーーーーーー
	public string pagetype = "default";
	//ページ種別名の宣言ーーーーーーーー
	
	
	public float totalMouseMove_IconBtn = 0;

	

	public bool isShowing = false;
	public UISprite image;
	
	public bool isBackKeyAcceptable = false;
	
	
	
	
	public virtual void Show(){
		
		if(image!=null){
			image.gameObject.SetActive(true);	
		}
		isShowing = true;
		isBackKeyAcceptable = true;
	}
	
	public virtual void Hide(){
		if(image!=null){
			image.gameObject.SetActive(false);	
		}
		isShowing = false;
		isBackKeyAcceptable = false;
	}
	
	public virtual void Lock(){}
	
	public virtual void Unlock(){}
	
	public virtual void Initialize(){
	}
	
	public virtual void Destroy(){}
	
	public virtual void UpdateFavorites(){}
	
	public virtual bool isFavoriteDragOK(string id){
		return true;
	}
	
	public void Resize(){
	}
	
	private void Start () {
	}
	
	private void Update () {
	}
	
	public virtual void OnBackKeyPressed(){
		print ("OnBackKeyPressed.DeckPageViewController");
		isShowing = false;
	}
	
	public void CheckBackKeyPressed(){
		// Acts only on Android, on the frame the Escape key is released. It then does nothing if
		// back is disabled, an alert is open, or the fade target alpha is above zero.
		if(isShowing && Application.platform == RuntimePlatform.Android && Input.GetKeyUp (KeyCode.Escape)){
			
			RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
			
			if(!isBackKeyAcceptable){
				print ("バックキー無効のタイミングなので無効");
				return;
			}
			
			if(root.alert.isOpened){
				print ("アラート表示中はバックキーを無効に");
				return;
			}
			
			if(deckview.fade.destAlpha > 0){
				print ("フェード中は無効に");
				return;
			}
			
			OnBackKeyPressed();
		}
	}
	
}
