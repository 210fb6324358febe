using UnityEngine;

/// <summary>
/// This is a pop-up menu that provides language selection right from the menu.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake()
	{
		mList = GetComponent<UIPopupList>();
		// Run in Awake, so the list is filled before Start hooks onChange.
		Refresh();
	}

	void Start()
	{
		// Every choice from the list becomes the active Localization language.
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	/// <summary>
	/// Update the list of languages to match the source.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Cleared first, so a refresh never duplicates entries.
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}
	}
}
