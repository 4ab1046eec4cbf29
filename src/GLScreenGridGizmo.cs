/*
 * Draws a wire grid as scene-view gizmos one unit in front of the camera drawing them: 20 lines
 * along its right axis and 20 along its up axis, each 4 units long. In play mode the first Update
 * removes the object, so the grid is seen only outside play.
 */
using UnityEngine;

public class GLScreenGridGizmo : MonoBehaviour {
    public Material mat;
    public Color color = new Color(1f, 0f, 0f, 1f);

    void Update() {
        Destroy(this.gameObject);
        Destroy(this);
    }

    void Strat() {
        Destroy(this.gameObject);
        Destroy(this);
    }

    //create our lines
    void OnDrawGizmos() {

        // Camera.current is the camera whose view is being drawn.
        Vector3 pos = Camera.current.transform.position;
        Gizmos.color = color;
        Transform camtra = Camera.current.transform;
        Matrix4x4 cw2lo = camtra.worldToLocalMatrix;
        //カメラのローカル軸の方向ベクトルを求める
        Vector3 rightDir = camtra.TransformDirection(Vector3.right);
        Vector3 upDir = camtra.TransformDirection(Vector3.up);
        Vector3 forwardDir = camtra.TransformDirection(Vector3.forward);

        // Offsets go from -2 to 1.8 in 0.2 steps (index 19 gives 1.8), so no line sits at +2.
        for (int index = 0; index < 20; index++) {
            Vector3 pos_p = camtra.localPosition;
            pos_p += camtra.TransformDirection(new Vector3(0f, -2f + 0.2f * index, 0f));
            Vector3 t = pos_p + forwardDir;
            Gizmos.DrawLine(-rightDir * 2.0f + t, rightDir * 2.0f + t);
        }
        for (int index = 0; index < 20; index++) {
            Vector3 pos_p = camtra.localPosition;
            pos_p += camtra.TransformDirection(new Vector3(-2f + 0.2f * index, 0f, 0f));
            Vector3 t = pos_p + forwardDir;
            Gizmos.DrawLine(-upDir * 2.0f + t, upDir * 2.0f + t);
        }
    }
}
