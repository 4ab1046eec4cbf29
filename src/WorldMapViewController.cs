using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The world map of the quest screen: the chosen world with the areas the player's cleared quests
/// have opened, a dot for each open world, arrows to the neighbouring open worlds, and the list of
/// the event quests on the event schedule.
/// </summary>
public class WorldMapViewController : ViewController
{
	public int selectedWorldID = 0;		// 表示するWorld（QuestViewControllerが設定）

	public QuestViewController questView;

	public UILabel worldName;
	public UILabel worldDescription;
	public WorldIndex worldIndex;
	public UIGrid areaGrid;
	public GameObject areaButtonPrefab;

	public UIButtonMessage prevWorldButton;
	public UIButtonMessage nextWorldButton;

	public UIButtonMessage eventButton;
	public UIButtonMessage eventCloseButton;
	public UIGrid eventSelect;					// イベントクエストの一覧
	public GameObject eventQuestButtonPrefab;

	private List<WorldData> openWorlds = new List<WorldData>();
	private List<GameObject> areaButtons = new List<GameObject>();
	private Dictionary<GameObject, QuestData> eventQuestButtons = new Dictionary<GameObject, QuestData>();

	/// <summary>
	/// The map stays hidden until QuestViewController shows it.
	/// </summary>
	private void Awake()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		prevWorldButton.target = gameObject;
		prevWorldButton.functionName = "onClickPrevWorld";
		nextWorldButton.target = gameObject;
		nextWorldButton.functionName = "onClickNextWorld";
		eventButton.target = gameObject;
		eventButton.functionName = "onClickEvent";
		eventCloseButton.target = gameObject;
		eventCloseButton.functionName = "onClickEventClose";

		gameObject.SetActive(false);
	}

	/// <summary>
	/// ワールドの表示を作る
	/// </summary>
	public override void viewDidLoad ()
	{
		Debug.Log("WorldMapViewController.viewDidLoad = " + selectedWorldID);

		clearAreaButtons();
		closeEventSelect();

		// Worlds with at least one reachable area, in master order.
		openWorlds = root.masterData.world.list.FindAll(item => item.GetCurrentAreaListByClearedId().Count > 0);

		WorldData wd = root.masterData.world.GetWorldDataById(selectedWorldID);
		worldName.text = wd.name;
		worldDescription.text = wd.description;

		int index = openWorlds.IndexOf(wd);
		if (worldIndex.isFirst) {
			worldIndex.ObjectDestroy();
		}
		worldIndex.gameObject.SetActive(true);
		worldIndex.CreatePage(openWorlds.Count);
		if (index >= 0) {
			worldIndex.SetWorldPage(index);
		}
		prevWorldButton.gameObject.SetActive(index > 0);
		nextWorldButton.gameObject.SetActive(index >= 0 && index < openWorlds.Count - 1);

		// The newest open area keeps its marker moving.
		List<AreaData> areaList = wd.GetCurrentAreaListByClearedId();
		for (int i = 0; i < areaList.Count; i++) {
			AreaData ad = areaList[i];
			GameObject obj = (GameObject)Instantiate(areaButtonPrefab);
			obj.name = "area" + ad.id;
			obj.transform.parent = areaGrid.transform;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);

			AreaButton button = obj.GetComponent<AreaButton>();
			button.SetAreaId(ad.id);
			button.areaname.text = ad.name;
			button.onClick += onClickArea;
			button.Initialize();
			if (i < areaList.Count - 1) {
				button.Finalize();
			}
			areaButtons.Add(obj);
		}
		areaGrid.Reposition();

		eventButton.gameObject.SetActive(getEventQuestList().Count > 0);

		base.viewDidLoad();
	}

	/// <summary>
	/// The first quest tutorial goes on here: its message points at the area to choose.
	/// </summary>
	public override void viewDidAppear ()
	{
		base.viewDidAppear();
		if (isTutorialStep(45)) {
			root.tutorial.Next();
		}
	}

	public override void viewDidUnload ()
	{
		clearAreaButtons();
		closeEventSelect();
		if (worldIndex.isFirst) {
			worldIndex.ObjectDestroy();
		}
		base.viewDidUnload();
	}

	/// <summary>
	/// トップに戻る：イベント一覧を閉じる
	/// </summary>
	public override void backToTop ()
	{
		closeEventSelect();
		base.backToTop();
	}

	private void clearAreaButtons()
	{
		foreach (GameObject obj in areaButtons) {
			obj.SetActive(false);
			Destroy(obj);
		}
		areaButtons.Clear();
	}

	/// <summary>
	/// The event quests of the events on schedule, in schedule order; a once-only quest already
	/// cleared is left out.
	/// </summary>
	private List<QuestData> getEventQuestList()
	{
		List<QuestData> list = new List<QuestData>();
		string cleared = root.data.eventQuestHistoryData.cleared ?? string.Empty;
		foreach (int eventId in root.data.eventScheduleList.list) {
			IDictionary ev = root.masterData.evnt.list.Find(item => System.Convert.ToInt32(item["id"]) == eventId);
			if (ev == null || !ev.Contains("quest_list")) continue;
			foreach (string questIdStr in System.Convert.ToString(ev["quest_list"]).Split(',')) {
				if (questIdStr.Trim().Length == 0) continue;
				QuestData qd = root.masterData.eventQuest.GetQuestDataById(System.Convert.ToInt32(questIdStr));
				if (qd == null || list.Contains(qd)) continue;
				if (qd.isOnceFlg == 1 && qd.id < cleared.Length && cleared[qd.id] == '1') continue;
				list.Add(qd);
			}
		}
		return list;
	}

	private void openEventSelect()
	{
		closeEventSelect();
		foreach (QuestData qd in getEventQuestList()) {
			GameObject obj = (GameObject)Instantiate(eventQuestButtonPrefab);
			obj.name = "eventQuest" + qd.id;
			obj.transform.parent = eventSelect.transform;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			obj.GetComponent<UILabel>().text = qd.name + "  スタミナ " + qd.cost;
			UIButtonMessage button = obj.GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "onClickEventQuest";
			eventQuestButtons.Add(obj, qd);
		}
		eventSelect.gameObject.SetActive(true);
		eventCloseButton.gameObject.SetActive(true);
		eventSelect.Reposition();
	}

	private void closeEventSelect()
	{
		foreach (GameObject obj in eventQuestButtons.Keys) {
			obj.SetActive(false);
			Destroy(obj);
		}
		eventQuestButtons.Clear();
		eventSelect.gameObject.SetActive(false);
		eventCloseButton.gameObject.SetActive(false);
	}

	// While the first quest tutorial waits on this screen (step 48), the tap on an area moves it on.
	private bool isTutorialStep(int step)
	{
		return !root.questTutorialFinished && root.tutorial.stepId == step;
	}

	private void onClickArea(int areaId)
	{
		root.sound.PlaySE("se_button_tap_1");
		questView.selectedAreaId = areaId;
		questView.selectedPlaceId = 0;
		questView.selectedQuestType = 1;
		questView.PushViewController("AreaMapViewController");
		if (isTutorialStep(48)) {
			root.tutorial.Next();
		}
	}

	private void onClickPrevWorld()
	{
		moveWorld(-1);
	}

	private void onClickNextWorld()
	{
		moveWorld(1);
	}

	private void moveWorld(int step)
	{
		int index = openWorlds.FindIndex(item => item.id == selectedWorldID) + step;
		if (index < 0 || index >= openWorlds.Count) return;
		root.sound.PlaySE("se_button_tap_1");
		selectedWorldID = openWorlds[index].id;
		questView.worldMovieTransition(selectedWorldID);
	}

	private void onClickEvent()
	{
		root.sound.PlaySE("se_button_tap_1");
		openEventSelect();
	}

	private void onClickEventClose()
	{
		root.sound.PlaySE("se_button_tap_2");
		closeEventSelect();
	}

	private void onClickEventQuest(GameObject button)
	{
		QuestData qd;
		if (!eventQuestButtons.TryGetValue(button, out qd)) return;
		questView.area.StartQuest(2, qd);
	}
}
