using System.Collections.Generic;
using UnityEngine;
using Client.Data.Chaos;

// Chaos map setting: a card picked in the list and dropped on a tile is placed there once confirmed.
public class ChaosMapSettingHandler : MonoBehaviour
{
	public UITable listTable;
	public List<MonsterCardHandler> cardList = new List<MonsterCardHandler>();
	// Tile order number -> serial of the card placed on it.
	public Dictionary<uint, long> placed = new Dictionary<uint, long>();

	long selectedSerial = -1;

	void OnEnable()
	{
		cardList = MakeCardList(listTable);
		selectedSerial = -1;
		RefreshList();
	}

	// One card per chaos card of the player (ChaosData), made under the table from the ChaosMonsterCard prefab.
	public static List<MonsterCardHandler> MakeCardList(UITable table)
	{
		Transform root = table.transform;
		for (int i = root.childCount - 1; i >= 0; i--)
			NGUITools.Destroy(root.GetChild(i).gameObject);
		List<MonsterCardHandler> list = new List<MonsterCardHandler>();
		foreach (MonsterCardInfo info in Singleton<ChaosData>.Instance.MonsterCardDict.Values)
			list.Add(MakeCard(table.gameObject, info));
		table.Reposition();
		return list;
	}

	public static MonsterCardHandler MakeCard(GameObject parent, MonsterCardInfo info)
	{
		GameObject prefab = Resource.Data.Load("UI/ChaosMonsterCard") as GameObject;
		MonsterCardHandler card = NGUITools.AddChild(parent, prefab).GetComponent<MonsterCardHandler>();
		card.Init(info);
		return card;
	}

	public void SelectCardInList(long serialNo)
	{
		selectedSerial = serialNo;
		RefreshList();
	}

	// Places the card on the tile; a card already there goes back to the list, the card's old tile is freed.
	public void SetOnTileOkBtn(uint tileOrderNo, long serialNo)
	{
		long old;
		if (placed.TryGetValue(tileOrderNo, out old))
			SetEquipped(old, false);
		foreach (KeyValuePair<uint, long> kv in placed)
			if (kv.Value == serialNo)
			{
				placed.Remove(kv.Key);
				break;
			}
		placed[tileOrderNo] = serialNo;
		SetEquipped(serialNo, true);
		selectedSerial = -1;
		RefreshList();
	}

	public void ChangeCardOnTile()
	{
		MonsterCardHandler card = Find(selectedSerial);
		if (card != null && card.tileOrderNo != 0)
			SetOnTileOkBtn(card.tileOrderNo, selectedSerial);
	}

	public void SetOnTileCancelBtn()
	{
		MonsterCardHandler card = Find(selectedSerial);
		if (card != null)
			card.SetTileOrderId(0);
		RefreshList();
	}

	public void UnSetInTile(MonsterCardHandler card)
	{
		placed.Remove(card.tileOrderNo);
		card.SetTileOrderId(0);
		SetEquipped(card.CardInfo.SerialNo, false);
		RefreshList();
	}

	MonsterCardHandler Find(long serialNo)
	{
		return cardList.Find(c => c.CardInfo.SerialNo == serialNo);
	}

	void SetEquipped(long serialNo, bool on)
	{
		byte v = (byte)(on ? 1 : 0);
		MonsterCardHandler card = Find(serialNo);
		if (card != null)
			card.CardInfo.UserData.is_equiped = v;
		MonsterCardInfo info;
		if (Singleton<ChaosData>.Instance.MonsterCardDict.TryGetValue(serialNo, out info))
			info.UserData.is_equiped = v;
	}

	void RefreshList()
	{
		foreach (MonsterCardHandler card in cardList)
		{
			if (card.CardInfo.SerialNo == selectedSerial)
				card.SetStatus(MonsterCardStatus.SeletedInList);
			else
				card.SetStatus(card.CardInfo.UserData.is_equiped == 1 ? MonsterCardStatus.InListEquipped : MonsterCardStatus.InList);
		}
	}
}
