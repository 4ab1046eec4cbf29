/*
 * Starts a battle standalone: after 0.1 seconds it initializes RootManager, loads quest start data
 * for (1, 1, 1), and then initializes the battle state manager.
 */
using UnityEngine;

public class BattleTest : MonoBehaviour {
	
	public BattleStateManager battleStateManager;
	
	public RootManager root;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		Invoke("Initialize", 0.1f);
	}
	
	void Initialize(){
		
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		root.onInitComplete += Init;
		root.Initialize();
	}
	
	void Init(){
		loadQuestStartData();
		
	}
	
	void loadQuestStartData(){
		
		root.api.onCompleteLoadQuestStartData+= onloadQuestStartDataComplete;
		root.api.LoadQuestStartData(1,1,1,null);
	}
	
	
	void onloadQuestStartDataComplete(){
		
		// Detaches before initializing, so a later load of quest data does not start the battle
		// again.
		root.api.onCompleteLoadQuestStartData-= onloadQuestStartDataComplete;
		
		battleStateManager.Initialize();
		
	}
	
}
