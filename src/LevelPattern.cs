/*
 * A level piece made of sub-pieces, whose length is the sum of theirs. loadAndGetLength
 * instantiates each named resource and adds that instance's own loadAndGetLength, recursing into
 * nested patterns. getLength instead sums the pieces already assigned.
 */
using UnityEngine;

public class LevelPattern : LevelPiece
{
    [SerializeField]
    private LevelPiece[] pieces;
    [SerializeField]
    private string[] loadableNames;

    public void setPieces(LevelPiece[] _pieces)
    {
        pieces = _pieces;
    }

    public override float loadAndGetLength()
    {
        float length = 0f;
        string subPiece;
        for (int i = loadableNames.Length - 1; i > -1; i--)
        {
            subPiece = loadableNames[i];
            GameObject go = ResourcesHelper.LoadAndInstantiate(subPiece, Vector3.zero, Quaternion.identity);
            LevelPiece levelpiece = go.GetComponent<LevelPiece>();
            length += levelpiece.loadAndGetLength();
        }
        return length;
    }

    public override float getLength()
    {
        float length = 0;
        for (int i = pieces.Length - 1; i > -1; i--)
        {
            // Requires pieces to be set, either through serialization or setPieces.
            length += pieces[i].getLength();
        }
        return length;
    }
}
