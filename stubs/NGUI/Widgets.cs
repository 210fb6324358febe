// Stand-in for NGUI's widgets (not NGUI): UIRect/UIWidget/UISprite/UITexture/UILabel, UIPanel, UIRoot and UIAtlas keep what is set and draw nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what is set on widgets, panels and atlases and draws nothing; UpdateAnchors does nothing
/// here, whereas NGUI's repositions a rect against its anchor targets.
/// </summary>
public abstract class UIRect : MonoBehaviour {
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect {
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }
}

public class UIBasicSprite : UIWidget {
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
}

public class UISprite : UIBasicSprite {
	[SerializeField] private string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite {
	[SerializeField] private Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class NGUIText {
	public enum Alignment { Automatic }
}

public class UILabel : UIWidget {
	[SerializeField] private string mText = "";
	[SerializeField] private int mFontSize = 16;
	[SerializeField] private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
}

public class UIPanel : UIRect {
	[SerializeField] private int mDepth;
	[SerializeField] private Vector2 mClipOffset;
	// Centre (x, y) and size (z, w) of the clip region; a zero size means the panel does not clip.
	[SerializeField] private Vector4 mClipRange;

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public bool clipsChildren { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetWindowSize() {
		UIRoot root = GetComponentInParent<UIRoot>();
		float scale = root != null && Screen.height > 0 ? (float)root.activeHeight / Screen.height : 1f;
		return new Vector2(Screen.width * scale, Screen.height * scale);
	}

	public Vector2 GetViewSize() {
		return clipsChildren ? new Vector2(mClipRange.z, mClipRange.w) : GetWindowSize();
	}

	/// <summary>
	/// _x and _y are ignored, so only the clip size changes; NGUI's SetRect also uses them to place
	/// the region.
	/// </summary>
	public void SetRect(float _x, float _y, float _width, float _height) {
		mClipRange = new Vector4(mClipRange.x, mClipRange.y, Mathf.Max(0f, _width), Mathf.Max(0f, _height));
	}
}

public class UIRoot : MonoBehaviour {
	public int manualHeight = 720;

	/// <summary>
	/// Always manualHeight here; NGUI's UIRoot derives it from its scaling style and the screen
	/// height.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UISpriteData {
	public string name;

	public UISpriteData(string _name) { name = _name; }
}

public class UIAtlas : MonoBehaviour {
	[SerializeField] private List<string> spriteNames = new List<string>();

	public UISpriteData GetSprite(string _name) {
		return !string.IsNullOrEmpty(_name) && spriteNames != null && spriteNames.Contains(_name) ? new UISpriteData(_name) : null;
	}
}
