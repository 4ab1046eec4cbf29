/*
 * Bobs an area button's marker sprite up and down, and reports the button's area id when it is
 * clicked. Initialize wires the click and starts the bobbing, which Update advances each frame.
 * Finalize stops it and puts the marker back at rest.
 */
using UnityEngine;
using Mobage.WebPlatform;

public class AreaButton : MonoBehaviour {
    // クリック時のメッセージ登録
    public delegate void onClickDelegate ( int areaId );
    public event onClickDelegate onClick;
    // マークスプライト
    public UISprite mark;
    // エリア名ラベル
    public UILabel areaname;
    public int areaId { get; private set; }
    // 地域ボタンのマーカーアニメーション用
    private bool isAnimation = false;
    /// <summary>
    /// False while rising toward UptgtY, true while falling back to zero.
    /// </summary>
    private bool waytype = false;
    private float UptgtY = 0f;
    private Vector3 addPos = Vector3.zero;

    void Start () { }

    void Update () {
        if ( isAnimation ) {
            if ( ! waytype ) {
                // Each frame closes a quarter of the gap: from 0 toward 5 this gives 1.25, then
                // about 2.19. The ease never reaches 5 exactly, so direction flips at 4.9.
                addPos.y += ( UptgtY - addPos.y ) / 4f;
                mark.transform.localPosition = addPos;
                if ( addPos.y >= 4.9 ) {
                    waytype = true;
                }
            } else {
                addPos.y += ( 0 - addPos.y ) / 4f;
                mark.transform.localPosition = addPos;
                if ( addPos.y < 0.1 ) {
                    waytype = false;
                }
            }
        }
    }

    public void Initialize () {
        ///ボタンにクリックイベントを登録
        UIButtonMessage button = this.gameObject.GetComponent<UIButtonMessage>();
        button.target = this.gameObject;
        // Must match the private method below, which is called by name.
        button.functionName = "clickMessage";

        Vector3 pos = mark.transform.localPosition;
        pos.y = 0f;
        mark.transform.localPosition = pos;
        addPos = pos;
        UptgtY = addPos.y + 5f;
        isAnimation = true;
    }

    public void SetAreaId ( int id ) {
        areaId = id;
    }

    public void Finalize () {
        isAnimation = false;            // アニーメーションOFF
        Vector3 pos = mark.transform.localPosition;
        pos.y = 0f;
        mark.transform.localPosition = pos;
    }

    private void clickMessage () {
        onClick( this.areaId );
    }
}
