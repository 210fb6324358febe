using UnityEngine;

/// <summary>
/// Shortcuts on GameObject and Transform used across the game.
/// </summary>
public static class GoExtensions {

	/// <summary>
	/// Destroys the object at the end of the frame; a null or already destroyed object is ignored.
	/// </summary>
	public static void SafeDestroy(this GameObject _gameObject) {
		if (_gameObject != null) {
			Object.Destroy(_gameObject);
		}
	}

	public static void SafeDestroy(this Transform _transform) {
		if (_transform != null) {
			Object.Destroy(_transform.gameObject);
		}
	}

	/// <summary>
	/// Puts the transform's object and all its children on the given layer.
	/// </summary>
	public static void setLayerRecursive(this Transform _transform, int _layer) {
		_transform.gameObject.layer = _layer;
		foreach (Transform child in _transform) {
			child.setLayerRecursive(_layer);
		}
	}

	public static void setLocalX(this Transform _transform, float _x) {
		Vector3 position = _transform.localPosition;
		position.x = _x;
		_transform.localPosition = position;
	}

	public static void setLocalZ(this Transform _transform, float _z) {
		Vector3 position = _transform.localPosition;
		position.z = _z;
		_transform.localPosition = position;
	}

	public static void setY(this Transform _transform, float _y) {
		Vector3 position = _transform.position;
		position.y = _y;
		_transform.position = position;
	}

	public static void setZ(this Transform _transform, float _z) {
		Vector3 position = _transform.position;
		position.z = _z;
		_transform.position = position;
	}
}
