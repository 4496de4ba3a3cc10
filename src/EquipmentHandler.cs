using UnityEngine;
using System.Collections.Generic;
using Client.Structure;

// The equipment screen: the inventory list, filled a page of UserInfo's items at a time, and the reinforce panel of the item just reinforced.
public class EquipmentHandler : ScrollViewBase
{
	const int PageSize = 5;
	public GameObject reinforcePanel;
	public UILabel reinforceItemName;
	public UILabel reinforceTier;
	public UISprite reinforceExpBar;

	List<object> items;

	void OnEnable()
	{
		InitInvenItemList();
	}

	public void InitInvenItemList()
	{
		items = Page(0);
		InitScroll(items, listItemScr);
	}

	public override void OnItemChange(UIListItem item, object index)
	{
		item.target.GetComponent<UILabel>().text = ((EquipItemInfo)index).ItemName;
	}

	// An empty page is taken back, so that end asks for it again later.
	public override void OnHeadEnd(int prevPage)
	{
		List<object> page = Page(prevPage);
		if (page.Count == 0)
			++pageInfo.LastHeadPage;
		else
			pageInfo.ReceivePage = prevPage;
		items.InsertRange(0, page);
		RefreshCurrentList();
	}

	public override void OnTailEnd(int nextPage)
	{
		List<object> page = Page(nextPage);
		if (page.Count == 0)
			--pageInfo.LastTailPage;
		else
			pageInfo.ReceivePage = nextPage;
		items.AddRange(page);
		RefreshCurrentList();
	}

	List<object> Page(int page)
	{
		List<EquipItemInfo> all = Singleton<UserInfo>.Instance.EquipItemList;
		List<object> list = new List<object>();
		for (int i = page * PageSize; page >= 0 && i < all.Count && i < (page + 1) * PageSize; i++)
			list.Add(all[i]);
		return list;
	}

	public void OnReinforceFinish(EquipItemInfo item)
	{
		reinforcePanel.SetActive(true);
		reinforceItemName.text = item.ItemName;
		reinforceTier.text = item.TblData.tier.ToString();
		reinforceExpBar.fillAmount = item.ExpRate;
		InitInvenItemList();
	}

	public void OnClickReinforceExitBtn()
	{
		reinforcePanel.SetActive(false);
		InitInvenItemList();
	}
}
