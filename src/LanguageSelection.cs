/*
 * Fills the attached NGUI popup list with the known localization languages and selects the current
 * one. It switches the active language whenever the player picks another entry.
 */
using UnityEngine;

/// <summary>
/// NGUI Language Selection Script Modified
/// </summary>
[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// Without a language table, the list keeps its own items, but the change handler is still
		// hooked up.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			mList.value = Localization.language;
		}
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { Localization.language = UIPopupList.current.value; }
}
