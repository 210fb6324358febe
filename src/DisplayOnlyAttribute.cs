using UnityEngine;

/// <summary>
/// Attribute to assign to a public field in a Unity script to display its value in the inspector, but not be mutable (display only)
/// </summary>
public class DisplayOnlyAttribute : PropertyAttribute
{
}
