/*
 * Fills one medal row for a level challenge: it picks the icon by challenge type, writes the text
 * and colours the label by whether the challenge is done, failed or shown in plain view. A
 * completed challenge earned in the level just rewarded is handed to a MedalTweener for an
 * animated reveal. Each such reveal is delayed more than the previous one through the shared
 * static delay. The tweener lives on its own GameObject made in Awake and is cleared when this row
 * is disabled.
 */
using UnityEngine;

public class StarChallengeInfo : MonoBehaviour {
	
	/// <summary>
	/// Indexed by the challenge type cast to int, so entries must follow that enum's numeric order.
	/// </summary>
	public static readonly string[] icons = new string[]{
		"UI-Icon-Trophy-Finish-Medal-OnDark",
		"UI-Icon-Trophy-Star-Medal-OnDark",
		"UI-Icon-Trophy-Time-Medal-OnDark",
		"UI-Icon-Trophy-SingleRun-Medal-OnDark"
	};
	
	/// <summary>
	/// Static, so the stagger builds up across every row: each animated medal adds delayAddition,
	/// e.g. with 0.5 and a start of 0, medals start at 0, 0.5 and 1.0.
	/// </summary>
	public static float delay = 0f;
	public static float delayAddition;
	
	[SerializeField]
	UISprite icon;
	
	[SerializeField]
	UISprite medal;
	
	[SerializeField]
	UILabel infoLabel;
	[SerializeField]
	UILabel resultLabel;
	
	[SerializeField]
	UISprite newSprite;
	[SerializeField]
	UILabel newLabel;
	
	[SerializeField]
	UISprite contrastSprite;
	
	StarChallenge challenge;
	
	MedalTweener tweener;
	
	/// <summary>
	/// True only when the level being viewed is the one last rewarded and this challenge is among
	/// its recent medals; the null check keeps a missing list from throwing.
	/// </summary>
	bool isMedalRecent()
	{
		return LevelPlayData.lastSelectedLevel == LevelPlayData.lastRewardedLevel && LevelPlayData.recentMedals != null && LevelPlayData.recentMedals.Contains(challenge);
	}
	
	void Awake()
	{
		
		GameObject tweenObject = new GameObject("tweener");
		
		
		tweener = tweenObject.AddComponent<MedalTweener>();
		
	}
	
	void OnDisable()
	{
		if(tweener != null)
			tweener.clear();
	}
	
	public void setChallenge(StarChallenge _challenge, bool _isPlainView)
	{
		
		// A null challenge hides the contrast, new-marker and icon objects and leaves the labels
		// as they were.
		if(_challenge == null)
		{
			NGUITools.SetActive(contrastSprite.gameObject, false);
			NGUITools.SetActive(newSprite.gameObject, false);
			NGUITools.SetActive(icon.gameObject, false);
			return;
		}
		
		infoLabel.color = MedalTweenerInfo.challengeNotShownColor;
		
		challenge = _challenge;
		
		int spriteIndex = (int) _challenge.type;
		
		icon.spriteName = icons[spriteIndex];
		medal.spriteName = icons[spriteIndex];
		
		switch(challenge.type)
		{
		case ChallengeType.Finish:
			infoLabel.text = "REACH\nFINISH";
			break;
		case ChallengeType.AllCoins:
			// Plain view shows only the target, e.g. COLLECT 20; otherwise it shows collected over
			// total, e.g. COLLECT 14/20.
			if(_isPlainView)
			{
				infoLabel.text = "COLLECT\n" + LevelPlayData.coinsInLevel;
			}
			else
			{
				infoLabel.text = "COLLECT\n" + LevelPlayData.coinsCollected + "/" + LevelPlayData.coinsInLevel;
			}
			break;
		case ChallengeType.ParTime:
			string challengeTimeString = StopWatch.getTimeString(_challenge.floatValue);
			
			if(_isPlainView)
			{
				infoLabel.text = challengeTimeString;
			}
			else
			{
				string playTimeString = StopWatch.getTimeString(LevelPlayData.playTime);
				
				// Two lines: the run's play time above the par time.
				infoLabel.text = playTimeString + "\n" + challengeTimeString;
			}
			break;
		case ChallengeType.FirstAttempt:
			infoLabel.text = "FIRST\nATTEMPT";
			break;
		}
		
		if(challenge.isCompleted)
		{
			NGUITools.SetActive(contrastSprite.gameObject, true);
			
			if(isMedalRecent() && !_isPlainView)
			{
				tweener.TweenIn(icon.gameObject, newSprite.gameObject, infoLabel, delay);
				delay += delayAddition;
				// The new marker is switched off here after being passed to the tweener with the
				// icon.
				NGUITools.SetActive(newSprite.gameObject, false);
			}
			else
			{
				infoLabel.color = MedalTweenerInfo.challengeNeutralTextColor;
				NGUITools.SetActive(newSprite.gameObject, false);
				NGUITools.SetActive(icon.gameObject, true);
			}
		}
		else
		{
			NGUITools.SetActive(contrastSprite.gameObject, false);
			if(_isPlainView)
				infoLabel.color = MedalTweenerInfo.challengeNeutralTextColor;
			else
				infoLabel.color = MedalTweenerInfo.challengeFailedTextColor;
			
			// A FirstAttempt challenge with intValue 1 overrides either colour chosen above with
			// the second failed colour.
			if(challenge.type == ChallengeType.FirstAttempt && challenge.intValue == 1)
			{
				infoLabel.color = MedalTweenerInfo.challengeFailedTextColor2;
			}
			
			NGUITools.SetActive(newSprite.gameObject, false);
			NGUITools.SetActive(icon.gameObject, false);
		}
		
		isMedalRecent();

	}

}
