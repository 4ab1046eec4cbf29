using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The area map of the quest screen: the places of the chosen area that the player's cleared
/// quests have opened, the open quests of a place with their stamina cost, one quest's detail,
/// and the start of a quest.
/// </summary>
public class AreaMapViewController : ViewController
{
	public QuestViewController questView;

	public UILabel areaName;
	public UIGrid placeGrid;
	public GameObject placeButtonPrefab;

	public UILabel placeName;
	public UIGrid questGrid;
	public GameObject questButtonPrefab;

	public UILabel questName;
	public UILabel questDescription;
	public UILabel questCost;
	public UIButtonMessage startButton;

	public UIButtonMessage backButton;

	private AreaData areaData;
	private QuestData selectedQuest;
	private Dictionary<GameObject, PlaceData> placeButtons = new Dictionary<GameObject, PlaceData>();
	private Dictionary<GameObject, QuestData> questButtons = new Dictionary<GameObject, QuestData>();
	private bool isConnecting = false;

	/// <summary>
	/// The map stays hidden until QuestViewController shows it.
	/// </summary>
	private void Awake()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		startButton.target = gameObject;
		startButton.functionName = "onClickStart";
		backButton.target = gameObject;
		backButton.functionName = "onClickBack";

		gameObject.SetActive(false);
	}

	/// <summary>
	/// 選択エリアの表示を作る
	/// </summary>
	public override void viewDidLoad ()
	{
		Debug.Log("AreaMapViewController.viewDidLoad = " + questView.selectedAreaId);

		// Without a chosen area, the newest open area of the world on the map.
		areaData = root.masterData.area.GetAreaDataById(questView.selectedAreaId);
		if (areaData == null) {
			List<AreaData> areaList = root.masterData.world.GetWorldDataById(questView.world.selectedWorldID).GetCurrentAreaListByClearedId();
			areaData = areaList[areaList.Count - 1];
			questView.selectedAreaId = areaData.id;
		}
		isConnecting = false;
		showPlaces();

		base.viewDidLoad();
	}

	public override void viewDidUnload ()
	{
		clearButtons(placeButtons);
		clearButtons(questButtons);
		base.viewDidUnload();
	}

	/// <summary>
	/// トップに戻る：プレイス一覧
	/// </summary>
	public override void backToTop ()
	{
		questView.selectedPlaceId = 0;
		showPlaces();
		base.backToTop();
	}

	private void clearButtons<T>(Dictionary<GameObject, T> buttons)
	{
		foreach (GameObject obj in buttons.Keys) {
			obj.SetActive(false);
			Destroy(obj);
		}
		buttons.Clear();
	}

	private GameObject createButton(GameObject prefab, UIGrid grid, string name, string text, string functionName)
	{
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = name;
		obj.transform.parent = grid.transform;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		obj.GetComponent<UILabel>().text = text;
		UIButtonMessage button = obj.GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = functionName;
		return obj;
	}

	/// <summary>
	/// The open places of the area; the place chosen before is opened again if it still is one.
	/// </summary>
	private void showPlaces()
	{
		clearButtons(placeButtons);
		clearButtons(questButtons);
		showDetail(null);
		placeName.gameObject.SetActive(false);
		questGrid.gameObject.SetActive(false);

		areaName.text = areaData.name;
		PlaceData selected = null;
		foreach (PlaceData pd in areaData.GetCurrentPlaceListByClearedId()) {
			GameObject obj = createButton(placeButtonPrefab, placeGrid, "place" + pd.id, pd.name, "onClickPlace");
			placeButtons.Add(obj, pd);
			if (pd.id == questView.selectedPlaceId) {
				selected = pd;
			}
		}
		placeGrid.gameObject.SetActive(true);
		placeGrid.Reposition();

		if (selected != null) {
			showQuests(selected);
		}
	}

	/// <summary>
	/// The quests of the place whose needed quest is cleared, each with its stamina, cleared or new.
	/// </summary>
	private void showQuests(PlaceData pd)
	{
		questView.selectedPlaceId = pd.id;
		clearButtons(questButtons);
		showDetail(null);
		placeGrid.gameObject.SetActive(false);

		placeName.text = pd.name;
		placeName.gameObject.SetActive(true);
		QuestHistoryData history = root.data.questHistoryData;
		foreach (QuestData qd in pd.questList.FindAll(item => history.isCleared(item.needClearQuestId))) {
			string text = qd.name + "  スタミナ " + qd.cost;
			if (history.isCleared(qd.id)) {
				text += "  CLEAR";
			} else if (history.isNew(qd.id)) {
				text += "  NEW";
			}
			GameObject obj = createButton(questButtonPrefab, questGrid, "quest" + qd.id, text, "onClickQuest");
			questButtons.Add(obj, qd);
		}
		questGrid.gameObject.SetActive(true);
		questGrid.Reposition();
	}

	/// <summary>
	/// One quest's name, description and stamina with the start button; null hides them.
	/// </summary>
	private void showDetail(QuestData qd)
	{
		selectedQuest = qd;
		bool visible = qd != null;
		questName.gameObject.SetActive(visible);
		questDescription.gameObject.SetActive(visible);
		questCost.gameObject.SetActive(visible);
		startButton.gameObject.SetActive(visible);
		if (visible) {
			questName.text = qd.name;
			questDescription.text = qd.description;
			questCost.text = "スタミナ " + qd.cost;
		}
	}

	// While the first quest tutorial waits on this screen (steps 49 to 51), each tap moves it on.
	private bool isTutorialStep(int step)
	{
		return !root.questTutorialFinished && root.tutorial.stepId == step;
	}

	private void onClickPlace(GameObject button)
	{
		PlaceData pd;
		if (!placeButtons.TryGetValue(button, out pd)) return;
		root.sound.PlaySE("se_button_tap_1");
		showQuests(pd);
		if (isTutorialStep(49)) {
			root.tutorial.Next();
		}
	}

	private void onClickQuest(GameObject button)
	{
		QuestData qd;
		if (!questButtons.TryGetValue(button, out qd)) return;
		root.sound.PlaySE("se_button_tap_1");
		questView.selectedQuestType = 1;
		questView.selectedQuestId = qd.id;
		showDetail(qd);
		if (isTutorialStep(50)) {
			root.tutorial.Next();
		}
	}

	private void onClickStart()
	{
		if (selectedQuest == null) return;
		// The last tutorial step ends the quest tutorial; the quest starts once its message closes.
		if (isTutorialStep(51)) {
			QuestData qd = selectedQuest;
			root.tutorial.Next(() => {
				root.questTutorialFinished = true;
				StartQuest(1, qd);
			});
			return;
		}
		StartQuest(1, selectedQuest);
	}

	/// <summary>
	/// 戻る：クエスト詳細 → クエスト一覧 → プレイス一覧 → ワールドマップ
	/// </summary>
	private void onClickBack()
	{
		// The first quest tutorial leads through this screen to the start: no way back while it does.
		if (!root.questTutorialFinished) return;
		root.sound.PlaySE("se_button_tap_2");
		if (selectedQuest != null) {
			showDetail(null);
		} else if (questGrid.gameObject.activeSelf) {
			questView.selectedPlaceId = 0;
			showPlaces();
		} else {
			questView.PushViewController("WorldMapViewController");
		}
	}

	/// <summary>
	/// Starts a quest (type 1 story, 2 event): with too little stamina an alert says so and nothing
	/// is sent; otherwise the quest data is loaded from the server and GameScene is shown.
	/// </summary>
	public void StartQuest(int questType, QuestData quest)
	{
		if (isConnecting) return;
		root.sound.PlaySE("se_button_tap_1");

		if (root.data.userStatus.actpointLocal < quest.cost) {
			root.alert.ShowAlert(AlertType.NORMAL, "スタミナが足りません", "このクエストにはスタミナが" + quest.cost + "必要です。\nスタミナは時間が経つと回復します。", () => {
				root.alert.HideAlert();
			}, null);
			return;
		}

		questView.selectedQuestType = questType;
		questView.selectedQuestId = quest.id;
		isConnecting = true;

		APIManager.onCompleteDelegate onComplete = null;
		onComplete = () => {
			root.api.onCompleteLoadQuestStartData -= onComplete;
			isConnecting = false;
			if (questType == 1) {
				root.data.questHistoryData.UpdateStarted(quest.id);
			}
			root.navigation.PushViewController("GameScene");
		};
		root.api.onCompleteLoadQuestStartData += onComplete;
		root.api.LoadQuestStartData(questType, quest.id, root.data.deckList.GetCurrentDeckData().id, () => {
			root.api.onCompleteLoadQuestStartData -= onComplete;
			isConnecting = false;
		});
	}
}
