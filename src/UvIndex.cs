/*
 * Picks a cell of a texture split into thirds by shifting the mesh UVs.
 */
using UnityEngine;

public class UvIndex : MonoBehaviour {
	
	float uvMultiplier = 1f/3f;
	
	Mesh m_mesh;
	
	private int internalRow;
	private int internalColumn;

	public int row;
	public int column;

	void Awake()
	{
		// MeshFilter.mesh gives this object its own mesh copy, so the shift touches no other
		// object.
		m_mesh = gameObject.GetComponent<MeshFilter>().mesh;
		setUvIndex(row,column);
	}
	
	void setUvIndex(int _row,int _col)
	{
		
		int dRow = internalRow - _row;
		int dCol = internalColumn - _col;
		
		internalColumn = _col;
		internalRow = _row;
		
		// Shifts are relative to the last applied cell, starting from 0,0. Row 1, column 2 moves
		// the UVs down a third and right two thirds.
		if(dRow == 0 && dCol == 0)
		{
			return;
		}
		
		Vector2[] uvs  = m_mesh.uv;
		
		for(int i = 0;i<uvs.Length;i++)
		{
			Vector2 uv = uvs[i];
			uv.y += dRow * uvMultiplier;
			uv.x -= dCol * uvMultiplier;
			uvs[i] = uv;
		}
		
		m_mesh.uv = uvs;
	}
}
