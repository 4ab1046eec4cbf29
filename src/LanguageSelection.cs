/*
 * Fills the attached popup list with the names of Localization's non-null language files and
 * selects the current language. On each change it writes the chosen entry back as the current
 * language.
 */
using UnityEngine;

/// <summary>
/// Language selection popup list.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset ta = Localization.instance.languages[i];
				if (ta != null) mList.items.Add(ta.name);
			}
			mList.value = Localization.instance.currentLanguage;
		}
		// The handler is registered even when the list was not refilled, so an existing list still
		// switches languages.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { if (Localization.instance != null) Localization.instance.currentLanguage = UIPopupList.current.value; }
}
