using System.Collections;
using UnityEngine;

/// <summary>
/// Costume page that browses the gear sets: arrows step through the listed sets, whose pieces the
/// preview models show (GearModelUpdater/GearMaterialUpdater set to DisplayBrowsedSet). A locked
/// set can be bought for its coin cost; an unlocked one can be worn, which equips its pieces.
/// </summary>
public class GearSetView : MonoBehaviour
{
	private static readonly Vector3 exitTarget = new Vector3(2000f, 0f, 0f);
	private const float TWEEN_TIME = 0.5f;
	private const string NO_SET_TEXT = "COMING SOON";

	[SerializeField]
	private UILabel setNameLabel;
	[SerializeField]
	private UILabel costLabel;
	[SerializeField]
	private GameObject unlockButton;
	[SerializeField]
	private GameObject wearButton;
	[SerializeField]
	private GameObject[] arrowButtons;

	private bool isConfirmingUnlock;

	private static GearSetGroup group
	{
		get { return GearInventory.Instance != null ? GearInventory.Instance.sets : null; }
	}

	public void enterFromRightSide()
	{
		NGUITools.SetActive(gameObject, true);
		iTween.Stop(gameObject);
		transform.localPosition = exitTarget;

		Hashtable enterFromRight = new Hashtable();
		enterFromRight.Add("time", TWEEN_TIME);
		enterFromRight.Add("position", Vector3.zero);
		enterFromRight.Add("islocal", true);
		enterFromRight.Add("ignoretimescale", true);
		iTween.MoveTo(gameObject, enterFromRight);

		// Viewing the current set again makes the preview models show its pieces.
		if (group != null)
		{
			group.setAsViewed(group.currentViewed);
		}
		refresh();
	}

	/// <summary>
	/// A page that is not on screen is parked at once; otherwise it slides out and is then
	/// deactivated.
	/// </summary>
	public void exitRight()
	{
		iTween.Stop(gameObject);
		if (!gameObject.activeInHierarchy)
		{
			transform.localPosition = exitTarget;
			NGUITools.SetActive(gameObject, false);
			return;
		}

		Hashtable exitToRight = new Hashtable();
		exitToRight.Add("time", TWEEN_TIME);
		exitToRight.Add("position", exitTarget);
		exitToRight.Add("islocal", true);
		exitToRight.Add("ignoretimescale", true);
		exitToRight.Add("oncomplete", "onExitComplete");
		exitToRight.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, exitToRight);
	}

	/// <summary>
	/// iTween calls this by name through "oncomplete".
	/// </summary>
	public void onExitComplete()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public void UI_nextSet()
	{
		if (group == null)
		{
			return;
		}
		group.viewNextSet();
		refresh();
	}

	public void UI_previousSet()
	{
		if (group == null)
		{
			return;
		}
		group.viewPreviousSet();
		refresh();
	}

	/// <summary>
	/// Asks before spending coins; too few coins offers the shop instead.
	/// </summary>
	public void UI_unlock()
	{
		GearSet set = (group != null) ? group.currentViewed : null;
		if (set == null || set.isUnlocked || isConfirmingUnlock)
		{
			return;
		}

		if (StarWallet.currentAvailable < set.coinCost)
		{
			StarWallet.showOutOfCoins();
			return;
		}

		isConfirmingUnlock = true;
		ValvorioDialog dialog = new ValvorioDialog("UI-Icon-Check", "Cancel");
		dialog.positiveEvent += delegate { confirmUnlock(set); };
		dialog.negativeEvent += delegate { isConfirmingUnlock = false; };
		dialog.show("UNLOCK SET", "Unlock " + set.displayName + " for " + set.coinCost + " coins?");
	}

	/// <summary>
	/// Coins are checked again, since they may have changed while the dialog was open. The bought
	/// set is worn at once and the gear saved.
	/// </summary>
	private void confirmUnlock(GearSet _set)
	{
		isConfirmingUnlock = false;
		if (_set.isUnlocked)
		{
			return;
		}
		if (StarWallet.currentAvailable < _set.coinCost)
		{
			StarWallet.showOutOfCoins();
			return;
		}

		StarWallet.currentAvailable -= _set.coinCost;
		group.unlock(_set);
		wear(_set);
		TempAudioController.playEffect(TempAudioController.effectAudio.gotNewItem);
		refresh();
	}

	public void UI_wear()
	{
		GearSet set = (group != null) ? group.currentViewed : null;
		if (set == null || !set.isUnlocked)
		{
			return;
		}
		wear(set);
		TempAudioController.playEffect(TempAudioController.effectAudio.buttonclick);
	}

	private void wear(GearSet _set)
	{
		group.setAsWorn(_set);
		GearInventory.Instance.save();
	}

	/// <summary>
	/// With no listed set (all are locked for this version) only "coming soon" shows.
	/// </summary>
	private void refresh()
	{
		GearSetGroup sets = group;
		GearSet set = (sets != null) ? sets.currentViewed : null;
		int listed = (sets != null && sets.availableSets != null) ? sets.availableSets.Count : 0;

		if (arrowButtons != null)
		{
			for (int i = 0; i < arrowButtons.Length; i++)
			{
				NGUITools.SetActive(arrowButtons[i], listed > 1);
			}
		}

		if (set == null)
		{
			setNameLabel.text = NO_SET_TEXT;
			NGUITools.SetActive(unlockButton, false);
			NGUITools.SetActive(wearButton, false);
			if (costLabel != null)
			{
				costLabel.text = string.Empty;
			}
			return;
		}

		setNameLabel.text = set.displayName;
		NGUITools.SetActive(unlockButton, !set.isUnlocked);
		NGUITools.SetActive(wearButton, set.isUnlocked);
		if (costLabel != null)
		{
			costLabel.text = set.isUnlocked ? string.Empty : set.coinCost.ToString();
		}
	}
}
