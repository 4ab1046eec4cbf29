/// <summary>
/// Event quests cleared, as QuestHistoryData keeps them: one '0'/'1' a quest id.
/// </summary>
public class EventQuestHistoryData
{
	public string cleared = string.Empty;

	// "0110..." (one character a quest id)
	public void ParseData(string data)
	{
		this.cleared = data;
	}
}
