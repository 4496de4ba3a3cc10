/*
 * Shows one offering slot as either a blank frame or an item icon whose background sprite follows
 * the item's grade. Init is the only entry point, and the ItemInfo it stores stays readable
 * through itemInfo.
 */
using UnityEngine;
using Client.Structure;
using Client.Enum;

public class OfferingBtn : MonoBehaviour
{
	public UILabel	levelLabel;
	public UISprite	backGround;
	public UISprite	itemIcon;

	public ItemInfo	itemInfo;



	public void	Init(ItemInfo info)
	{
		itemInfo = info;

		// A null item hides the level and icon and shows the blank frame. It returns before the
		// collider is touched.
		if (info == null)
		{
			levelLabel.gameObject.SetActive(false);
			itemIcon.gameObject.SetActive(false);

			backGround.spriteName	= "enchant_icon_blank";

			return;
		}

		collider.enabled = true;

		string	spriteName	= string.Empty;

		itemIcon.gameObject.SetActive(true);

		Util.ChangeItemTypeIcon(itemInfo.TblData, itemIcon);

		// Grades D through S each map to their own frame. Any other grade value falls back to the
		// same frame as D.
		switch ((Common.EGradeType)itemInfo.TblData.grade)
		{
		case Common.EGradeType.D:
				spriteName	= "enchant_icon_normal";
				break;

		case Common.EGradeType.C:
				spriteName	= "enchant_icon_good";
				break;

		case Common.EGradeType.B:
				spriteName	= "enchant_icon_verygood";
				break;
				
		case Common.EGradeType.A:
				spriteName	= "enchant_icon_rare";
				break;

		case Common.EGradeType.S:
				spriteName	= "enchant_icon_rare-copy";
				break;

		default:
				spriteName	= "enchant_icon_normal";
				break;
		}

		backGround.spriteName	= spriteName;
	}
}
