using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The coin board of the battle (on "GameManagerObject"). A touch chains adjacent coins of one
/// kind; a chain of three or more becomes a ComboAction for the battle, its coins vanish and the
/// column falls, new coins dropping in from above. The first chain of a turn starts the turn
/// timer (questStatusData.timeLimit seconds); when it runs out the board locks and the battle
/// plays the turn out (combo_end) until NextTurn opens the board again.
/// </summary>
public class GameManager : MonoBehaviour
{
	public const int WIDTH = 6;
	public const int HEIGHT = 5;
	public const float PITCH_X = 53f;
	public const float PITCH_Y = 53f;
	public const float TOP_Y = -30f;
	public const int MIN_CHAIN = 3;
	public const float SKILL_NAME_TIME = 2f;

	private static GameManager instance;

	public delegate void OnCompleteDelegate();
	public event OnCompleteDelegate onInitCompleteEvent;

	public BattleStateManager battleManager;
	public GameViewController gameViewController;
	public TsuigekiManager tsuigekiManager;
	public UnitArtComponent uac;
	public Camera Cam2;

	public GameObject banmen;
	public GameObject BeePrefab;
	public GameObject ROOT2D_coin;
	public GameObject ROOT2D_fall;
	public GameObject ROOT2D_ef;
	public GameObject ROOT2D_history;
	public GameObject droptimerComponentObject;
	public GameObject ef_fall_coin;
	public GameObject ef_hikaru;
	public GameObject ef_number;
	public GameObject ef_small;
	public GameObject ef_strong;
	public GameObject ef_touch_coin_instance;
	public GameObject ef_vanish_coin;
	public GameObject gsObject;
	public GetSkill gsInstance;
	public GameObject touchingObject;

	public BlockData[,] blocks;
	public bool[,] boolblocks;

	public float resizeOffsetY;

	public int num_drop_zan;
	public int num_drop_totsu;
	public int num_drop_sai;
	public int num_drop_geki;
	public int num_drop_mei;
	public int num_drop_zan_plus;
	public int num_drop_totsu_plus;
	public int num_drop_sai_plus;
	public int num_drop_geki_plus;
	public int num_drop_mei_plus;

	public bool isLock;
	public bool isTouching;
	public bool isPlayingUnitArtAction;
	public bool isWaitingNextTurnCall;

	private RootManager root;
	private bool isPaused;
	private bool isGameEnd;
	private bool isBoardReady;
	private bool isTimerRunning;
	private bool isWaitingTsuigeki;
	private float turnTime;
	private float skillNameHideTime;
	private int rensa;
	private List<BlockData> chain = new List<BlockData>();
	private List<CoinController> coinPool = new List<CoinController>();
	private List<GameObject> fallPool = new List<GameObject>();
	private Dictionary<string, List<SsSprite>> effectPool = new Dictionary<string, List<SsSprite>>();
	private TsuigekiAction tsuigekiResult;
	private IkariAction ikariResult;

	public static GameManager getInstance()
	{
		return instance;
	}

	public static float Get_pos_X(int i)
	{
		return (i - (WIDTH - 1) * 0.5f) * PITCH_X;
	}

	public static float Get_pos_Y(int j)
	{
		return TOP_Y - j * PITCH_Y;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Called by GameViewController.Awake: starts the battle's own initialization; the board is
	/// laid once the battle is loaded (OnBattleInitializeComplete).
	/// </summary>
	public void Initialize()
	{
		instance = this;
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		// Screens taller than 2:3 put the extra height under the board; 640x1136 gives -44.
		float ratio = (float)Screen.height / (float)Screen.width;
		resizeOffsetY = ratio > 1.5f ? -(ratio * 640f - 960f) / 4f : 0f;
		// The board's root scales one unit to a screen pixel, as NGUI's UI root does, and Cam2 looks
		// from its centre: cell (i, j) is at screen (320 + Get_pos_X(i), 568 + Get_pos_Y(j)).
		float unit = 2f / Screen.height;
		transform.localScale = new Vector3(unit, unit, unit);
		if (Cam2 != null) Cam2.transform.position = transform.position;
		blocks = new BlockData[WIDTH, HEIGHT];
		boolblocks = new bool[WIDTH, HEIGHT];
		if (ROOT2D_coin == null) ROOT2D_coin = this.gameObject;
		if (ROOT2D_fall == null) ROOT2D_fall = ROOT2D_coin;
		if (ROOT2D_ef == null) ROOT2D_ef = ROOT2D_coin;
		if (gsObject != null) gsObject.SetActive(false);
		battleManager.gameManager = this;
		battleManager.OnInitializeComplete += OnBattleInitializeComplete;
		// The quest screen loads the quest before this scene opens. A test scene opened by itself signs in and loads
		// it later, then starts the battle itself (BattleTest): the parts that read the deck wait for that load.
		if (root.data == null || root.data.questStartData == null) return;
		InitializeParts();
		battleManager.Initialize();
	}

	void Start()
	{
		// RootManager has made its data and client by now (its Start runs first).
		if (root != null && root.data.questStartData == null) root.api.onCompleteLoadQuestStartData += OnQuestStartDataLoaded;
	}

	private void OnQuestStartDataLoaded()
	{
		root.api.onCompleteLoadQuestStartData -= OnQuestStartDataLoaded;
		InitializeParts();
	}

	private void InitializeParts()
	{
		if (gsInstance != null) gsInstance.Initialize(root);
		if (uac != null) uac.initialize();
		if (tsuigekiManager != null) {
			tsuigekiManager.gameManager = this;
			tsuigekiManager.Initialize();
		}
	}

	private void OnBattleInitializeComplete()
	{
		battleManager.OnInitializeComplete -= OnBattleInitializeComplete;
		// The first tutorial opens the board itself (NextTurn in its steps' callbacks).
		if (isTutorial()) isLock = true;
		QuestStatusData status = root.data.questStatusData;
		if (!LoadBlockTable(status.puzzleTable)) {
			for (int i = 0; i < WIDTH; i++) {
				for (int j = 0; j < HEIGHT; j++) {
					PutCoin(i, j, RandomDrop(), Random.Range(0, 10) == 0);
				}
			}
		}
		isBoardReady = true;
		if (!isLock) Redeal();
		CountDrops();
		if (isLock) LockCoins();
		UpdateTimerBar();
		if (onInitCompleteEvent != null) onInitCompleteEvent();
	}

	public bool isTutorial()
	{
		return root != null && !root.questTutorialFinished;
	}

	// The first tutorial's sushi step (19) asks for a heal chain.
	private bool asksForHeal { get { return isTutorial() && root.tutorial.stepId == 19; } }

	#region board
	private ActionType RandomDrop()
	{
		return (ActionType)Random.Range((int)ActionType.ZAN, (int)ActionType.MEI + 1);
	}

	/// <summary>
	/// Places a coin of that kind at cell (i, j), taken from the pool or made from BeePrefab.
	/// </summary>
	private CoinController PutCoin(int i, int j, ActionType kind, bool plus)
	{
		CoinController coin = TakeCoin();
		coin.isPlus = plus;
		coin.set_dropnum(kind);
		coin.sprite1.alpha = 1f;
		coin.transform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 p = new Vector3(Get_pos_X(i), Get_pos_Y(j), 0f);
		coin.transform.localPosition = p;
		coin.destPos = p;
		coin.goalPosition = p;
		coin.isTouching = false;
		BlockData data = new BlockData();
		data.index_i = i;
		data.index_j = j;
		data.block = coin;
		data.step = BlockData.STEP.IDLE;
		coin.data = data;
		blocks[i, j] = data;
		boolblocks[i, j] = false;
		coin.gameObject.SetActive(true);
		if (isLock) coin.Lock(); else coin.Unlock();
		return coin;
	}

	private CoinController TakeCoin()
	{
		CoinController coin;
		if (coinPool.Count > 0) {
			coin = coinPool[coinPool.Count - 1];
			coinPool.RemoveAt(coinPool.Count - 1);
			return coin;
		}
		GameObject o = BeePrefab != null && BeePrefab.GetComponent<CoinController>() != null
			? (GameObject)Instantiate(BeePrefab) : new GameObject("coin");
		o.name = "coin";
		o.tag = "PZ";
		o.transform.parent = ROOT2D_coin.transform;
		if (o.GetComponent<BoxCollider>() == null) o.AddComponent<BoxCollider>();
		coin = o.GetComponent<CoinController>();
		if (coin == null) coin = o.AddComponent<CoinController>();
		if (coin.sprite1 == null) coin.sprite1 = MakeDropSprite(o, "sprite1");
		if (coin.sprite2 == null) coin.sprite2 = MakeDropSprite(o, "sprite2");
		o.GetComponent<BoxCollider>().size = CoinController.COL1;
		return coin;
	}

	private DropSprite MakeDropSprite(GameObject parent, string name)
	{
		GameObject s = new GameObject(name);
		s.transform.parent = parent.transform;
		s.transform.localPosition = Vector3.zero;
		return s.AddComponent<DropSprite>();
	}

	/// <summary>
	/// A vanished coin comes back here (CoinController.destroy) and waits hidden for reuse.
	/// </summary>
	public void set_instance_coin(CoinController coin)
	{
		coin.isTouching = false;
		coin.isPlus = false;
		coin.data = null;
		coin.comboact = null;
		coin.gameObject.SetActive(false);
		if (!coinPool.Contains(coin)) coinPool.Add(coin);
	}

	/// <summary>
	/// A falling drop that has landed comes back here (FallCoinAnimationController).
	/// </summary>
	public void set_instance_fall(GameObject o)
	{
		o.SetActive(false);
		if (!fallPool.Contains(o)) fallPool.Add(o);
	}

	private FallCoinAnimationController TakeFall()
	{
		GameObject o;
		if (fallPool.Count > 0) {
			o = fallPool[fallPool.Count - 1];
			fallPool.RemoveAt(fallPool.Count - 1);
		} else {
			o = ef_fall_coin != null && ef_fall_coin.GetComponent<FallCoinAnimationController>() != null
				? (GameObject)Instantiate(ef_fall_coin) : new GameObject("fall_coin");
			o.name = "fall_coin";
			o.tag = "PZ";
			o.transform.parent = ROOT2D_fall.transform;
			FallCoinAnimationController f = o.GetComponent<FallCoinAnimationController>();
			if (f == null) f = o.AddComponent<FallCoinAnimationController>();
			if (f.sprite == null) f.sprite = MakeDropSprite(o, "sprite");
		}
		o.SetActive(true);
		return o.GetComponent<FallCoinAnimationController>();
	}

	public SsSprite get_instance_ef_zan() { return TakeEffect("ef_zan"); }
	public SsSprite get_instance_ef_totsu() { return TakeEffect("ef_totsu"); }
	public SsSprite get_instance_ef_sai() { return TakeEffect("ef_sai"); }
	public SsSprite get_instance_ef_geki() { return TakeEffect("ef_geki"); }
	public SsSprite get_instance_ef_sushi() { return TakeEffect("ef_sushi"); }

	/// <summary>
	/// A vanish effect played once over a coin; when it ends it hides and goes back to its pool.
	/// </summary>
	private SsSprite TakeEffect(string name)
	{
		List<SsSprite> pool;
		if (!effectPool.TryGetValue(name, out pool)) {
			pool = new List<SsSprite>();
			effectPool[name] = pool;
		}
		SsSprite s;
		if (pool.Count > 0) {
			s = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			s.gameObject.SetActive(true);
		} else {
			GameObject o = new GameObject(name);
			o.tag = "PZ";
			o.transform.parent = ROOT2D_ef.transform;
			s = o.AddComponent<SsSprite>();
			s.PlayAtStart = false;
			s.PlayCount = 1;
			s.AnimationFinished = (SsSprite done) => {
				done.gameObject.SetActive(false);
				pool.Add(done);
			};
		}
		s.transform.localScale = new Vector3(1f, 1f, 1f);
		s.AnimFrame = 0f;
		s.Play();
		return s;
	}

	private void CountDrops()
	{
		num_drop_zan = num_drop_totsu = num_drop_sai = num_drop_geki = num_drop_mei = 0;
		num_drop_zan_plus = num_drop_totsu_plus = num_drop_sai_plus = num_drop_geki_plus = num_drop_mei_plus = 0;
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				if (blocks[i, j] == null || blocks[i, j].block == null) continue;
				CoinController c = blocks[i, j].block;
				bool plus = c.isPlus;
				switch (c.get_dropnum()) {
				case ActionType.ZAN: if (plus) num_drop_zan_plus++; else num_drop_zan++; break;
				case ActionType.TOTSU: if (plus) num_drop_totsu_plus++; else num_drop_totsu++; break;
				case ActionType.SAI: if (plus) num_drop_sai_plus++; else num_drop_sai++; break;
				case ActionType.GEKI: if (plus) num_drop_geki_plus++; else num_drop_geki++; break;
				case ActionType.MEI: if (plus) num_drop_mei_plus++; else num_drop_mei++; break;
				}
			}
		}
	}

	/// <summary>
	/// The board into questStatusData.puzzleTable for resume: one cell a comma, row by row, the
	/// kind's number (ActionType) with "+" for a plus coin, e.g. "1,4+,5,...".
	/// </summary>
	public void SaveBlockTableData()
	{
		if (blocks == null || !isBoardReady) return;
		StringBuilder sb = new StringBuilder();
		for (int j = 0; j < HEIGHT; j++) {
			for (int i = 0; i < WIDTH; i++) {
				if (sb.Length > 0) sb.Append(',');
				CoinController c = blocks[i, j] != null ? blocks[i, j].block : null;
				if (c == null) {
					sb.Append((int)ActionType.NONE);
					continue;
				}
				sb.Append((int)c.get_dropnum());
				if (c.isPlus) sb.Append('+');
			}
		}
		root.data.questStatusData.puzzleTable = sb.ToString();
	}

	private bool LoadBlockTable(string table)
	{
		if (string.IsNullOrEmpty(table)) return false;
		string[] cells = table.Split(',');
		if (cells.Length != WIDTH * HEIGHT) return false;
		for (int n = 0; n < cells.Length; n++) {
			int kind;
			if (!int.TryParse(cells[n].TrimEnd('+'), out kind)) return false;
			ActionType type = (ActionType)kind;
			if (type < ActionType.ZAN || type > ActionType.MEI) type = RandomDrop();
			PutCoin(n % WIDTH, n / WIDTH, type, cells[n].EndsWith("+"));
		}
		return true;
	}
	#endregion

	#region turn
	/// <summary>
	/// Closes the board: coins dim and take no touch until NextTurn.
	/// </summary>
	public void Lock()
	{
		isLock = true;
		isTimerRunning = false;
		CancelTouch();
		LockCoins();
	}

	private void LockCoins()
	{
		if (blocks == null) return;
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				if (blocks[i, j] != null && blocks[i, j].block != null) blocks[i, j].block.Lock();
			}
		}
	}

	/// <summary>
	/// Opens the board for a new player turn: unlocked coins, a full timer, the chain count at 0.
	/// </summary>
	public void NextTurn()
	{
		if (isGameEnd) return;
		isLock = false;
		isWaitingNextTurnCall = false;
		isTimerRunning = false;
		turnTime = 0f;
		rensa = 0;
		if (blocks != null) {
			for (int i = 0; i < WIDTH; i++) {
				for (int j = 0; j < HEIGHT; j++) {
					if (blocks[i, j] != null && blocks[i, j].block != null) blocks[i, j].block.Unlock();
				}
			}
			Redeal();
		}
		UpdateTimerBar();
	}

	/// <summary>
	/// A board where no chain of MIN_CHAIN can be made would end the game's turns (a turn's timer only
	/// starts with a chain): its coins are dealt again until one can. The first tutorial's sushi step (19)
	/// asks for a heal: its board is dealt until it has a chain of mei.
	/// </summary>
	private void Redeal()
	{
		while (!HasChain() || asksForHeal && !HasChain(ActionType.MEI)) {
			for (int i = 0; i < WIDTH; i++) {
				for (int j = 0; j < HEIGHT; j++) {
					CoinController c = blocks[i, j] != null ? blocks[i, j].block : null;
					if (c == null) continue;
					c.isPlus = Random.Range(0, 10) == 0;
					c.set_dropnum(RandomDrop());
					if (c.locked) c.Lock();
				}
			}
			CountDrops();
		}
	}

	private bool HasChain(ActionType kind = ActionType.NONE)
	{
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				if (blocks[i, j] == null || blocks[i, j].block == null) return true;
				if (kind != ActionType.NONE && blocks[i, j].block.get_dropnum() != kind) continue;
				List<BlockData> path = new List<BlockData>();
				path.Add(blocks[i, j]);
				if (GrowChain(path)) return true;
			}
		}
		return false;
	}

	private bool GrowChain(List<BlockData> path)
	{
		if (path.Count >= MIN_CHAIN) return true;
		BlockData last = path[path.Count - 1];
		for (int i = last.index_i - 1; i <= last.index_i + 1; i++) {
			for (int j = last.index_j - 1; j <= last.index_j + 1; j++) {
				if (i < 0 || j < 0 || i >= WIDTH || j >= HEIGHT) continue;
				BlockData d = blocks[i, j];
				if (d == null || d.block == null || path.Contains(d)) continue;
				if (d.block.get_dropnum() != last.block.get_dropnum()) continue;
				path.Add(d);
				if (GrowChain(path)) return true;
				path.RemoveAt(path.Count - 1);
			}
		}
		return false;
	}

	/// <summary>
	/// Pauses the board (menus, unit art panel): no touch and the turn timer stands still.
	/// </summary>
	public void StopPuzzle()
	{
		isPaused = true;
		CancelTouch();
	}

	public void PlayPuzzle()
	{
		isPaused = false;
	}

	private void EndTurn()
	{
		isTimerRunning = false;
		Lock();
		isWaitingNextTurnCall = true;
		if (uac != null) uac.endPuzzleAction();
		SaveBlockTableData();
		battleManager.changeIdle();
	}

	private void UpdateTimerBar()
	{
		if (droptimerComponentObject == null || root == null) return;
		UISlider slider = droptimerComponentObject.GetComponent<UISlider>();
		if (slider == null) return;
		float limit = root.data.questStatusData.timeLimit;
		slider.value = limit > 0f ? Mathf.Clamp01(1f - turnTime / limit) : 0f;
	}

	void Update()
	{
		if (gsObject != null && gsObject.activeSelf && Time.time >= skillNameHideTime) gsObject.SetActive(false);
		if (!isBoardReady || isGameEnd) return;
		if (!isLock && !isPaused && !isPlayingUnitArtAction && !isWaitingNextTurnCall) {
			ReadTouch();
			if (isTimerRunning) {
				turnTime += Time.deltaTime;
				UpdateTimerBar();
				if (turnTime >= root.data.questStatusData.timeLimit && !isTouching) {
					EndTurn();
				}
			}
		}
		MoveCoins();
	}

	private void MoveCoins()
	{
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				BlockData d = blocks[i, j];
				if (d == null || d.block == null || !d.block.gameObject.activeSelf) continue;
				if (d.step == BlockData.STEP.FALL) {
					d.block.Move();
					if (!d.block.isMoving) d.step = BlockData.STEP.IDLE;
				}
			}
		}
	}
	#endregion

	#region touch
	private void ReadTouch()
	{
		if (Input.touchCount == 0) {
			if (isTouching) EndTouch();
			return;
		}
		Touch t = Input.GetTouch(0);
		if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
			TouchAt(t.position);
			EndTouch();
			return;
		}
		if (t.phase == TouchPhase.Began) CancelTouch();
		TouchAt(t.position);
	}

	/// <summary>
	/// The coin under a screen point: the point seen through the board's camera, against the coins'
	/// colliders (the board's own layer: the battle's colliders above it do not take the touch).
	/// </summary>
	private CoinController CoinAt(Vector2 screen)
	{
		Camera cam = Cam2 != null ? Cam2 : Camera.current;
		if (cam == null) return null;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				BlockData d = blocks[i, j];
				if (d == null || d.block == null || !d.block.gameObject.activeInHierarchy) continue;
				BoxCollider box = d.block.GetComponent<BoxCollider>();
				if (box == null || !box.enabled) continue;
				Vector3 p = d.block.transform.InverseTransformPoint(world) - box.center;
				if (Mathf.Abs(p.x) > box.size.x * 0.5f || Mathf.Abs(p.y) > box.size.y * 0.5f) continue;
				CoinController coin = d.block;
				if (coin.locked || coin.data == null || coin.data.step != BlockData.STEP.IDLE) return null;
				return coin;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts a chain on a coin, adds an adjacent (8 ways) coin of the same kind, or goes back one
	/// step when the finger returns to the coin before the last.
	/// </summary>
	private void TouchAt(Vector2 screen)
	{
		CoinController coin = CoinAt(screen);
		if (coin == null) return;
		BlockData d = coin.data;
		if (chain.Count == 0) {
			isTouching = true;
			AddToChain(d);
			return;
		}
		BlockData last = chain[chain.Count - 1];
		if (d == last) return;
		if (chain.Count >= 2 && d == chain[chain.Count - 2]) {
			boolblocks[last.index_i, last.index_j] = false;
			last.block.touchcancel();
			chain.RemoveAt(chain.Count - 1);
			touchingObject = d.block.gameObject;
			return;
		}
		if (boolblocks[d.index_i, d.index_j]) return;
		if (d.block.get_dropnum() != last.block.get_dropnum()) return;
		if (Mathf.Abs(d.index_i - last.index_i) > 1 || Mathf.Abs(d.index_j - last.index_j) > 1) return;
		AddToChain(d);
	}

	private void AddToChain(BlockData d)
	{
		chain.Add(d);
		boolblocks[d.index_i, d.index_j] = true;
		d.block.touch();
		d.block.transform.localScale = new Vector3(CoinController.touchscale, CoinController.touchscale, 1f);
		touchingObject = d.block.gameObject;
	}

	private void CancelTouch()
	{
		for (int n = 0; n < chain.Count; n++) {
			BlockData d = chain[n];
			boolblocks[d.index_i, d.index_j] = false;
			if (d.block != null) d.block.touchcancelImmidiate();
		}
		chain.Clear();
		isTouching = false;
		touchingObject = null;
	}

	private void EndTouch()
	{
		// The sushi step takes only the heal chain it asks for.
		bool asked = !asksForHeal || chain.Count > 0 && chain[0].block.get_dropnum() == ActionType.MEI;
		if (chain.Count >= MIN_CHAIN && asked) {
			List<BlockData> used = new List<BlockData>(chain);
			chain.Clear();
			isTouching = false;
			touchingObject = null;
			Resolve(used);
		} else {
			CancelTouch();
		}
	}

	/// <summary>
	/// A finished chain: the combo goes to the battle and the unit arts' gauges, its coins vanish
	/// and the board refills.
	/// </summary>
	private void Resolve(List<BlockData> used)
	{
		rensa++;
		ComboAction combo = new ComboAction();
		combo.current = "combo";
		combo.comboActionType = used[0].block.get_dropnum();
		combo.dropCount = used.Count;
		combo.comboCount = rensa;
		for (int n = 0; n < used.Count; n++) {
			if (used[n].block.isPlus) combo.isPlusNum++;
		}
		combo.isPlus = combo.isPlusNum > 0;
		ShowChainNumber(rensa, used[used.Count - 1].block.transform.localPosition);
		for (int n = 0; n < used.Count; n++) {
			BlockData d = used[n];
			d.step = BlockData.STEP.VANISHING;
			boolblocks[d.index_i, d.index_j] = false;
			d.block.comboact = combo;
			d.block.isTouching = false;
			d.block.flip(true);
			blocks[d.index_i, d.index_j] = null;
		}
		Refill();
		CountDrops();
		if (!isTimerRunning) {
			isTimerRunning = true;
			turnTime = 0f;
		}
		battleManager.AddAction(combo);
		if (uac != null) uac.setPuzzleAction(combo);
		// The tutorial's arrow over the board points at the chain it asks for: taken, it goes. Until its free play
		// (step 29) that chain is the turn, as its messages and panels follow turn by turn.
		if (isTutorial()) root.tutorial.HidePuzzleArrow();
		if (isTutorial() && root.tutorial.stepId < 29) EndTurn();
	}

	private void ShowChainNumber(int n, Vector3 at)
	{
		if (ef_number == null || ef_number.GetComponent<NumberEffectController>() == null) return;
		GameObject o = (GameObject)Instantiate(ef_number);
		o.transform.parent = ROOT2D_ef.transform;
		o.transform.localPosition = new Vector3(at.x, at.y, -20f);
		NumberEffectController effect = o.GetComponent<NumberEffectController>();
		if (effect.sprite1 != null && effect.sprite10 != null) effect.setNumber(n);
	}

	/// <summary>
	/// Each column closes down over its empty cells and new coins fall in from above the board.
	/// </summary>
	private void Refill()
	{
		for (int i = 0; i < WIDTH; i++) {
			int write = HEIGHT - 1;
			for (int j = HEIGHT - 1; j >= 0; j--) {
				BlockData d = blocks[i, j];
				if (d == null) continue;
				if (write != j) {
					blocks[i, write] = d;
					blocks[i, j] = null;
					d.index_j = write;
					d.step = BlockData.STEP.FALL;
					d.block.destPos = new Vector3(Get_pos_X(i), Get_pos_Y(write), 0f);
					d.block.goalPosition = d.block.destPos;
				}
				write--;
			}
			for (int j = write; j >= 0; j--) {
				CoinController coin = PutCoin(i, j, RandomDrop(), Random.Range(0, 10) == 0);
				coin.gameObject.SetActive(false);
				FallCoinAnimationController fall = TakeFall();
				fall.isPlus = coin.isPlus;
				fall.set_dropnum(coin.get_dropnum());
				fall.sprite.alpha = 1f;
				fall.goalposition = coin.transform.localPosition;
				fall.startpositon = new Vector3(Get_pos_X(i), Get_pos_Y(0) + PITCH_Y * (write + 1 - j), 0f);
				fall.transform.localPosition = fall.startpositon;
				fall.block = coin;
				fall.isPlaying = true;
			}
		}
	}
	#endregion

	#region actions
	public void ShowSkillName(ActionType[] list)
	{
		GetSkill gs = gsInstance != null ? gsInstance : battleManager.paramManager.gs;
		SkillData skill = gs != null ? gs.GetCombo(list) : null;
		if (skill == null || gsObject == null) return;
		UILabel label = gsObject.GetComponent<UILabel>();
		if (label == null) label = gsObject.AddComponent<UILabel>();
		label.text = skill.name;
		gsObject.SetActive(true);
		skillNameHideTime = Time.time + SKILL_NAME_TIME;
	}

	/// <summary>
	/// Shows the chase attack; without its screen the chase goes on at once with no bonus.
	/// </summary>
	public void StartTsuigeki()
	{
		isWaitingTsuigeki = true;
		if (tsuigekiManager != null) {
			tsuigekiManager.Show();
		} else {
			SetTsuigekiResultWithInvoke(new TsuigekiAction());
		}
	}

	/// <summary>
	/// A chase's result, one a chase: a result with no chase waiting (the chase attack's debug scene sends one) goes
	/// nowhere.
	/// </summary>
	public void SetTsuigekiResultWithInvoke(TsuigekiAction action)
	{
		if (!isWaitingTsuigeki) return;
		isWaitingTsuigeki = false;
		tsuigekiResult = action;
		Invoke("SetTsuigekiResult", 0.1f);
	}

	private void SetTsuigekiResult()
	{
		if (isGameEnd || battleManager == null || tsuigekiResult == null) return;
		TsuigekiAction action = tsuigekiResult;
		tsuigekiResult = null;
		battleManager.AddAction(action);
	}

	/// <summary>
	/// The rage slashes counted by OugiManager: each one is a one-coin chain of its own kind's
	/// attack (the kind the leader's weapon strikes with), sent after a short pause.
	/// </summary>
	public void SetIkariResultWithInvoke(int slashcnt)
	{
		ikariResult = new IkariAction();
		ikariResult.flickCount = slashcnt;
		Invoke("SetIkariResult", 0.1f);
	}

	private void SetIkariResult()
	{
		if (isGameEnd || battleManager == null || ikariResult == null) return;
		int count = ikariResult.flickCount;
		ikariResult = null;
		if (count <= 0) return;
		ComboAction combo = new ComboAction();
		combo.current = "combo";
		combo.comboActionType = (ActionType)root.data.weaponPocketList.GetWeaponPocketDataById(battleManager.paramManager.deckdata.leaderWeaponPocketId).atkTypeId;
		combo.dropCount = count;
		combo.comboCount = ++rensa;
		battleManager.AddAction(combo);
	}

	/// <summary>
	/// A unit art's board effect (ArtUtil.GetActive checks the board allows it): types 8326000 to
	/// 8366000 turn every coin of the entry's attr into zan, totsu, sai, geki or mei; types
	/// 8376000 to 8416000 make every plain zan .. mei coin a plus coin. The art goes on after the
	/// coins have shone.
	/// </summary>
	public void StartUnitArtAction(EnhancementData data)
	{
		isPlayingUnitArtAction = true;
		CancelTouch();
		int step = (data.type - 8326000) / 10000;
		if (step >= 0 && step < 5 && (data.type - 8326000) % 10000 == 0) {
			ChangeDrops((ActionType)data.attr, (ActionType)(step + 1), false);
		} else if (step >= 5 && step < 10 && (data.type - 8326000) % 10000 == 0) {
			ChangeDrops((ActionType)(step - 4), (ActionType)(step - 4), true);
		}
		CountDrops();
		Invoke("EndUnitArtAction", 1f);
	}

	private void ChangeDrops(ActionType from, ActionType to, bool makePlus)
	{
		for (int i = 0; i < WIDTH; i++) {
			for (int j = 0; j < HEIGHT; j++) {
				if (blocks[i, j] == null || blocks[i, j].block == null) continue;
				CoinController c = blocks[i, j].block;
				if (c.get_dropnum() != from) continue;
				if (makePlus) {
					if (c.isPlus) continue;
					c.isPlus = true;
				}
				c.set_dropnum(to);
				if (c.locked) c.Lock();
			}
		}
	}

	private void EndUnitArtAction()
	{
		if (isGameEnd) return;
		isPlayingUnitArtAction = false;
		SaveBlockTableData();
		if (uac != null) uac.EndUnitArtAction();
	}
	#endregion

	#region end
	/// <summary>
	/// The quest is ending (retire, or no continue): the board closes for good.
	/// </summary>
	public void CallGameEnd()
	{
		Lock();
		isGameEnd = true;
	}

	/// <summary>
	/// The quest is lost: the server gets the result (0), the saved quest is dropped so the title
	/// does not resume it, and the quest screen follows unless the caller already went there.
	/// </summary>
	public void DoGameEnd()
	{
		CallGameEnd();
		RootManager r = root;
		APIManager.onCompleteDelegate onComplete = null;
		onComplete = () => {
			r.api.onCompletePushQuestEndData -= onComplete;
			r.data.questStatusData.Clear();
			r.data.questStatusData.Save();
			if (r.navigation.currentSceneName == "GameScene") {
				r.navigation.PushViewController("QuestScene");
			}
		};
		r.api.onCompletePushQuestEndData += onComplete;
		r.api.PushQuestEndData(r.data.questStartData.questType, r.data.questStartData.id, 0, 0, r.data.questStatusData.retryCount, r.data.questStatusData.battleCount);
	}

	/// <summary>
	/// Called as the scene closes: drops the board, the pools and the links to the battle.
	/// </summary>
	public void Destroy()
	{
		CancelTouch();
		isGameEnd = true;
		isBoardReady = false;
		if (uac != null) uac.onDestroy();
		uac = null;
		if (blocks != null) {
			for (int i = 0; i < WIDTH; i++) {
				for (int j = 0; j < HEIGHT; j++) {
					if (blocks[i, j] != null && blocks[i, j].block != null) Destroy(blocks[i, j].block.gameObject);
				}
			}
		}
		for (int n = 0; n < coinPool.Count; n++) Destroy(coinPool[n].gameObject);
		for (int n = 0; n < fallPool.Count; n++) Destroy(fallPool[n]);
		foreach (List<SsSprite> pool in effectPool.Values) {
			for (int n = 0; n < pool.Count; n++) Destroy(pool[n].gameObject);
		}
		coinPool.Clear();
		fallPool.Clear();
		effectPool.Clear();
		FallCoinAnimationController.members.Clear();
		chain.Clear();
		root = null;
		if (instance == this) instance = null;
	}
	#endregion
}
