/*
 * Defeat guide panel. Init shows an NPC face texture, and each button routes to town, the
 * equipment shop or the equipment inventory, then hides the panel.
 */
using UnityEngine;

public class DefeatGuideHandler : MonoBehaviour {

	public UITexture npcTexture;

	public void Init()
	{
		Util.SetUITexture(npcTexture, Client.Enum.TextureType.NpcFace, "J");
	}

	public void OnClickTown()
	{
		Singleton<StateManager>.Instance.BackState();
		gameObject.SetActive(false);
	}
	public void OnClickShop()
	{
		Util.ShowShop(Common.EShopType.Equip);
		gameObject.SetActive(false);
	}
	public void OnClickItem()
	{
		Util.ShopEquipment(Client.Enum.INVEN_TAP_TYPE.EQUIPMENT);
		gameObject.SetActive(false);
	}
}
