using UnityEngine;
using Client.Structure;

// The equipment screen: the inventory list drawn from UserInfo and the reinforce panel of the item just reinforced.
public class EquipmentHandler : MonoBehaviour
{
	public UITable invenTable;
	public GameObject invenItemPrefab;
	public GameObject reinforcePanel;
	public UILabel reinforceItemName;
	public UILabel reinforceTier;
	public UISprite reinforceExpBar;

	void OnEnable()
	{
		InitInvenItemList();
	}

	public void InitInvenItemList()
	{
		Transform root = invenTable.transform;
		for (int i = root.childCount - 1; i >= 0; i--)
			NGUITools.Destroy(root.GetChild(i).gameObject);
		foreach (EquipItemInfo item in Singleton<UserInfo>.Instance.EquipItemList)
			NGUITools.AddChild(invenTable.gameObject, invenItemPrefab).GetComponent<UILabel>().text = item.ItemName;
		invenTable.Reposition();
	}

	public void OnReinforceFinish(EquipItemInfo item)
	{
		reinforcePanel.SetActive(true);
		reinforceItemName.text = item.ItemName;
		reinforceTier.text = item.TblData.tier.ToString();
		reinforceExpBar.fillAmount = item.TblData.enchant_exp_max == 0 ? 1f : (float)item.Exp / item.TblData.enchant_exp_max;
		InitInvenItemList();
	}

	public void OnClickReinforceExitBtn()
	{
		reinforcePanel.SetActive(false);
		InitInvenItemList();
	}
}
