/*
 * Shows 500 placeholder weapon records in a touch-scrolled 4-column list using only 36 icon
 * objects, recycled a row at a time. Start waits for IconManager.Load before Test builds the data
 * and icons and sets isIconLoaded, which gates Update. Each frame Update turns the first touch
 * into a vertical velocity, springs it back at the ends and moves every icon. It then wraps rows
 * that left the view to the other end and redraws the scroll bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IconManagerTestSceneController : MonoBehaviour {
	public UISprite scroll_back;
	public UISprite scroll_front;
    private float dragStartYpos;
    private float velx;
    /// <summary>
    /// The vertical distance every icon moves this frame; it follows the finger while touched and
    /// decays afterwards.
    /// </summary>
    private float vely;    
    private Vector3 startmousepos;
    /// <summary>
    /// The touch position from the previous frame, in camera-local units, used for per-frame
    /// deltas.
    /// </summary>
    private Vector3 lastmousepos;
    private Vector3 movedmousepos;
	
    private float iconPressingTime = 0f;
    private bool isMouseDown = false;
    public DeckZukanIconController pressingIcon;

    private int firstID;
    private int lastID;
    private int isHitTopOrBottom = 0;
    public float ypos;
    public float lastypos;
    public Camera cam;
    public DeckZukanIconController iconsample;
    public List<WeaponData> currentWeaponList = new List<WeaponData>();
    public GameObject hoge;

    private int iconNum = 36;
    public List<DeckZukanIconController> icons = new List<DeckZukanIconController>();
    private bool isIconLoaded = false;

    /// <summary>
    /// Layout: X0 is the left column's x, Y0 the top row's y, W the spacing between columns and
    /// rows, and S the icon scale.
    /// </summary>
    private static int X0 = -125;
    private static int Y0 = 150;
    private static int W = 75;
    private static float S = 0.666f;

    private void Test()
    {
        isIconLoaded = true;
        isMouseDown = false;
        firstID = 1;
        lastID = 500;
        for (int i = 0; i < lastID; i++)
        {
            WeaponData w = new WeaponData();
            w.id = firstID + i;
            currentWeaponList.Add(w);
        }

        // Y0 is static, so this also moves the top bounce target and the scroll bar's y.
        Y0 = 200;

        //icon
        int cols = 4;
        int ndan = iconNum;
        for (int i = 0; i < ndan; i++)
        {
            // For example, i = 5 gives column 1, row 1, placed at (-50, 125) with X0 -125, Y0 200
            // and W 75.
            int col = i % cols;
            int dan = i / cols;

            DeckZukanIconController cl = Instantiate(iconsample, new Vector3(0, 0, 0), Quaternion.identity) as DeckZukanIconController;
            cl.transform.parent = transform;
            cl.transform.transform.localScale = new Vector3(S, S, S);
            cl.transform.transform.localPosition = new Vector3(X0 + col * W, Y0 - dan * W, 0);
            SetData(cl, currentWeaponList[i]);
            icons.Add(cl);
            print("i:" + i);
        }

        Application.targetFrameRate = 60;

        ypos = 0;
        bool a = true;
        scroll_back.gameObject.SetActive(a);
        scroll_front.gameObject.SetActive(a);

        ndan = iconNum;
        for (int i = 0; i < ndan; i++)
        {
            DeckZukanIconController cl = icons[i];
            cl.gameObject.SetActive(true);

        }
    }
    private void SetData(DeckZukanIconController icon, WeaponData w)
    {
        icon.data = w;
        IconManager.SetIconAt(icon.image, w.id);
        icon.label.text = "" + w.id;
        icon.notget.gameObject.SetActive(false);
    }

    void Awake()
    {
        velx = 0;
        vely = 0;
    }
    /// <summary>
    /// Test runs only once the atlases are loaded, since SetData sets icon images from them.
    /// </summary>
    void Start()
    {
        System.Action complete = () =>
        {
            Test();
        };
        IconManager.Load(complete);
    }

    /// <summary>
    /// Returns the scroll range in pixels: the rows needed for the list times W minus 375, so 500
    /// entries give 125 rows and 9000. It also sets dansuCount, which RenderScrollBar divides by
    /// after calling this.
    /// </summary>
    int GetTotalHeight()
    {
        WeaponData lastWeapon = GetWeaponByID(lastID);
        int listNum = GetListIndexOf(lastWeapon) + 1;//weaponIDの配列をバグさせてるのでリストインデックスはidより１つ下位になっている

        int dansu = 0;
        // This is ceiling division: 500 entries stop at 125 rows and 501 at 126.
        for (; dansu * 4 < listNum; dansu++)
        { }
        dansuCount = dansu;
        int totalheight = (dansu) * (int)W - 375;//画面への入り口左上が0ではないから微調整
        return totalheight;
    }
    int GetListIndexOf(WeaponData w)
    {
        int len = currentWeaponList.Count;
        for (int i = 0; i < len; i++)
        {
            WeaponData id = currentWeaponList[i];
            if (id.id == w.id)
            {
                return i;
            }
        }
        return -1;
    }
    private int dansuCount;

    WeaponData GetWeaponByID(int i)
    {
        return currentWeaponList.Find(item => item.id == i);
    }
    /// <summary>
    /// Steps by id, not by list position, so it needs ids without gaps; no match gives Find's
    /// default.
    /// </summary>
    WeaponData GetNextWeaponOf(WeaponData w, int x)
    {
        int nextID = w.id + x;
        return currentWeaponList.Find(item => item.id == nextID);
    }
    void Update()
    {
        if (!isIconLoaded)
        {
            return;
        }

        Vector3 mousexy;

        bool isTouched = false;
        // A touch counts only while mouse button 0 is held, the first touch has finger id 0 and no
        // more than two touches are down.
        if (Input.GetMouseButton(0))
        {
            Touch touch = Input.GetTouch(0);
            isTouched = touch.fingerId == 0;//一番目だけ
            if (Input.touchCount > 2)
            {
                isTouched = false;
            }
        }

        if (isTouched)
        {

            mousexy = GetScreenPos(GetTouchPoint());

            // On the first frame of a drag, resetting the baselines makes this frame's delta zero.
            if (!isMouseDown)
            {
                lastmousepos = mousexy;
                startmousepos = mousexy;
                dragStartYpos = ypos;
                movedmousepos.x = 0;
                movedmousepos.y = 0;
                movedmousepos.z = 0;
                iconPressingTime = 0;
            }
            float diffx = (mousexy.x - startmousepos.x);
            float diffy = (mousexy.y - startmousepos.y);
            velx = diffx;
            // vely is this frame's finger movement, so icons track the finger one to one; velx
            // holds the x movement since the drag began.
            vely = (mousexy.y - lastmousepos.y) * 1.0f;

            movedmousepos.x += (mousexy.x - lastmousepos.x);
            movedmousepos.y += (mousexy.y - lastmousepos.y);
            lastmousepos = mousexy;

            isMouseDown = true;

            if (pressingIcon != null)
            {
                iconPressingTime++;
            }

        }
        else
        {
            if (isMouseDown)
            {
                pressingIcon = null;
                movedmousepos.x = 0;
                movedmousepos.y = 0;
                movedmousepos.z = 0;
                iconPressingTime = 0;
            }
            isMouseDown = false;
            // After release the motion decays by 5% per frame, for example 10, 9.5, 9.025.
            velx *= 0.95f;
            vely *= 0.95f;
        }

        float velx_0 = vely;
        float add_0 = 0;
       
        // Top edge: if the first record leads and sits below Y0, a released list closes a third of
        // the gap each frame (30, 20, 13.3), and dragging further down moves at a third of the
        // speed.
        if (icons[0].data.id == firstID)
        {
            if (icons[0].transform.localPosition.y < (int)Y0)
            {
                if (!isMouseDown)
                {
                    add_0 = (int)Y0 - icons[0].transform.localPosition.y;
                    vely = add_0 * 0.333f;
                }
                else if(velx_0 < 0)
                {
                    vely = (float)System.Math.Abs(vely) * -0.333f;
                }
            }
        }
        // Bottom edge, mirrored: the last slot settles back toward y -100, and upward drags past
        // it are cut to a third.
        if (icons[icons.Count - 1].data.id == lastID)
        {
            if (icons[icons.Count - 1].transform.localPosition.y > -100)
            {

                if (!isMouseDown)
                {
                    add_0 = -100 - icons[icons.Count - 1].transform.localPosition.y;
                    vely = add_0 * 0.333f;

                }
                else if (velx_0 > 0)
                {
                    vely = (float)System.Math.Abs(vely) * 0.333f;
                }
            }
        }

        ypos += vely;

        RenderScrollBar();
        for (int i = 0, ndan = iconNum; i < ndan; i++)
        {
            DeckZukanIconController cl = icons[i];
            Vector3 iconpos = cl.transform.localPosition;
            iconpos.y += vely;
            cl.transform.localPosition = iconpos;
        }
        float y;

        // Recycling upward: while the top row sits below 250, the last four icons move to the
        // front one row higher with the preceding ids. They are taken column 3 first, so ahead of
        // id 9 they get 8, 7, 6 and 5. Each keeps its x, so the ids stay in column order.
        if (icons[0].data.id != firstID)
        {
            while (icons[0].transform.localPosition.y < 250)
            {
                //テレポート
                y = icons[0].transform.localPosition.y;
                for (int j = 0; j < 4; j++)
                {
                    DeckZukanIconController remove2 = icons[icons.Count - 1];
                    icons.RemoveAt(icons.Count - 1);
                    // Past the first record, the recycled icons are hidden and hold firstID's data
                    // as filler.
                    if (icons[0].data.id == firstID)
                    {
                        remove2.gameObject.SetActive(false);
                        SetData(remove2, GetWeaponByID(firstID));
                    }
                    else
                    {
                        remove2.gameObject.SetActive(true);
                        SetData(remove2, GetNextWeaponOf(icons[0].data, -1));
                    }
                    icons.Insert(0, remove2);
                    Vector3 pos = remove2.transform.localPosition;
                    pos.y = y + 1 * W;
                    remove2.transform.localPosition = pos;
                }
            }

        }
        // Mirror of the loop above: while the bottom row is above -250, the first four icons move
        // one row below it with the following ids, and any past lastID are hidden.
        if (icons[icons.Count - 1].data.id != lastID)
        {
            while (icons[icons.Count - 1].transform.localPosition.y > -250)
            {
                y = icons[icons.Count - 1].transform.localPosition.y;
                for (int j = 0; j < 4; j++)
                {
                    DeckZukanIconController remove = icons[0];
                    icons.RemoveAt(0);
                    if (icons[icons.Count - 1].data.id >= lastID)
                    {
                        remove.gameObject.SetActive(false);
                        SetData(remove, GetWeaponByID(lastID));
                    }
                    else
                    {
                        remove.gameObject.SetActive(true);
                        SetData(remove, GetNextWeaponOf(icons[icons.Count - 1].data, 1));
                    }
                    icons.Add(remove);
                    Vector3 pos = remove.transform.localPosition;
                    pos.y = y + -1 * W;
                    remove.transform.localPosition = pos;
                }
            }
        }

        lastypos = ypos;
    }

    /// <summary>
    /// Places the track just right of the fourth column, at x = -125 + 75 × 3.5 + 10 = 147.5 and y
    /// = Y0, then sizes and positions the thumb from ypos.
    /// </summary>
    void RenderScrollBar()
    {
        int size = 1;//レティナ
        float z = ((X0 + W * 3.5f) * size) + 10;
        int xw = Y0;

        Vector3 bpos = scroll_back.transform.localPosition;
        bpos.x = z;
        bpos.y = xw;
        scroll_back.transform.localPosition = bpos;
        scroll_back.height = DeckDisplayScale.scaleresult > 2.0f ? 700 : 600;

        float percent = (ypos / this.GetTotalHeight());
        if (percent < 0)
        {
            percent = 0;
        }
        else if (percent > 1)
        {
            percent = 1;
        }

        // The thumb is 6 rows' share of the track, with a minimum of 33: 125 rows on a 600 track
        // gives 28, which is raised to 33.
        float m = 6.0f / dansuCount;
        scroll_front.height = (int)(m * scroll_back.height);
        if (scroll_front.height < 33 * size)
        {
            scroll_front.height = 33 * size;
        }

        // As the scroll fraction goes from 0 to 1, the thumb moves down from Y0 by up to half the
        // difference between the track and thumb heights.
        float f = scroll_back.height * 0.5f - scroll_front.height * 0.5f;
        bpos = scroll_front.transform.localPosition;
        bpos.y = xw - (percent * f);
        bpos.x = scroll_back.transform.localPosition.x;
        scroll_front.transform.localPosition = bpos;
    }

    Vector3 GetScreenPos(Vector3 p)
    {
        Vector3 pos = cam.ScreenToWorldPoint(p);
        Vector3 inWorldPos = cam.transform.InverseTransformPoint(pos);
        return inWorldPos;
    }

    Vector3 GetTouchPoint()
    {
        Vector3 mousexy = Input.GetTouch(0).position;

        return mousexy;
    }
}
