/*
 * Fills the chaos kill reward panel with gold and the first reward item, then places their anchors
 * side by side or centred depending on which are present, and arms the base auto-close timer.
 * Returning hides the panel and, when the chaos UI exists, tells its battle manager to go on after
 * the win.
 */
using UnityEngine;

using Client;
using Client.Enum;
using Client.Structure;

public class ChaosRewardKillHandler : ChaosRewardHandler
{
    public UILabel gold;
    public UITexture goldIcon;

    public UILabel itemName;
    public UILabel itemValue;
    public UITexture itemIcon;

    public GameObject goldAnchor;
    public GameObject itemAnchor;

    /// <summary>
    /// Half the horizontal gap used when gold and item are both shown: gold sits at -150 and the
    /// item at +150.
    /// </summary>
    public const int ITEM_X_POS = 150;

    public void Init(RewardInfo info)
    {
        if (info != null)
        {
            uint goldValue = info.Gold;
            SetGold(goldValue);
            SetItem(info);

            // With both shown the anchors are placed symmetrically; with only one, that one is
            // moved to the centre. SetGold and SetItem have already set each anchor's visibility.
            if (goldValue > 0 && info.ItemList.Count > 0)
            {
                goldAnchor.transform.localPosition = new Vector3(-ITEM_X_POS, 0, 0);
                itemAnchor.transform.localPosition = new Vector3(ITEM_X_POS, 0, 0);
            }
            else
            {
                if (goldValue > 0)
                {
                    goldAnchor.transform.localPosition = Vector3.zero;
                }
                else if (info.ItemList.Count > 0)
                {
                    itemAnchor.transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
            // A null reward hides both anchors but still starts the auto-close timer below.
            goldAnchor.SetActive(false);
            itemAnchor.SetActive(false);
        }
        Init();
    }

    public override void OnReturn()
    {
        base.OnReturn();

        if (Singleton<UIManager>.Instance.ExistUI(UIType.Chaos))
        {
            ChaosBattleManager uiRoot = Singleton<UIManager>.Instance.GetUIRoot<ChaosBattleManager>(UIType.Chaos);
            uiRoot.BattleWinReturn();
        }
    }

    public void SetGold(uint val)
    {
        if (val > 0)
        {
            goldAnchor.SetActive(true);
            gold.text = val.ToString();
            Util.SetUITexture(goldIcon, TextureType.Material, "Icon_GoldCoin");
        }
        else
        {
            goldAnchor.SetActive(false);
        }
    }

    public void SetItem(RewardInfo rewardInfo)
    {
        if (rewardInfo.ItemList.Count > 0)
        {
            itemAnchor.SetActive(true);
            // Only the first entry of ItemList is displayed; any further items are not shown by
            // this panel.
            if (rewardInfo.ItemList[0].ObjectType == Common.EObjectType.Forge)
            {
                this.itemName.text = Util.GetString("2092");
                Util.SetUITexture(itemIcon, TextureType.Material, "Icon_blueprint");
                this.itemName.text = rewardInfo.ItemList[0].ItemName;
            }
            else
            {
                this.itemName.text = rewardInfo.ItemList[0].ItemName;
                this.itemValue.text = string.Empty;
                Util.SetUITexture(itemIcon, rewardInfo.ItemList[0].ID);
            }
            Util.SetIconSize(itemIcon, 100);
            // A count above one shows a multiplier formatted with the count, so a count of 3 shows
            // 3; a single item leaves the value label blank.
            if (rewardInfo.ItemList.Count > 0 && rewardInfo.ItemList[0].Count > 1)
            {
                this.itemValue.text = string.Format(Util.GetString("X {0}"), rewardInfo.ItemList[0].Count);
            }
            else
            {
                this.itemValue.text = string.Empty;
            }
        }
        else
        {
            itemAnchor.SetActive(false);
        }
    }
}
