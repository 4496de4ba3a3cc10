// Stand-in for NGUI (Tasharen's UI library): UITable, laying out its active children in rows and columns.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;

	static Vector2 SizeOf(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if (w == null) w = t.GetComponentInChildren<UIWidget>();
		if (w == null) return Vector2.zero;
		return new Vector2(w.width * t.localScale.x, w.height * t.localScale.y);
	}

	// The active children, top down: each cell is as wide as its column's widest child and as tall as
	// its row's tallest one; columns == 0 puts every child in one row.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) children.Add(t);
		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + cols - 1) / cols;
		float[] colW = new float[cols];
		float[] rowH = new float[Mathf.Max(1, rows)];
		for (int i = 0; i < children.Count; ++i)
		{
			Vector2 s = SizeOf(children[i]);
			colW[i % cols] = Mathf.Max(colW[i % cols], s.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], s.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
			{
				Transform t = children[r * cols + c];
				Vector3 pos = t.localPosition;
				pos.x = x + colW[c] * 0.5f;
				pos.y = -(y + rowH[r] * 0.5f);
				t.localPosition = pos;
				x += colW[c];
			}
			y += rowH[r];
		}
	}
}
