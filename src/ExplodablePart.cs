using UnityEngine;

/// <summary>
/// Marks a gear model dressed onto a ball model. It has no behaviour of its own.
/// </summary>
public class ExplodablePart : MonoBehaviour
{
}
