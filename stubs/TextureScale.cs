// Stand-in for the TextureScale helper script (not its source): rescales a Texture2D's pixels in place with bilinear filtering.
using UnityEngine;

/// <summary>
/// Resamples the pixels bilinearly at pixel centres into the new size, then resizes the texture and
/// writes them back.
/// </summary>
public static class TextureScale {
	public static void Bilinear(Texture2D _tex, int _newWidth, int _newHeight) {
		int width = _tex.width;
		int height = _tex.height;
		Color[] source = _tex.GetPixels();
		Color[] result = new Color[_newWidth * _newHeight];
		float ratioX = (float)width / _newWidth;
		float ratioY = (float)height / _newHeight;
		for (int y = 0; y < _newHeight; y++) {
			float sy = Mathf.Clamp((y + 0.5f) * ratioY - 0.5f, 0f, height - 1);
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, height - 1);
			float fy = sy - y0;
			for (int x = 0; x < _newWidth; x++) {
				float sx = Mathf.Clamp((x + 0.5f) * ratioX - 0.5f, 0f, width - 1);
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				float fx = sx - x0;
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx);
				result[y * _newWidth + x] = Color.Lerp(bottom, top, fy);
			}
		}
		_tex.Resize(_newWidth, _newHeight);
		_tex.SetPixels(result);
		_tex.Apply();
	}
}
