// Stand-in for NGUI's NGUITools and Localization (not NGUI): null-safe activation, child creation, the chosen language.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	// Activating an object whose children are all inactive also activates those children (and so on
	// down), as NGUI's SetActive does; deactivating touches only the object itself.
	public static void SetActive(GameObject _go, bool _state) {
		if (_go == null) {
			return;
		}
		if (_state) {
			activate(_go.transform);
		} else {
			_go.SetActive(false);
		}
	}

	private static void activate(Transform _t) {
		_t.gameObject.SetActive(true);
		foreach (Transform child in _t) {
			if (child.gameObject.activeSelf) {
				return;
			}
		}
		foreach (Transform child in _t) {
			activate(child);
		}
	}

	public static void SetActiveSelf(GameObject _go, bool _state) {
		if (_go != null) {
			_go.SetActive(_state);
		}
	}

	public static void SetActiveChildren(GameObject _go, bool _state) {
		if (_go == null) {
			return;
		}
		foreach (Transform child in _go.transform) {
			SetActive(child.gameObject, _state);
		}
	}

	public static GameObject AddChild(GameObject _parent, GameObject _prefab) {
		GameObject go = (GameObject)Object.Instantiate(_prefab);
		go.name = _prefab.name;
		if (_parent != null) {
			place(go, _parent);
		}
		return go;
	}

	public static GameObject AddChild(GameObject _parent) {
		GameObject go = new GameObject();
		if (_parent != null) {
			place(go, _parent);
		}
		return go;
	}

	public static T AddChild<T>(this GameObject _parent) where T : Component {
		GameObject go = AddChild(_parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	private static void place(GameObject _go, GameObject _parent) {
		Transform t = _go.transform;
		t.parent = _parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		_go.layer = _parent.layer;
	}
}

public static class Localization {
	private static string[] mLanguages;
	private static string mLanguage;

	// The header line of a "Localization" text resource ("KEY,English,German,...") names the
	// languages; without one, English only.
	public static string[] knownLanguages {
		get {
			if (mLanguages == null) {
				List<string> found = new List<string>();
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				if (asset != null) {
					string header = asset.text.Split('\n')[0].Trim();
					string[] columns = header.Split(',');
					for (int i = 1; i < columns.Length; i++) {
						if (columns[i].Trim().Length > 0) {
							found.Add(columns[i].Trim());
						}
					}
				}
				if (found.Count == 0) {
					found.Add("English");
				}
				mLanguages = found.ToArray();
			}
			return mLanguages;
		}
	}

	// The choice is kept in PlayerPrefs "Language", so it lasts to the next launch.
	public static string language {
		get { return mLanguage ?? PlayerPrefs.GetString("Language", knownLanguages[0]); }
		set {
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}
}
