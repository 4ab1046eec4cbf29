/// <summary>
/// Keys of the values kept in EncryptedPlayerPrefs.
/// </summary>
public static class PrefsKey
{
	/// <summary>
	/// Each string is the stored key itself, so changing one leaves values already saved under the
	/// old string unreachable through the new constant.
	/// </summary>
	public const string TUTORIAL_STEP_KEY = "TutorialStepKey";
	public const string QUEST_START_DATA_KEY = "QuestStartDataKey";
	public const string QUEST_STATUS_DATA_KEY = "QuestStatusDataKey";
	public const string QUEST_STARTED_HISTORY_KEY = "QuestStartedHistoryKey";
	public const string FINAL_QUEST_CLEARED_KEY = "FinalQuestClearedKey";
	public const string REVIEW_SUGGESTED_KEY = "ReviewSuggestedKey";
	public const string UNIT_ART_TUTORIAL_CLEARED_KEY = "UnitArtTutorialClearedKey";
}
