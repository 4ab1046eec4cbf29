using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle's background ("PanelBattleBG/bgs"): four layers, far to near, each of two tiles of
/// the loaded background atlas ("bg1" .. "bg4") side by side. When the samurai runs to the next
/// battle the layers scroll, the nearer the faster, the tiles wrapping round; their places are
/// kept in questStatusData.bgPositions for resume.
/// </summary>
public class BGController : MonoBehaviour
{
	public const int LAYERS = 4;
	public const float TILE_WIDTH = 719f;
	public const float RUN_TIME = 2f;

	public AssetManager assetManager;

	private RootManager root;
	private UISprite[] sub1 = new UISprite[LAYERS];
	private UISprite[] sub2 = new UISprite[LAYERS];
	private float runTime;

	public void Initialize()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		if (assetManager == null) assetManager = GameObject.Find("PanelBattle/assetManager").GetComponent<AssetManager>();
		UIAtlas atlas = assetManager.backgroundAtlas != null ? assetManager.backgroundAtlas.GetComponent<UIAtlas>() : null;
		for (int k = 0; k < LAYERS; k++) {
			if (sub1[k] == null) sub1[k] = MakeTile("bg" + (k + 1) + "_1", k);
			if (sub2[k] == null) sub2[k] = MakeTile("bg" + (k + 1) + "_2", k);
			sub1[k].atlas = atlas;
			sub2[k].atlas = atlas;
		}
		runTime = RUN_TIME;
	}

	private UISprite MakeTile(string name, int layer)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = transform;
		o.transform.localPosition = Vector3.zero;
		UISprite s = o.AddComponent<UISprite>();
		s.spriteName = "bg" + (layer + 1);
		s.depth = layer;
		s.width = (int)TILE_WIDTH;
		return s;
	}

	/// <summary>
	/// Puts the tiles where questStatusData.bgPositions says (set fresh or read back on resume).
	/// </summary>
	public void SetResume()
	{
		List<BGPosition> positions = root.data.questStatusData.bgPositions;
		for (int k = 0; k < LAYERS && k < positions.Count; k++) {
			SetX(sub1[k], positions[k].subX1);
			SetX(sub2[k], positions[k].subX2);
		}
	}

	public void SaveBgPositions()
	{
		List<BGPosition> positions = root.data.questStatusData.bgPositions;
		while (positions.Count < LAYERS) positions.Add(new BGPosition());
		for (int k = 0; k < LAYERS; k++) {
			positions[k].subX1 = sub1[k].transform.localPosition.x;
			positions[k].subX2 = sub2[k].transform.localPosition.x;
		}
	}

	/// <summary>
	/// The scroll while the samurai runs on (MovePlayerActionBattleState): RUN_TIME seconds, the
	/// nearest layer moving a whole tile.
	/// </summary>
	public void WhenSamuraiRunBGTo()
	{
		runTime = 0f;
	}

	void Update()
	{
		if (runTime >= RUN_TIME || sub1[0] == null) return;
		float dt = System.Math.Min(Time.deltaTime, RUN_TIME - runTime);
		runTime += dt;
		for (int k = 0; k < LAYERS; k++) {
			float dx = TILE_WIDTH * (k + 1) / LAYERS * dt / RUN_TIME;
			Scroll(sub1[k], dx);
			Scroll(sub2[k], dx);
		}
	}

	private void Scroll(UISprite tile, float dx)
	{
		float x = tile.transform.localPosition.x + dx;
		if (x > TILE_WIDTH * 0.5f + 120f) x -= TILE_WIDTH * 2f;
		SetX(tile, x);
	}

	private void SetX(UISprite tile, float x)
	{
		Vector3 p = tile.transform.localPosition;
		p.x = x;
		tile.transform.localPosition = p;
	}

	public void Destroy()
	{
		for (int k = 0; k < LAYERS; k++) {
			if (sub1[k] != null) Destroy(sub1[k].gameObject);
			if (sub2[k] != null) Destroy(sub2[k].gameObject);
			sub1[k] = null;
			sub2[k] = null;
		}
		assetManager = null;
		root = null;
	}
}
