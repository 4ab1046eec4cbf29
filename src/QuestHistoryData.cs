/*
 * Keeps two flag strings indexed by quest id. cleared comes from the caller, while started is
 * stored in encrypted player prefs and marked as quests begin. A '1' at a quest's position means
 * cleared or started, and isNew reports a quest whose started flag is still '0'. ParseData must
 * run before the other methods.
 */
using UnityEngine;

public class QuestHistoryData
{
    public string cleared;
    public string started;

    public void ParseData(string data)
    {
        this.cleared = data;
        // On the first run, the started history is seeded from cleared, so quests already cleared
        // do not show as new.
        if (!EncryptedPlayerPrefs.HasKey(PrefsKey.QUEST_STARTED_HISTORY_KEY))
        {
            this.started = this.cleared;
            EncryptedPlayerPrefs.SetString(PrefsKey.QUEST_STARTED_HISTORY_KEY, this.started);
        }
        else
        {
            this.started = EncryptedPlayerPrefs.GetString(PrefsKey.QUEST_STARTED_HISTORY_KEY);
            // Quests added since the history was saved have not been started yet.
            if (this.started.Length < this.cleared.Length)
                this.started = this.started.PadRight(this.cleared.Length, '0');
        }
    }

    public bool isCleared(int questId)
    {
        if (questId > 0)
            return this.cleared.Substring(questId, 1) == "1";
        else
            return true; // id = 0はストーリーエリアへの導線としてFreeQuestに入っているので始めからクリアになっている
    }

    public bool isNew(int questId)
    {
        if (questId > 0)
            return this.started.Substring(questId, 1) == "0";
        else
            return false;
    }

    public void UpdateStarted(int questId)
    {
        char[] started_chars = this.started.ToCharArray();
        started_chars[questId] = '1';
        this.started = new string(started_chars);
        EncryptedPlayerPrefs.SetString(PrefsKey.QUEST_STARTED_HISTORY_KEY, this.started);
    }
}
