using System.Collections.Generic;
using UnityEngine;

// The tiles of the chaos map.
public class ChaosMapHandler : MonoBehaviour
{
	public List<ChaosMapTileHandler> tileList = new List<ChaosMapTileHandler>();

	// World position of the tile with that order number; the map's own position when there is none.
	public Vector3 GetTilePos(uint orderNo)
	{
		ChaosMapTileHandler tile = tileList.Find(t => t != null && t.OrderNo == orderNo);
		return tile != null ? tile.transform.position : transform.position;
	}
}
