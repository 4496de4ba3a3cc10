using UnityEngine;

// Drag-and-drop of a monster card; dropped on a map tile, the card waits there for the placement confirm.
public class UIDragDropItemCustom : MonoBehaviour
{
	public MonsterCardHandler card;

	void OnDragDropRelease(GameObject surface)
	{
		ChaosMapTileHandler tile = surface != null ? surface.GetComponent<ChaosMapTileHandler>() : null;
		if (!enabled || tile == null)
			return;
		card.SetTileOrderId(tile.OrderNo);
		card.SetStatus(MonsterCardStatus.ReleaseInTile);
	}
}
