// Stand-in for the SpriteStudio player's animation part (see DESIGN.md): raises its user-data key when the sprite's frames pass it.
// Key frames: a part's user-data key sits on its animation's middle frame, but a part that reports a position keys on
// frame 0, as the real effects held it (where to stand is read before the animation plays, the hit comes later).
using UnityEngine;

public class SsPart {

	public delegate void KeyframeCallback (SsPart part, SsAttrValueInterface value);

	public event KeyframeCallback OnUserDataKey;

	internal readonly SsSprite sprite;
	internal readonly string name;
	internal readonly int userDataFrame;
	Transform partTransform;

	internal SsPart (SsSprite sprite, string name, int userDataFrame) {
		this.sprite = sprite;
		this.name = name;
		this.userDataFrame = userDataFrame;
	}

	/// <summary>Makes (once) a child object of the sprite standing for this part and returns its transform.</summary>
	public Transform CreateTransform () {
		if (partTransform == null) {
			GameObject go = new GameObject (name);
			go.transform.parent = sprite.transform;
			go.transform.localPosition = Vector3.zero;
			partTransform = go.transform;
		}
		return partTransform;
	}

	internal void PassFrames (int after, int upTo) {
		if (userDataFrame > after && userDataFrame <= upTo && OnUserDataKey != null) {
			OnUserDataKey (this, new SsUserDataKeyValue (""));
		}
	}
}
