/*
 * Shows a notice with the total number of items received across a list of presents, and hides it
 * again. Show and Hide move the root and toggle its five parts together. OnDestroy destroys each
 * assigned part's component and GameObject.
 */
using UnityEngine;

using System.Collections.Generic;

public class PresentFloatDidReceive : MonoBehaviour {

    public UISprite bg_center;
    public UISprite bg_top;
    public UISprite bg_bottom;
    public UILabel title;
    public UIImageButton btn;

    void OnDestroy()
    {
        // The null checks skip parts that are unassigned or were already cleared, and nulling them
        // keeps a second pass from repeating the work.
        if (bg_center != null)
        {
            Destroy(bg_center);
            Destroy(bg_center.gameObject);
            bg_center = null;
        }
        if (bg_top != null)
        {
            Destroy(bg_top);
            Destroy(bg_top.gameObject);
            bg_top = null;
        }
        if (bg_bottom != null)
        {
            Destroy(bg_bottom);
            Destroy(bg_bottom.gameObject);
            bg_bottom = null;
        }
        if (title != null)
        {
            Destroy(title);
            Destroy(title.gameObject);
            title = null;
        }
        if (btn != null)
        {
            Destroy(btn);
            Destroy(btn.gameObject);
            btn = null;
        }
    }

    public void Show(List<PresentData> datas)
    {
        // Moves the notice back to x = 0 from the off-screen position that Hide uses.
        this.transform.localPosition = new Vector3(0, 0, -10);
        this.bg_top.gameObject.SetActive(true);
        this.bg_bottom.gameObject.SetActive(true);
        this.bg_center.gameObject.SetActive(true);
        this.title.gameObject.SetActive(true);
        this.btn.gameObject.SetActive(true);

        // Counts attached items rather than presents. For example, two presents with 3 and 1
        // attachments show 4.
        int maxIndex = datas.Count;
        int sumCnt = 0;
        for (int i = 0; i < maxIndex; i++)
        {
            int cnt = datas[i].attachList.Count;
            sumCnt += cnt;
        }
        title.text = sumCnt + "個のプレゼントをうけとりました。";
        print("PresentFloatDidReceive.Show:" + sumCnt);
    }

    public void Hide()
    {
        // Moves the notice off-screen to x = -1000 as well as deactivating each part.
        this.transform.localPosition = new Vector3(-1000, 0, -10);
        this.bg_top.gameObject.SetActive(false);
        this.bg_bottom.gameObject.SetActive(false);
        this.bg_center.gameObject.SetActive(false);
        this.title.gameObject.SetActive(false);
        this.btn.gameObject.SetActive(false);
    }
}
