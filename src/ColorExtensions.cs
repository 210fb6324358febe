using UnityEngine;

/// <summary>
/// Conversions between colours and "RRGGBB" hex strings.
/// </summary>
public static class ColorExtensions {

	/// <summary>
	/// Reads the first six hex digits as red, green and blue; alpha is always 1.
	/// </summary>
	public static Color HexToColor(string _hex) {
		byte r = byte.Parse(_hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(_hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(_hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r, g, b, 255);
	}

	/// <summary>
	/// Red, green and blue as six upper-case hex digits; alpha is left out.
	/// </summary>
	public static string ToHex(this Color _color) {
		Color32 c = _color;
		return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
	}
}
