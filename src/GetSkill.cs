/*
 * Matches a sequence of input actions against the current deck's leader skills and returns the
 * first skill whose required attacks appear in the input, or null. Initialize must run first,
 * since it loads the skill list from the root's current deck that GetCombo reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GetSkill : MonoBehaviour {

	private RootManager root;
	private List<SkillData> leaderskill_list;
	private SkillMaster skillComboData = SkillMaster.Instance;
	private ActionType[] nocombo = {};

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Initialize(RootManager _root){
		root = _root;
		GetCurrentLeaderSkill();
	}
	
	public void GetCurrentLeaderSkill(){
		DeckData deck = root.data.deckList.GetCurrentDeckData();
		leaderskill_list = deck.leaderSkills;
	}
	
	public SkillData GetCombo(ActionType[] inputarray){
		string inputString = trace(inputarray);
		int leaderskillVolume = leaderskill_list.Count;
		SkillData data = new SkillData();
		if (leaderskillVolume != 0) {
			bool judge = false;
			List<int> matcher = new List<int>();
			for (int i = 0; i < leaderskillVolume; i++) {
				data = leaderskill_list[i];
				int need = data.needAtkList.Count;
				int combo = data.needCombo;
				int commandtypeid = data.commandTypeId;
				// The input is copied so matched entries can be zeroed without changing the
				// caller's array.
				int[] current = new int[inputarray.Length];
				inputarray.CopyTo(current,0);
				
				//入力コマンドサイズの保存
				int currentSize = current.Length;
				int matchCounter = 0;
				
				//入力コマンドのサイズがリーダースキルのそれを下回っていたらカット
				if (currentSize < need) {
					data = null;
					continue;
				}
				else if (currentSize < combo) {
					data = null;
					continue;
				}
				else if (commandtypeid == 1) {
					for (int j = 0; j < need; j++) {
						for (int k = 0; k < currentSize; k++) {
							if (data.needAtkList[j] == current[k]) {
								current[k] = 0;
								matchCounter++;
								break;
							}
						}
					}
					if (matchCounter == need) {
						break;
					}
					data = null;
					current = null;
					continue;
				}
				else {
					int[] comparer;
					// Otherwise the required list must equal a run of up to three consecutive
					// inputs. For input {1,2,3,4}, need {2,3,4} matches at j = 1, and near the end
					// the windows shrink.
					for (int j = 0; j < currentSize; j++) {
						comparer = current.Skip(j).Take(3).ToArray();
						string tr = trace3(comparer);
						judge = data.needAtkList.SequenceEqual(comparer);
						if (judge) {
							break;
						}
					}
					if (judge) {
						break;
					}
					data = null;
				}
			}
		}
		else {
			data = null;
		}
		return data;
	}
	
	private string trace(ActionType[] array){
		int arrayLength = array.Length;
		int c = 0;
		string str = "Skill | ";
		for (; c < arrayLength; c++) {
			str += array[c] + ",";
		}
		return str;
	}
	
	private string trace2(List<int> actList){
		int leaderskillVolume = actList.Count;
		int c = 0;
		string str = "LeaderSkill | ";
		for (; c < leaderskillVolume; c++) {
			str += actList[c] +",";
		}
		return str;
	}
	
	private string trace3(int[] cmdList){
		int leaderskillVolume = cmdList.Length;
		int c = 0;
		string str = "LeaderSkill | ";
		for (; c < leaderskillVolume; c++) {
			str += cmdList[c] +",";
		}
		return str;
	}
	
}
