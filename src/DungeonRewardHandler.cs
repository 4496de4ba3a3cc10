using UnityEngine;
using Client.Structure;

// Reward of a dungeon fight: gold and the items won; closing the last one returns to town.
public class DungeonRewardHandler : MonoBehaviour
{
	public UILabel goldLabel;
	public UILabel itemLabel;

	bool isLast;

	public void Init(RewardInfo info, bool isLast)
	{
		this.isLast = isLast;
		goldLabel.text = info != null ? info.Gold.ToString() : "0";
		string items = string.Empty;
		if (info != null)
			foreach (RewardItemInfoBase item in info.ItemList)
				items += (items.Length > 0 ? "\n" : "") + item.ItemName + " x" + item.Count;
		itemLabel.text = items;
	}

	public void OnClickOkBtn()
	{
		gameObject.SetActive(false);
		if (isLast)
			Singleton<StateManager>.Instance.GotoState(StateID.LOBBY);
	}
}
