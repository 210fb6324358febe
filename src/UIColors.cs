using System;
using UnityEngine;

/// <summary>
/// Static colour theme of the menus: a fixed main palette for the party list, or one derived from
/// the selected party's theme colour. Widgets read the fields, or an Element through getColor, and
/// refresh on themeChangedEvent.
/// </summary>
public static class UIColors
{
	/// <summary>
	/// One value per colour field, named after it, so a StyleElement can pick a theme colour in
	/// the inspector.
	/// </summary>
	public enum Element
	{
		surface,
		background,
		onSurface,
		onSurfaceDimmed,
		onSurfaceHighlight,
		edge,
		dialogButtonBackgroundEnabled,
		dialogButtonBackgroundDisabled
	}

	public static event Action themeChangedEvent;

	public static Color surface;
	public static Color background;
	public static Color onSurface;
	public static Color onSurfaceDimmed;
	public static Color onSurfaceHighlight;
	public static Color edge;
	public static Color dialogButtonBackgroundEnabled;
	public static Color dialogButtonBackgroundDisabled;

	// The main palette: dark disco surfaces with the Valvorio blue, yellow and green accents also
	// used by the party and level card colour shuffles.
	private static readonly Color MAIN_SURFACE = ColorExtensions.HexToColor("222222");
	private static readonly Color MAIN_BACKGROUND = ColorExtensions.HexToColor("111111");
	private static readonly Color MAIN_ON_SURFACE = Color.white;
	private static readonly Color MAIN_ON_SURFACE_DIMMED = ColorExtensions.HexToColor("808080");
	private static readonly Color MAIN_ON_SURFACE_HIGHLIGHT = ColorExtensions.HexToColor("FDC700");
	private static readonly Color MAIN_EDGE = ColorExtensions.HexToColor("009CDA");
	private static readonly Color MAIN_BUTTON_ENABLED = ColorExtensions.HexToColor("009999");
	private static readonly Color BUTTON_DISABLED = ColorExtensions.HexToColor("555555");

	public static Color getColor(Element _element)
	{
		switch (_element)
		{
			case Element.surface:
				return surface;
			case Element.background:
				return background;
			case Element.onSurface:
				return onSurface;
			case Element.onSurfaceDimmed:
				return onSurfaceDimmed;
			case Element.onSurfaceHighlight:
				return onSurfaceHighlight;
			case Element.edge:
				return edge;
			case Element.dialogButtonBackgroundEnabled:
				return dialogButtonBackgroundEnabled;
			case Element.dialogButtonBackgroundDisabled:
				return dialogButtonBackgroundDisabled;
		}
		return onSurface;
	}

	public static void setMainTheme()
	{
		surface = MAIN_SURFACE;
		background = MAIN_BACKGROUND;
		onSurface = MAIN_ON_SURFACE;
		onSurfaceDimmed = MAIN_ON_SURFACE_DIMMED;
		onSurfaceHighlight = MAIN_ON_SURFACE_HIGHLIGHT;
		edge = MAIN_EDGE;
		dialogButtonBackgroundEnabled = MAIN_BUTTON_ENABLED;
		dialogButtonBackgroundDisabled = BUTTON_DISABLED;

		dispatchThemeChanged();
	}

	/// <summary>
	/// Surfaces take the party's theme colour, the background a dark shade of it and the edge a
	/// light one; text stays white. A party without a palette gets the main theme.
	/// </summary>
	public static void setPartyTheme(LevelParty _party)
	{
		if (_party == null || _party.palette == null)
		{
			setMainTheme();
			return;
		}

		Color theme = _party.palette.getSafeThemeColor();
		theme.a = 1f;

		surface = theme;
		background = Color.Lerp(theme, Color.black, 0.75f);
		onSurface = Color.white;
		onSurfaceDimmed = Color.Lerp(theme, Color.white, 0.5f);
		onSurfaceHighlight = Color.white;
		edge = Color.Lerp(theme, Color.white, 0.35f);
		dialogButtonBackgroundEnabled = theme;
		dialogButtonBackgroundDisabled = BUTTON_DISABLED;

		dispatchThemeChanged();
	}

	private static void dispatchThemeChanged()
	{
		if (themeChangedEvent != null)
		{
			themeChangedEvent();
		}
	}
}
