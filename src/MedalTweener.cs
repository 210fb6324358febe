using System.Collections;
using UnityEngine;

/// <summary>
/// Reveals a newly earned medal on the results: after initialDelay plus the row's own delay the
/// icon pops in with its "new" marker, the text turns neutral and a bling plays. It lives on its own
/// always-active object, so rows can be hidden without losing it.
/// </summary>
public class MedalTweener : MonoBehaviour {

	public static float initialDelay = 0.5f;
	public static float duration = 0.25f;

	const float POP_SCALE = 2.5f;

	GameObject currentIcon;
	Coroutine tweenTask;

	public void TweenIn(GameObject _icon, GameObject _newMarker, UILabel _label, float _delay) {
		clear();

		currentIcon = _icon;
		NGUITools.SetActive(_icon, false);
		tweenTask = StartCoroutine(tweenInCoroutine(_icon, _newMarker, _label, initialDelay + _delay));
	}

	IEnumerator tweenInCoroutine(GameObject _icon, GameObject _newMarker, UILabel _label, float _delay) {
		yield return new WaitForSeconds(_delay);

		NGUITools.SetActive(_icon, true);
		TweenScale scale = UITweener.Begin<TweenScale>(_icon, duration);
		scale.from = Vector3.one * POP_SCALE;
		scale.to = Vector3.one;
		scale.PlayForward();

		NGUITools.SetActive(_newMarker, true);
		if (_label != null) {
			_label.color = MedalTweenerInfo.challengeNeutralTextColor;
		}
		TempAudioController.playEffect(TempAudioController.effectAudio.challengeBling);

		tweenTask = null;
	}

	/// <summary>
	/// Cancels a reveal that has not happened yet; an icon caught mid-pop is set to full size.
	/// </summary>
	public void clear() {
		if (tweenTask != null) {
			StopCoroutine(tweenTask);
			tweenTask = null;
		}
		if (currentIcon != null) {
			TweenScale scale = currentIcon.GetComponent<TweenScale>();
			if (scale != null) {
				scale.enabled = false;
			}
			currentIcon.transform.localScale = Vector3.one;
			currentIcon = null;
		}
	}
}
