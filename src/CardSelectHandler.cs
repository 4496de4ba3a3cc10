/*
 * Runs the reward card pick after a dungeon. Init hides the card UI and starts the card preview,
 * whose finish callback reveals the cards with colliders off and turns them on half a second
 * later. Each pick passes through the card callbacks: OnCardOpenStart locks all cards,
 * OnCardRotationFinish marks the card opened and shows the blink background, and OnBlinkFinish
 * either closes after three opened cards or offers the paid extra pick. An extra pick is checked
 * against runes locally and confirmed by a server request whose response reopens the remaining
 * cards. Closing hands over to the dungeon's kill-reward display.
 */
using UnityEngine;
using System.Collections.Generic;

using Common;
using design;
using Client.Enum;

public class CardSelectHandler : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Member
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public GameObject uiGroup;
    public GameObject titleObj;
    public UILabel titleLabel;
    public GameObject btnsObj;
    public UILabel dicLabel;
    public GameObject tutorialArrow;

    public BoxCollider closeBtnCollider;

    /// <summary>
    /// Each card's isOpened flag is the only record of which cards were picked; OnBlinkFinish and
    /// the server response both count it.
    /// </summary>
    public List<Card> cardList = new List<Card>();

    public GameObject backGround;

    public CardPreviewUI cardPreviewUI;
    public UILabel runeCountLabel;
    private int needRune;

    public GameObject cardsRootObj;
    public UISprite blinkBackground;

    private int cardnum;
    private Card curRotCard;

    private bool isSelectLock;
    public bool IsSelectLock { get { return this.isSelectLock; } set { isSelectLock = value; } }

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructor & Destructor & InitializeObserver
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void Init()
    {
        this.dicLabel.text = Util.GetString("2097");
        this.titleLabel.text = Util.GetString("2098");
        this.uiGroup.SetActive(false);
        this.titleObj.SetActive(false);

        this.blinkBackground.gameObject.SetActive(false);

        this.cardsRootObj.SetActive(false);



        this.cardPreviewUI.gameObject.SetActive(true);
        this.cardPreviewUI.Init();
        // OnPreviewFinish is reached only through this callback, so the cards appear only after
        // the preview ends.
        this.cardPreviewUI.OnFinishCallBack = OnPreviewFinish;

        this.IsSelectLock = true;

        this.curRotCard = null;

        // The rune price is read once here and reused by the extra-pick button check.
        this.needRune = Util.GetCommonValue(ECommonValue.Dungeon_More_Reward_Rune_Count);
        this.runeCountLabel.text = this.needRune.ToString();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Operation Function
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void OnPreviewFinish()
    {
        // Colliders stay off for 0.5 seconds, until OnCardPreviewFinishDelay enables them and
        // refreshes input.
        Invoke("OnCardPreviewFinishDelay", 0.5f);

        this.cardPreviewUI.gameObject.SetActive(false);

        this.uiGroup.SetActive(true);

        this.btnsObj.SetActive(false);
        this.titleObj.SetActive(true);
        this.cardsRootObj.SetActive(true);

        for (int i = 0; i < this.cardList.Count; i++)
        {
            // Every card is given the first reward item, so a card shows the same item whichever
            // one is picked.
            cardList[i].Init(Singleton<UserInfo>.Instance.LiveDungeon.DungeonClearReward.ItemList[0]);
            this.cardList[i].boxCol.enabled = false;
        }
    }

    private void OnCardPreviewFinishDelay()
    {
        for (int i = 0; i < this.cardList.Count; i++)
        {
            this.cardList[i].boxCol.enabled = true;
        }

        cardnum = cardList.Count;
        Singleton<InputManager>.Instance.Refresh();
    }


    public void OnCardOpenStart()
    {
        for (int i = 0; i < this.cardList.Count; i++)
        {
            this.cardList[i].boxCol.enabled = false;
        }

        Singleton<InputManager>.Instance.Refresh();
    }

    public void OnCardRotationFinish(Card card)
    {
        this.curRotCard = card;
        this.curRotCard.isOpened = true;

        this.blinkBackground.gameObject.SetActive(true);

        for (int i = 0; i < this.cardList.Count; i++)
        {
            this.cardList[i].boxCol.enabled = false;
        }
    }

    public void OnBlinkFinish()
    {
        // curRotCard is set by OnCardRotationFinish, so this callback must follow it.
        this.curRotCard.DiableHilight();

        int rotFinish = 0;
        for (int i = 0; i < this.cardList.Count; i++)
        {
            if (this.cardList[i].isOpened == true)
            {
                rotFinish++;
            }
        }


        // Closing depends on exactly three opened cards, not on the list size. With three opened,
        // the blink is hidden and CloseCardManager runs after 2 seconds.
        if (rotFinish == 3)
        {
            this.blinkBackground.gameObject.SetActive(false);
            Invoke("CloseCardManager", 2);
            return;
        }


        // With fewer than three opened, the extra-pick buttons return and the title hides.
        // Colliders are still off from OnCardRotationFinish, so no card can be picked without
        // going through the extra-pick request.
        this.btnsObj.SetActive(true);
        this.titleObj.SetActive(false);
        this.blinkBackground.gameObject.SetActive(false);
        Singleton<InputManager>.Instance.Refresh();
    }

    public void OnClickOnceMoreBtn()
    {
        // With too few runes, a two-button popup opens whose callback is OnOpenShop, and no
        // request is sent.
        if (Singleton<UserInfo>.Instance.Rune < this.needRune)
        {
            Singleton<PopupManager>.Instance.OpenPopup(Util.GetString("3306"), PopupType.TwoBtn, OnOpenShop);

            return;
        }

        // Hiding the buttons first keeps them hidden while the request is pending.
        btnsObj.SetActive(false);
        Singleton<SendPacket>.Instance.ReqCompleteDungeonMoreReward(Singleton<UserInfo>.Instance.LiveChar.SelectDungeonIndex, OnResCompleteDungeonMoreReward);


    }

    public bool OnResCompleteDungeonMoreReward(object value)
    {
        int toFinish = 0;
        this.titleObj.SetActive(true);
        this.btnsObj.SetActive(false);

        for (int i = 0; i < this.cardList.Count; i++)
        {
            if (this.cardList[i].isOpened == false)
            {
                toFinish++;
            }
        }

        // With one unopened card left, or none, that card is turned automatically without a tap.
        // With two or more left, for example after the first pick of three, the unopened cards
        // become tappable again.
        if (toFinish <= 1)
        {
            for (int i = 0; i < this.cardList.Count; i++)
            {
                if (this.cardList[i].isOpened == true)
                {
                    continue;
                }

                cardList[i].Init(Singleton<UserInfo>.Instance.LiveDungeon.DungeonClearReward.ItemList[0]);
                this.cardList[i].boxCol.enabled = false;
                this.cardList[i].StartRotation();
                break;
            }

        }
        else
        {
            for (int i = 0; i < this.cardList.Count; i++)
            {
                if (this.cardList[i].isOpened == true)
                {
                    continue;
                }

                cardList[i].Init(Singleton<UserInfo>.Instance.LiveDungeon.DungeonClearReward.ItemList[0]);
                this.cardList[i].boxCol.enabled = true;
            }
        }

        Singleton<InputManager>.Instance.Refresh();

        // Returns true in every case; the response value is not read.
        return true;
    }

    public void OnOpenShop()
    {
        DungeonBattleManager dungeon =  Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
        if (dungeon != null)
        {
            dungeon.ShowShopInResetCard();
        }


    }

    public void OnClickCloseBtn()
    {
        CloseCardManager();
    }


    private void CloseCardManager()
    {
        this.gameObject.SetActive(false);

        DungeonBattleManager dungeon = Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
        if (dungeon != null)
        {
            dungeon.rewardHandler.gameObject.SetActive(true);
            // Closing reopens the dungeon's reward handler with the monster-kill reward, whether
            // reached by the close button or by the timer.
            dungeon.rewardHandler.Init(Singleton<UserInfo>.Instance.LiveDungeon.MonsterKillReward, true);
        }

        Singleton<InputManager>.Instance.Refresh();
    }


}
