/*
 * Shows a page in a native web view together with a background, button and title, and removes it
 * again on Hide. Show adds a new WebViewObject to this GameObject on each call; Hide destroys only
 * the one stored in webview.
 */
using UnityEngine;
using System;



public class OthersSceneWebViewController : MonoBehaviour {

	WebViewObject webview;

    public UISprite bg;
    public UIImageButton btn;
    public UILabel title;
	
	public void Show(string url="http://www.yahoo.co.jp/")
	{
        bg.gameObject.SetActive( true );
        btn.gameObject.SetActive( true );
        title.gameObject.SetActive( true );

		WebViewObject wvo;
		
		wvo = (WebViewObject)gameObject.AddComponent<WebViewObject>();
		wvo.Init(null);
		
		wvo.LoadURL(url);
		wvo.SetVisibility(true);

		// On screens taller than 960 pixels the second margin grows from 150 to 250; the other
		// three stay 50, 50 and 180.
		if( Screen.height > 960 )
		{
			wvo.SetMargins(50, 250, 50, 180);
		}
		else
		{
			wvo.SetMargins(50, 150, 50, 180);
		}

		webview = wvo;
	}
	
	public void Hide()
	{
		// The web view is torn down only if Show has stored one; the labels are hidden either way.
		if(webview){
			webview.SetVisibility(false);
			Destroy(webview);
			webview = null; 
			GC.Collect();
		}

        bg.gameObject.SetActive( false );
        btn.gameObject.SetActive( false );
        title.gameObject.SetActive( false );
	}
}
