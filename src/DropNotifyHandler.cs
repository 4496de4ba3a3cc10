/*
 * Drop notice. Init picks the first item reward with order_no 0 from the live dungeon's box reward
 * packs and shows its name and icon. FinishTweenScale destroys the whole object.
 */
using UnityEngine;

public class DropNotifyHandler : MonoBehaviour {

	public UILabel itemName;
	public UILabel dropRate;
	public UITexture icon;

	public void Init(int monIndex)
	{
		design.tbl_item itemData = null;

		for(int i=0; i<Singleton<UserInfo>.Instance.LiveDungeon.BoxInfo.design_reward_pack.Count; ++i)
		{
			Common.DesignRewardPack bossReward = Singleton<UserInfo>.Instance.LiveDungeon.BoxInfo.design_reward_pack[i];
			// Only the first match counts; later matching rewards are ignored because of the
			// break.
			if(bossReward.order_no == 0 && bossReward.object_type == (int)Common.EObjectType.ITEM)
			{
				itemData = Singleton<DesignData>.Instance.FindItem(bossReward.value_id);
				break;
			}
		}

		// With no matching reward, the name and icon keep whatever they showed before.
		if(Util.AssertIf(itemData != null, string.Empty))
		{
			itemName.text = Util.GetString(itemData.name);
			Util.SetUITexture(icon, (Common.EItemType)(int)itemData.item_type, itemData.icon);
			icon.MakePixelPerfect();
		}
	}

	public void FinishTweenScale()
	{
		Object.Destroy(gameObject);
	}
}
