/*
 * Fills two label columns with an item's sub options before and after a change, one label per
 * option in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Enum;
using Client.Structure;

// Result of an item option change: the item's sub options before and after.
public class ItemOptionChangeResultHandler : MonoBehaviour
{
	public UILabel itemName;
	public List<UILabel> prevOptList = new List<UILabel>();
	public List<UILabel> curOptList = new List<UILabel>();

	public void Init(EquipItemInfo prev, EquipItemInfo cur)
	{
		itemName.text = cur.ItemName;
		Show(prevOptList, prev);
		Show(curOptList, cur);
	}

	static void Show(List<UILabel> labels, EquipItemInfo item)
	{
		for (int i = 0; i < labels.Count; i++)
		{
			// Labels past the item's options, or all of them for a null item, are cleared; options
			// past the last label are not shown.
			if (item == null || i >= item.SubOptList.Count)
			{
				labels[i].text = string.Empty;
				continue;
			}
			SubOpt opt = item.SubOptList[i];
			labels[i].text = Util.GetTextTypeString(TextType.OptionType, (sbyte)opt.Type) + " "
				+ Util.GetSubOptintValueString(item.TblData, opt.Type, opt.Value);
		}
	}
}
