using UnityEngine;

// One tile of the chaos map, known by its order number.
public class ChaosMapTileHandler : MonoBehaviour
{
	public uint orderNo;

	public uint OrderNo { get { return orderNo; } }
}
