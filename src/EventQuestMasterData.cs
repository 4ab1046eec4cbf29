/// <summary>
/// Event quest master table; rows have the story quest shape.
/// </summary>
public class EventQuestMasterData : QuestMasterData
{
}
