using UnityEngine;

// A card's stand-in object kept on its target tile.
public class ChaosDummyCard
{
	public GameObject DummyObj { get; set; }
	public ChaosMapTileHandler TargetTileHandler { get; set; }
}
