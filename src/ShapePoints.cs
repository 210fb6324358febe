/*
 * An empty component that also runs in edit mode.
 */
using UnityEngine;
using Vectrosity;

[ExecuteInEditMode]
public class ShapePoints : MonoBehaviour {
}
