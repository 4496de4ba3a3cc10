/*
 * On start, reads the selected dungeon's buff slots, shows an icon for each nonzero buff id and
 * hides empty slots. It then sets the row's x position to 32.5 per hidden slot. SetBuffIcon builds
 * each sprite name from a per-buff prefix plus "sel" or "dis", taken from the character's BuffList
 * flag at that slot.
 */
using UnityEngine;

public class DungeonBuffIconHandler : MonoBehaviour {

	public UISprite[] buffIcons;

	void Start () {
		design.tbl_dungeon dungeonData = Singleton<DesignData>.Instance.FindDungeon(Singleton<UserInfo>.Instance.LiveChar.SelectDungeonIndex);

		if (dungeonData != null)
		{
			float posX = 0f;
			// buffIcons and BuffList are indexed by slot, so both need at least as many entries as
			// dungeon_buff.
			for(int i=0; i<dungeonData.dungeon_buff.Count; ++i)
			{
				if (dungeonData.dungeon_buff[i] != 0)
				{
					buffIcons[i].gameObject.SetActive(true);

					design.tbl_dungeon_buff buffData = Singleton<DesignData>.Instance.FindDungeonBuff(dungeonData.dungeon_buff[i]);
					if (buffData != null)
					{
						SetBuffIcon(i, buffData);
					}
				}
				else
				{
					buffIcons[i].gameObject.SetActive(false);

					// Two hidden slots give x = 65, replacing the row's previous x.
					posX += 32.5f;
				}
			}

			this.transform.localPosition = new Vector3(posX, this.transform.localPosition.y, this.transform.localPosition.z);
		}
	}

	void SetBuffIcon(int index, design.tbl_dungeon_buff buffData)
	{
		string spriteName = string.Empty;
		// An id matching no case leaves just "sel" or "dis" as the sprite name.
		switch((int)buffData.id)
		{
		case (int)Client.Enum.BuffGroup.Attack_30:
			spriteName = "buf_atk30_icon_";
			break;
		case (int)Client.Enum.BuffGroup.Attack_40:
			spriteName = "buf_atk40_icon_";
			break;
		case (int)Client.Enum.BuffGroup.Attack_50:
			spriteName = "buf_atk50_icon_";
			break;
		case (int)Client.Enum.BuffGroup.HP_20:
			spriteName = "buf_hp30_icon_";
			break;
		case (int)Client.Enum.BuffGroup.HP_30:
			spriteName = "buf_hp40_icon_";
			break;
		case (int)Client.Enum.BuffGroup.Combo:
			spriteName = "buf_combo_icon_";
			break;
		case (int)Client.Enum.BuffGroup.Recovery:
			spriteName = "buf_nobattle_icon_";
			break;
		case (int)Client.Enum.BuffGroup.Elite:
			spriteName = "buf_exp_icon_";
			break;
		}

		if (Singleton<UserInfo>.Instance.LiveChar.BuffList[index])
		{
			spriteName += "sel";
		}
		else
		{
			spriteName += "dis";
		}

		buffIcons[index].spriteName = spriteName;
	}
}
