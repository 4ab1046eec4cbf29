using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads a battle's bundles one after another through NonCachingLoadManager: the background, one
/// atlas for each plain enemy of the quest (onto that enemy's sprite) and one special-attack effect
/// for each leader skill of the deck. When the last one is in, the battle goes on
/// (BattleStateManager.CompleteLoadAssetTo).
/// </summary>
public class AssetManager : MonoBehaviour
{
	public BattleParamManager paramManager;
	public BattleEffectController battleEffectController;
	public GameObject backgroundAtlas;
	public bool isOneceBg;
	public List<GameObject> zakoAtlases = new List<GameObject>();
	/// <summary>
	/// One entry for each enemy of the quest, in quest order; a boss's entry is null.
	/// </summary>
	public List<GameObject> zakos = new List<GameObject>();
	/// <summary>
	/// The deck's leader skills; entry i's effect is battleEffectController.ef_skills[i].
	/// </summary>
	public List<SkillData> leaderSkills = new List<SkillData>();

	private class LoadJob
	{
		public AssetTypes type;
		public string file;
		public string assetName;
		public string spriteName;
		public GameObject target;
	}

	private NonCachingLoadManager loader;
	private List<LoadJob> jobs = new List<LoadJob>();
	private bool isLoading;

	public void Initialize()
	{
		if (paramManager == null) paramManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>();
		if (battleEffectController == null) battleEffectController = paramManager.battleEffectController;
		loader = GetComponent<NonCachingLoadManager>();
		if (loader == null) loader = gameObject.AddComponent<NonCachingLoadManager>();
		loader.assetManager = this;

		jobs.Clear();
		leaderSkills = new List<SkillData>(paramManager.deckdata.leaderSkills);

		QuestStartData quest = paramManager.questStartData;
		LoadJob bg = new LoadJob();
		bg.type = AssetTypes.BG;
		bg.file = "bg_" + NumberUtil.StepDegits(quest.bgId, 4);
		bg.assetName = "backgroundAtlas";
		bg.spriteName = "bg1";
		bg.target = MakeSprite("bgAtlasTarget", gameObject);
		jobs.Add(bg);

		GameObject panel = paramManager.enemyManager != null && paramManager.enemyManager.panelBattle != null ? paramManager.enemyManager.panelBattle : gameObject;
		List<QuestEnemyData> enemies = paramManager.questEnemies;
		zakos.Clear();
		for (int i = 0; i < enemies.Count; i++) {
			if (enemies[i].drawTypeId == 1) {
				zakos.Add(null);
				continue;
			}
			GameObject zako = MakeSprite("zako_" + i, panel);
			zako.tag = "BT";
			zako.AddComponent<BoxCollider>().size = new Vector3(85f, 100f, 1f);
			UIButtonMessage button = zako.AddComponent<UIButtonMessage>();
			button.target = zako;
			button.functionName = "OnPressZako";
			ZakoController zc = zako.AddComponent<ZakoController>();
			zc.paramManager = paramManager;
			zc.stateManager = paramManager.stateManager;
			zc.enemyManager = paramManager.enemyManager;
			zako.SetActive(false);
			zakos.Add(zako);

			LoadJob job = new LoadJob();
			job.type = AssetTypes.EnemyZakoAtras;
			job.file = "enemy_" + NumberUtil.StepDegits(enemies[i].enemyId, 4);
			job.assetName = "enemyZakoAtlas";
			job.spriteName = "zako1";
			job.target = zako;
			jobs.Add(job);
		}

		for (int i = 0; i < leaderSkills.Count; i++) {
			LoadJob job = new LoadJob();
			job.type = AssetTypes.SKILL;
			job.file = "skill_" + NumberUtil.StepDegits(leaderSkills[i].animationId, 4);
			job.target = battleEffectController != null ? battleEffectController.gameObject : gameObject;
			jobs.Add(job);
		}
	}

	private GameObject MakeSprite(string name, GameObject parent)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent.transform;
		o.transform.localPosition = Vector3.zero;
		o.AddComponent<UISprite>();
		return o;
	}

	public void OnLoadStartAssetBundle()
	{
		isLoading = true;
		nextLoadAssetBundle();
	}

	/// <summary>
	/// Starts the next load (the loader calls this back when one is done); with none left, hands
	/// the battle on.
	/// </summary>
	public void nextLoadAssetBundle()
	{
		if (!isLoading) return;
		if (jobs.Count == 0) {
			isLoading = false;
			paramManager.stateManager.CompleteLoadAssetTo();
			return;
		}
		LoadJob job = jobs[0];
		jobs.RemoveAt(0);
		loader.assetType = job.type;
		loader.AssetName = job.assetName;
		loader.spriteName = job.spriteName;
		loader.target = job.target;
		loader.StartDownload(job.file);
	}

	public void Destory()
	{
		isLoading = false;
		jobs.Clear();
		if (loader != null) loader.Destroy();
		loader = null;
		for (int i = 0; i < zakoAtlases.Count; i++) {
			if (zakoAtlases[i] != null) Destroy(zakoAtlases[i]);
		}
		zakoAtlases.Clear();
		if (backgroundAtlas != null) Destroy(backgroundAtlas);
		backgroundAtlas = null;
		zakos.Clear();
		leaderSkills.Clear();
		paramManager = null;
		battleEffectController = null;
	}
}
