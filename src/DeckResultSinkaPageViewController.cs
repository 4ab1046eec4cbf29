/*
 * Shows an evolution result by re-enabling the children that started active and handing the target
 * weapon pocket to a detail view. Update then waits either for a tutorial timeout or for a tap
 * before leaving to page 4. Initialize must run first, or Show and Hide return at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckResultSinkaPageViewController : DeckPageViewController
{
    private bool visible;
    private int time;
    public RootManager root;
    public string weapon_pocket_id_target = string.Empty;
    private Dictionary<GameObject, bool> initialVisibleDict = new Dictionary<GameObject, bool>();
    private bool initiaized;
    public DeckCommonShousaiFloatViewController shousai;

    private void OnDestroy()
    {
        if (this.shousai)
        {
            UnityEngine.Object.Destroy(this.shousai);
            UnityEngine.Object.Destroy(this.shousai.gameObject);
            this.shousai = null;
        }
        if (this.root)
        {
            this.root = null;
        }
    }

    public override void Show()
    {
        if (!initiaized)
        {
            return;
        }
        this.visible = true;
        int count = base.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject child = base.transform.GetChild(i).gameObject;
            if (initialVisibleDict[child])
            {
                child.SetActive(true);
            }
        }
        this.time = Time.frameCount;
        // Reads the pocket from the live weapon pocket list by id.
        WeaponPocketData pocket = this.root.data.weaponPocketList.GetWeaponPocketDataById(this.weapon_pocket_id_target);
        this.shousai.ShowData(pocket, this.root, true, true);
    }

    public override void Hide()
    {
        if (!initiaized)
        {
            return;
        }
        this.visible = false;
        // Deactivates only children recorded as initially active, matching what Show reactivates.
        int count = base.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject child = base.transform.GetChild(i).gameObject;
            if (initialVisibleDict[child])
            {
                child.SetActive(false);
            }
        }
        this.shousai.Hide();
    }

    /// <summary>
    /// Only the first call records the children, so repeated calls add no duplicate keys.
    /// </summary>
    public void Initialize()
    {
        if (!initiaized)
        {
            initiaized = true;
            int count = base.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                GameObject child = base.transform.GetChild(i).gameObject;
                initialVisibleDict.Add(child, child.activeSelf);
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (visible)
        {
            Debug.Log(deckview.GetGlobalTutoralStep());
            // In tutorial mode 4 at step 207, the tutorial advances 60 frames after Show.
            // Otherwise a tap after 100 frames goes to page 4. Clearing visible makes either
            // action happen once.
            if (deckview.isPlayingTut == 4 && deckview.GetGlobalTutoralStep() == 207)
            {
                if (Time.frameCount - this.time > 60)
                {
                    this.visible = false;
                    Debug.Log("207 > 208");
                    this.deckview.root.tutorial.Next(null);
                }
            }
            else if (Input.GetMouseButton(0) && Time.frameCount - this.time > 100)
            {
                Debug.Log("進化結果画面のクリック");
                this.visible = false;
                this.deckview.Show(4);
            }
        }
    }
}
