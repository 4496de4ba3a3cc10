using System.Collections.Generic;
using UnityEngine;
using Client.Data.Chaos;

// Chaos card enchant: the target comes from ChaosData; cards picked in the list are its materials, their exp previewed on the target.
public class ChaosEnchantHandler : MonoBehaviour
{
	public GameObject targetRoot;
	public MonsterCardHandler targetCard;
	public UITable listTable;
	public List<MonsterCardHandler> cardList = new List<MonsterCardHandler>();
	public UILabel materialCountLabel;

	List<MonsterCardHandler> materials = new List<MonsterCardHandler>();

	public void Init()
	{
		materials.Clear();
		cardList = ChaosMapSettingHandler.MakeCardList(listTable);
		MonsterCardInfo target = Singleton<ChaosData>.Instance.EnchantTargetInfo;
		if (targetCard != null)
			NGUITools.Destroy(targetCard.gameObject);
		targetCard = null;
		if (target != null)
		{
			targetCard = ChaosMapSettingHandler.MakeCard(targetRoot, target);
			targetCard.SetStatus(MonsterCardStatus.Normal);
		}
		foreach (MonsterCardHandler card in cardList)
			card.SetStatus(target == null ? MonsterCardStatus.EnchantReady
				: card.CardInfo.SerialNo == target.SerialNo ? MonsterCardStatus.EnchantTarget : MonsterCardStatus.Enchant);
		Redraw();
	}

	// Without a target the card becomes the target; else an unplaced card is picked as material or dropped again.
	public void OnClickCardInList(MonsterCardHandler card)
	{
		ChaosData data = Singleton<ChaosData>.Instance;
		if (data.EnchantTargetInfo == null)
		{
			data.EnchantTargetInfo = card.CardInfo;
			Init();
			return;
		}
		if (card.CardInfo.SerialNo == data.EnchantTargetInfo.SerialNo || card.CardInfo.UserData.is_equiped == 1)
			return;
		bool pick = !materials.Contains(card);
		if (pick)
			materials.Add(card);
		else
			materials.Remove(card);
		card.SetStatus(pick ? MonsterCardStatus.EnchantSeleted : MonsterCardStatus.Enchant);
		Redraw();
	}

	void Redraw()
	{
		uint exp = 0;
		foreach (MonsterCardHandler m in materials)
			exp += m.CardInfo.UserData.exp;
		if (targetCard != null)
			targetCard.SetChargeExp(exp);
		materialCountLabel.text = materials.Count.ToString();
	}
}
