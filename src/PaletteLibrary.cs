/*
 * Gives static access to the palette list of the first PaletteLibrary enabled in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaletteLibrary : MonoBehaviour 
{
    private static PaletteLibrary Instance;
	[SerializeField]
    private List<PartyPalette> palettes;

    [ExecuteInEditMode]
    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// With no instance set yet, falls back to a GameObject named "PaletteLibrary"; returns null if
    /// none exists.
    /// </summary>
    public static List<PartyPalette> getPalettes()
    {
        if (Instance == null)
        {
            var foundObject = GameObject.Find("PaletteLibrary");
            if (foundObject == null)
            {
                return null;
            }
            Instance = foundObject.GetComponent<PaletteLibrary>();
        }

        return Instance.palettes;
    }
}
