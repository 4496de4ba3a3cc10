/*
 * Fills the reinforce result widgets from an EquipItemInfo, overwriting every label, so Init may
 * run again on the same handler.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Enum;
using Client.Structure;

// Result of an item reinforce: the item's name, tier, exp and main options.
public class ReinforceResultHandler : MonoBehaviour
{
	public UILabel itemName;
	public UILabel tierLabel;
	public UISprite expBar;
	public List<UILabel> mainOptList = new List<UILabel>();

	public void Init(EquipItemInfo item)
	{
		itemName.text = item.ItemName;
		tierLabel.text = item.TblData.tier.ToString();
		expBar.fillAmount = item.ExpRate;
		for (int i = 0; i < mainOptList.Count; i++)
		{
			// Labels past the item's options go blank: 3 labels and 2 options leave the third
			// empty.
			if (i >= item.MainOptList.Count)
			{
				mainOptList[i].text = string.Empty;
				continue;
			}
			MainOpt opt = item.MainOptList[i];
			// value_max is indexed by option slot, so it needs an entry for each option the item
			// has.
			mainOptList[i].text = Util.GetTextTypeString(TextType.ModuleType, (sbyte)opt.Type) + " "
				+ Util.GetMainOptintValueString(opt.Type, opt.Value, item.TblData.value_max[i]);
		}
	}
}
