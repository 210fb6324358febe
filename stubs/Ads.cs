// Stand-in for the AppLovin, Prime31 AdMob and Unity Ads plug-ins (not the vendors'): a preloaded ad is ready; showing it reports shown, then closed after a few seconds of unscaled time; no network.
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs the ad stand-ins' delayed answers on the host's unscaled time; rebuilt after a scene reset.
internal class AdStandInRunner : MonoBehaviour {
	internal const float AD_SECONDS = 3f;

	private static AdStandInRunner instance;
	private readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

	internal static void after(float _seconds, Action _action) {
		if (instance == null) {
			GameObject holder = new GameObject("AdStandInRunner");
			holder.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(holder);
			instance = holder.AddComponent<AdStandInRunner>();
		}
		instance.pending.Add(new KeyValuePair<float, Action>(Time.unscaledTime + _seconds, _action));
	}

	private void Update() {
		foreach (KeyValuePair<float, Action> p in pending.ToArray()) {
			if (Time.unscaledTime >= p.Key) {
				pending.Remove(p);
				p.Value();
			}
		}
	}
}

public static class AppLovin {
	private static string listener;
	private static bool ready;

	public static void InitializeSdk() { }

	public static void SetUnityAdListener(string _gameObjectName) { listener = _gameObjectName; }

	public static void PreloadInterstitial() {
		ready = true;
		AdStandInRunner.after(0f, () => send("LOADEDINTER"));
	}

	public static bool HasPreloadedInterstitial() { return ready; }

	public static void ShowInterstitial() {
		if (!ready) {
			return;
		}
		ready = false;
		send("DISPLAYEDINTER");
		AdStandInRunner.after(AdStandInRunner.AD_SECONDS, () => send("HIDDENINTER"));
	}

	private static void send(string _event) {
		GameObject target = listener == null ? null : GameObject.Find(listener);
		if (target != null) {
			target.SendMessage("onAppLovinEventReceived", _event, SendMessageOptions.DontRequireReceiver);
		}
	}
}

namespace Prime31 {
	// The app loses focus while the interstitial covers it and regains it when the ad closes.
	public static class AdMob {
		private static bool ready;

		public static void requestInterstital(string _androidAdUnitId, string _iosAdUnitId) { ready = true; }

		public static bool isInterstitalReady() { return ready; }

		public static void displayInterstital() {
			if (!ready) {
				return;
			}
			ready = false;
			PlayerLoop.SendApplicationMessage("OnApplicationFocus", false);
			PlayerLoop.SendApplicationMessage("OnApplicationPause", true);
			AdStandInRunner.after(AdStandInRunner.AD_SECONDS, () => {
				PlayerLoop.SendApplicationMessage("OnApplicationPause", false);
				PlayerLoop.SendApplicationMessage("OnApplicationFocus", true);
			});
		}
	}
}

namespace UnityEngine.Advertisements {
	/// <summary>
	/// Unity Ads' ShowResult also has Skipped beside Failed and Finished; this enum lacks it, and
	/// Show here reports only Finished once a ready ad has run.
	/// </summary>
	public enum ShowResult { Failed, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		/// <summary>
		/// Here DebugLevel has only None, where Unity Ads also offers Error, Warning, Info and
		/// Debug.
		/// </summary>
		public enum DebugLevel { None }

		private static bool initialized;

		public static DebugLevel debugLevel { get; set; }
		public static bool isShowing { get; private set; }

		public static void Initialize(string _appId, bool _testMode) {
			initialized = true;
			isShowing = false;
		}

		public static bool IsReady() { return initialized && !isShowing; }

		public static void Show(string _placement, ShowOptions _options) {
			Action<ShowResult> callback = _options == null ? null : _options.resultCallback;
			if (!IsReady()) {
				if (callback != null) {
					callback(ShowResult.Failed);
				}
				return;
			}
			isShowing = true;
			AdStandInRunner.after(AdStandInRunner.AD_SECONDS, () => {
				isShowing = false;
				if (callback != null) {
					callback(ShowResult.Finished);
				}
			});
		}
	}
}
