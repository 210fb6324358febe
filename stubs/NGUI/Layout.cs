// Stand-in for NGUI's UIGrid, UIScrollView, UIDragScrollView, UICenterOnChild, UIPopupList and UIInput (not NGUI): plain layout and values.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public Comparison<Transform> onCustomSort;

	void Start() { Reposition(); }

	public List<Transform> GetChildList() {
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform) {
			if (!hideInactive || child.gameObject.activeSelf) {
				list.Add(child);
			}
		}
		switch (sorting) {
			case Sorting.Alphabetic: list.Sort((Transform _a, Transform _b) => string.CompareOrdinal(_a.name, _b.name)); break;
			case Sorting.Horizontal: list.Sort((Transform _a, Transform _b) => _a.localPosition.x.CompareTo(_b.localPosition.x)); break;
			case Sorting.Vertical: list.Sort((Transform _a, Transform _b) => _b.localPosition.y.CompareTo(_a.localPosition.y)); break;
			case Sorting.Custom:
				if (onCustomSort != null) {
					list.Sort(onCustomSort);
				}
				break;
		}
		return list;
	}

	public void Reposition() { layout(GetChildList()); }

	public void AddChild(Transform _child) {
		if (_child != null) {
			_child.parent = transform;
			Reposition();
		}
	}

	public bool RemoveChild(Transform _child) {
		List<Transform> list = GetChildList();
		if (!list.Remove(_child)) {
			return false;
		}
		layout(list);
		return true;
	}

	private void layout(List<Transform> _list) {
		for (int i = 0; i < _list.Count; i++) {
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 p = _list[i].localPosition;
			if (arrangement == Arrangement.Horizontal) {
				_list[i].localPosition = new Vector3(along * cellWidth, -across * cellHeight, p.z);
			} else {
				_list[i].localPosition = new Vector3(across * cellWidth, -along * cellHeight, p.z);
			}
		}
	}
}

public class UIScrollView : MonoBehaviour {
	public enum Movement { Horizontal, Vertical }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onStoppedMoving;

	private UIPanel mPanel;
	private bool mHasOrigin;
	private Vector3 mOrigin;
	private Vector2 mOriginClip;

	public UIPanel panel {
		get {
			if (mPanel == null) {
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	private bool canMoveX { get { return movement != Movement.Vertical; } }
	private bool canMoveY { get { return movement != Movement.Horizontal; } }
	public bool shouldMoveVertically { get { Rect b, v; return canMoveY && measure(out b, out v) && b.height > v.height + 0.001f; } }

	void Awake() { origin(); }

	private void origin() {
		if (!mHasOrigin) {
			mHasOrigin = true;
			mOrigin = transform.localPosition;
			mOriginClip = panel != null ? panel.clipOffset : Vector2.zero;
		}
	}

	private Vector2 offset { get { origin(); return transform.localPosition - mOrigin; } }

	private void setOffset(Vector2 _offset) {
		origin();
		transform.localPosition = mOrigin + new Vector3(_offset.x, _offset.y, 0f);
		if (panel != null) {
			panel.clipOffset = mOriginClip - _offset;
		}
	}

	// The centre of the visible region in this object's local space.
	internal Vector2 viewCenter {
		get {
			if (panel == null) {
				return Vector2.zero;
			}
			Vector4 clip = panel.baseClipRegion;
			return new Vector2(clip.x + panel.clipOffset.x, clip.y + panel.clipOffset.y);
		}
	}

	// Content bounds and view rectangle in local space, with the content at the origin offset.
	private bool measure(out Rect _bounds, out Rect _view) {
		_view = new Rect();
		_bounds = new Rect();
		bool any = false;
		float xMin = 0f, xMax = 0f, yMin = 0f, yMax = 0f;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) {
			if (w.gameObject == gameObject) {
				continue;
			}
			// Each widget is taken as centred on its transform and unscaled, whatever its pivot,
			// while NGUI measures each widget's real corners, so content with non-centre pivots
			// measures differently here.
			Vector3 p = transform.InverseTransformPoint(w.transform.position);
			if (!any) {
				xMin = p.x - w.width * 0.5f; xMax = p.x + w.width * 0.5f;
				yMin = p.y - w.height * 0.5f; yMax = p.y + w.height * 0.5f;
				any = true;
			} else {
				xMin = Mathf.Min(xMin, p.x - w.width * 0.5f); xMax = Mathf.Max(xMax, p.x + w.width * 0.5f);
				yMin = Mathf.Min(yMin, p.y - w.height * 0.5f); yMax = Mathf.Max(yMax, p.y + w.height * 0.5f);
			}
		}
		if (!any || panel == null) {
			return false;
		}
		Vector2 size = panel.GetViewSize();
		Vector2 c = viewCenter + offset;
		_view = new Rect(c.x - size.x * 0.5f, c.y - size.y * 0.5f, size.x, size.y);
		_bounds = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
		return true;
	}

	// Offsets that show the content's left/top edge (amount 0) and its right/bottom edge (amount 1).
	private bool range(out Vector2 _start, out Vector2 _end) {
		_start = Vector2.zero;
		_end = Vector2.zero;
		Rect b, v;
		if (!measure(out b, out v)) {
			return false;
		}
		if (canMoveX && b.width > v.width) {
			_start.x = v.xMin - b.xMin;
			_end.x = v.xMax - b.xMax;
		}
		if (canMoveY && b.height > v.height) {
			_start.y = v.yMax - b.yMax;
			_end.y = v.yMin - b.yMin;
		}
		return true;
	}

	/// <summary>
	/// _updateScrollbars is ignored because there are no scroll bars here, while in NGUI true also
	/// moves the attached bars.
	/// </summary>
	public void SetDragAmount(float _x, float _y, bool _updateScrollbars) {
		Vector2 start, end;
		if (range(out start, out end)) {
			setOffset(new Vector2(Mathf.Lerp(start.x, end.x, _x), Mathf.Lerp(start.y, end.y, _y)));
		}
	}

	/// <summary>
	/// This always goes to amount 0,0, the left/top edge. NGUI derives the amount from the content
	/// pivot, which gives the same result only for the default top-left pivot.
	/// </summary>
	public void ResetPosition() { SetDragAmount(0f, 0f, false); }
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour {
	private UIScrollView scrollView { get { return GetComponentInParent<UIScrollView>(); } }

	/// <summary>
	/// This is worked out on each read as the active child nearest the view centre, and nothing is
	/// scrolled. In NGUI it is the child chosen by the last recentering, which also springs the
	/// view to that child.
	/// </summary>
	public GameObject centeredObject {
		get {
			UIScrollView sv = scrollView;
			if (sv == null) {
				return null;
			}
			Vector2 c = sv.viewCenter;
			Transform best = null;
			float bestDistance = float.MaxValue;
			foreach (Transform child in transform) {
				if (!child.gameObject.activeSelf) {
					continue;
				}
				float d = ((Vector2)sv.transform.InverseTransformPoint(child.position) - c).sqrMagnitude;
				if (d < bestDistance) {
					bestDistance = d;
					best = child;
				}
			}
			return best != null ? best.gameObject : null;
		}
	}
}

public class UIPopupList : MonoBehaviour {
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private string mSelectedItem;

	public string value {
		get { return mSelectedItem; }
		set {
			if (mSelectedItem == value) {
				return;
			}
			mSelectedItem = value;
			if (value == null) {
				return;
			}
			UIPopupList previous = current;
			current = this;
			try {
				EventDelegate.Execute(onChange);
			} finally {
				current = previous;
			}
		}
	}

	public void Clear() { items.Clear(); }

	// The host cannot pick from an open list: a tap selects the item after the current one.
	private void OnClick() {
		if (items.Count > 0) {
			value = items[(items.IndexOf(mSelectedItem) + 1) % items.Count];
		}
	}
}

public class UIInput : MonoBehaviour {
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private string mValue = "";

	public string value {
		get { return mValue; }
		set {
			value = value ?? "";
			if (mValue == value) {
				return;
			}
			mValue = value;
			if (label != null) {
				label.text = value;
			}
			run(onChange);
		}
	}

	private void run(List<EventDelegate> _list) {
		UIInput previous = current;
		current = this;
		try {
			EventDelegate.Execute(_list);
		} finally {
			current = previous;
		}
	}
}
