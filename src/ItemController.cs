using UnityEngine;

/// <summary>
/// What a beaten enemy drops (EnemyManager): a coin or a treasure chest ("takara_bronze",
/// "takara_silver", "takara_gold") pops up where the enemy stood, rises and goes after LIFE
/// seconds, while the header counts it.
/// </summary>
public class ItemController : MonoBehaviour
{
	public const float LIFE = 2f;

	public void ShowCoin(GameObject panel, float x, float y)
	{
		Pop(panel, x, y, "item_coin");
	}

	public void ShowTakarabako(GameObject panel, float x, float y, string kind)
	{
		Pop(panel, x, y, "takara_" + kind);
	}

	private void Pop(GameObject panel, float x, float y, string spriteName)
	{
		GameObject o = new GameObject(spriteName);
		o.tag = "BT";
		o.transform.parent = (panel != null ? panel : gameObject).transform;
		o.transform.localPosition = new Vector3(x, y, -5f);
		UISprite s = o.AddComponent<UISprite>();
		s.spriteName = spriteName;
		s.depth = 50;
		iTween.MoveTo(o, iTween.Hash("x", x + Random.Range(-30, 31), "y", y + 80f, "time", 0.5f, "islocal", true));
		Destroy(o, LIFE);
	}
}
