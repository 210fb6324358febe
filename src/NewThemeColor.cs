using UnityEngine;

/// <summary>
/// Tweens a group of sprites to this sprite's colour, captured once at Start.
/// </summary>
public class NewThemeColor : MonoBehaviour {

	[SerializeField] UISprite[] ColorizeUsSprites;
	[SerializeField] UISprite MyColorSprite;
	
	private Color MyColor;
	
	// Use this for initialization
	void Start () {
		MyColor = MyColorSprite.color;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ColorizeOther()
	{
		for(int t = 0; t < ColorizeUsSprites.Length; t++	)
		{
			TweenColor.Begin(ColorizeUsSprites[t].gameObject, .1f, MyColor);	
		}
	}
}
