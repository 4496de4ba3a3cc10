/*
 * Shows the result of landing on a chaos map tile. ShowTileEffect picks the presentation from the
 * box type: a text message floated at the tile's map position, the shared box-result popup for an
 * item, or a monster card instance parented under monsterCardObjRoot. Floating messages and card
 * instances are collected in objList, and Clear destroys and forgets them all; the popup is not
 * tracked. The texts are formatted from the live chaos battle and tile-effect state on UserInfo,
 * which must already hold the values for this tile.
 */
using UnityEngine;
using System.Collections.Generic;

using Common;
using Client.Enum;

public class ChaosBoxOpenEffectHandler : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Member
    //////////////////////////////////////////////////////////////////////////////////////////////////

    public Transform monsterCardObjRoot;
    public BoxOpenResultHandler resultHandler;

    public GameObject messageRoot;
    public UILabel messageLabel;
    public UITexture messageTexture;

    /// <summary>
    /// Holds every spawned message and monster card until Clear; nothing else removes entries.
    /// </summary>
    public List<GameObject> objList = new List<GameObject>();


    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructor & Destructor & InitializeObserver
    //////////////////////////////////////////////////////////////////////////////////////////////////



    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Operation Function
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void ShowTileEffect(ChoasBoxType type, uint orderNo)
    {
        switch (type)
        {
            case ChoasBoxType.None:
                {
                    string recoverHpMsg = Util.GetString("6031");
                    recoverHpMsg = string.Format(recoverHpMsg, Singleton<UserInfo>.Instance.LiveChaosTileEffect.RecoverHpPercent);

                    ShowTileMsg(recoverHpMsg, orderNo);

                    break;
                }
            case ChoasBoxType.Item:
                {
                    string itemBoxStr = Singleton<UserInfo>.Instance.LiveChaosBattle.TileItemInfo.ItemName;

                    // The item result goes to the popup found through UIManager under
                    // UIType.BoxOpenResult, not to the resultHandler field.
                    ShowBottomEffect(itemBoxStr, Singleton<UserInfo>.Instance.LiveChaosBattle.TileItemInfo.TblData);

                    break;
                }
            case ChoasBoxType.TileEffect:
                {
                    design.tbl_chaos_map_tile_random tileRandom = Singleton<DesignData>.Instance.FindChaosMapTileRandom(Singleton<UserInfo>.Instance.LiveChaosBattle.TileTypeID);
                    if (Util.AssertIf(tileRandom != null, string.Empty))
                    {
                       // Only the four listed effect types produce a message; any other type shows
                       // nothing for this tile.
                       ETileEffectType effectType = (ETileEffectType)tileRandom.tile_effect_type;
                       switch (effectType)
                       {
                           case ETileEffectType.Cool_Time:
                               {
                                   string msg = Util.GetString("6029");                                   
                                   ShowTileMsg(msg, orderNo);
                                   
                               }
                               break;

                           case ETileEffectType.Inc_Time_Count:
                               {
                                   string msg = Util.GetString("6027");                                   
                                   msg = string.Format(msg, Singleton<UserInfo>.Instance.LiveChaosTileEffect.ClearTime);

                                   ShowTileMsg(msg, orderNo);
                               }
                               break;

                           case ETileEffectType.Dec_Time_Count:
                               {
                                   string msg = Util.GetString("6028");
                                   // Decrease messages show the magnitude, so a ClearTime of -10
                                   // is displayed as 10.
                                   msg = string.Format(msg, Mathf.Abs(Singleton<UserInfo>.Instance.LiveChaosTileEffect.ClearTime));

                                   ShowTileMsg(msg, orderNo);

                               }
                               break;
                           case ETileEffectType.Inc_Attack:
                               {
                                   string msg = Util.GetString("6032");

                                   // The percent shown comes from the tile table's own value
                                   // rather than from the live tile-effect state.
                                   uint percent = Util.GetPercent(tileRandom.value);
                                   msg = string.Format(msg, percent);
                                   ShowTileMsg(msg, orderNo);

                                   break;
                               }
                       }
                    }


                    break;
                }
            case ChoasBoxType.Player:
            case ChoasBoxType.Monster:
                {
                    // Player and Monster both show a card built from TargetCardInfo and set to the
                    // Reward status.
                    GameObject monsterCardObj = GameObject.Instantiate(Singleton<UIManager>.Instance.GetUIRoot(UIType.ChaosMonsterCard)) as GameObject;
                    monsterCardObj.SetActive(true);

                    monsterCardObjRoot.gameObject.SetActive(false);

                    Util.ChangeParent(monsterCardObjRoot.gameObject, monsterCardObj);
                    monsterCardObjRoot.gameObject.SetActive(true);

                    MonsterCardHandler cardHandler = monsterCardObj.GetComponent<MonsterCardHandler>();
                    cardHandler.Init(Singleton<UserInfo>.Instance.LiveChaosBattle.TargetCardInfo);
                    cardHandler.SetStatus(MonsterCardStatus.Reward);
                    // Tracked so that Clear destroys the card along with the messages.
                    objList.Add(monsterCardObj);

                    break;
                }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            NGUITools.Destroy(objList[i]);
        }

        objList.Clear();
    }

    private void ShowBottomEffect(string msg, design.tbl_item item = null)
    {
        BoxOpenResultHandler resultHandler = Singleton<UIManager>.Instance.GetUIRoot<BoxOpenResultHandler>(UIType.BoxOpenResult);
        resultHandler.Show(msg, item);
    }

    private void ShowTileMsg(string str, uint orderNo, design.tbl_item item = null)
    {
        // The text is written onto the messageRoot template before it is cloned, so the clone
        // carries it and the template keeps the last text.
        this.messageLabel.text = str;
        this.messageTexture.gameObject.SetActive(false);

        // Every caller here passes no item, so the texture stays hidden.
        if (item != null)
        {
            this.messageTexture.gameObject.SetActive(true);
            Util.SetUITexture(this.messageTexture, item.id);
        }

        Transform mapRootTrasform = Singleton<UIManager>.Instance.GetUIRoot<ChaosMapRootHandler>(UIType.ChaosMapRoot).scrollView.transform;

        GameObject msgRoot = GameObject.Instantiate(this.messageRoot) as GameObject;
        // Parented under the map's scroll view, so the message moves with the map when it scrolls.
        Util.ChangeParent(mapRootTrasform.gameObject, msgRoot);

        msgRoot.SetActive(true);

        Vector3 effectPos = Singleton<UIManager>.Instance.GetUIRoot<ChaosMapRootHandler>(UIType.ChaosMapRoot).mapHandler.GetTilePos(orderNo);
        // Set as a world position, so the message lines up with the tile whatever the scroll
        // view's offset.
        msgRoot.transform.position = effectPos;
        this.objList.Add(msgRoot);
    }
}
