// Stand-in for the NGUI library's Localization (see DESIGN.md): the chosen language among the language assets.
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public TextAsset[] languages;

	string mLanguage;

	/// <summary>The scene's Localization, or a new one on its own object when there is none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	/// <summary>The language chosen last (kept in PlayerPrefs "Language"), else the first asset's. Only a language with an asset can be chosen.</summary>
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null)
			{
				string first = languages != null && languages.Length > 0 && languages[0] != null ? languages[0].name : null;
				mLanguage = PlayerPrefs.GetString("Language", first);
			}
			return mLanguage;
		}
		set
		{
			if (languages == null) return;
			foreach (TextAsset ta in languages)
			{
				if (ta != null && ta.name == value)
				{
					mLanguage = value;
					PlayerPrefs.SetString("Language", value);
					return;
				}
			}
		}
	}
}
