using System;
using UnityEngine;

public class LevelPiece : MonoBehaviour
{
    // Length in Z units of the level. Set for each level piece in editor.
    [SerializeField]
    private float length;
    public int index;

    public static event Action<LevelPiece> pieceDestroyed;

    public virtual float loadAndGetLength()
    {
        return length;
    }

    public virtual float getLength()
    {
        return length;
    }

    /// <summary>
    /// Length is taken from the floor's row count, one Z unit per row.
    /// </summary>
    public void setFloor(Floor _floor)
    {
        length = _floor.rows;
    }

    public static void EditorPieceDeleted(LevelPiece _piece)
    {
        if (pieceDestroyed != null)
        {
            pieceDestroyed(_piece);
        }
    }
}
