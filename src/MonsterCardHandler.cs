/*
 * Drives one monster card in the chaos UI. Init copies the card data and fills the front face
 * (portrait, level, AP, type, grade background, experience bars) and the back face (base stats
 * with green bonuses). SetStatus picks which action buttons, drag and transparency apply, and
 * OnClickCard uses that status to choose a flip, the map-setting handler or the enchant handler. A
 * flip runs as two half-turns that swap faces at 90 degrees while the collider is off. The button
 * handlers send the card's serial number or tile order number to the map-setting, lobby and
 * tutorial code.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Client;
using Client.Data.Chaos;
using Client.Enum;
using Client.Structure;
using Client.Unit;

public class MonsterCardHandler : cUIScrollListBase
{
    public UILabel nameLabel;
    public UISprite whiteFrontPanelSprite;
    public UISprite backGroundSprite;

    public TweenRotation rotationTween;

    public GameObject fronePanelObj;
    public UITexture faceTexture;
    public UILabel levelLabel;
    public UILabel apLabel;
    public UILabel apLabelInFunction;
    public UISprite typeSprite;
    public UISprite curExpSprite;
    public UISprite chargeExpSprite;

    public GameObject backPanelObj;
    public UILabel descLabel;
    public UILabel atkLabel;
    public UILabel defLabel;
    public UILabel hpLabel;
    public UILabel atkBonusLabel;
    public UILabel defBonusLabel;
    public UILabel hpBonusLabel;

    public GameObject upgradeBtnTopObj;
    public GameObject placementObj;
    public GameObject upgradeBtnRightObj;
    public GameObject seletedObj;

    public UILabel placementOkBtnLabel;

    public BoxCollider boxCollider;
    public UIWidget widget;
    public UIDragDropItemCustom dragCom;
    public UIWidget alphaWidget;

    /// <summary>
    /// Set in Init from info.Copy(); all later status and button code reads this value rather than
    /// the info passed in.
    /// </summary>
    public MonsterCardInfo CardInfo { get; set; }
    /// <summary>
    /// Last status given to SetStatus; OnClickCard decides its action from it.
    /// </summary>
    private MonsterCardStatus curStatus;
    /// <summary>
    /// Which face is showing; Init resets it to Front and CardRotation toggles it.
    /// </summary>
    private MonsterRotationStatus curRotationStatus;

    /// <summary>
    /// Image name of the portrait last loaded, so repeated Init calls with the same image skip
    /// reloading the texture.
    /// </summary>
    private string prefIconTextureName = string.Empty;

    /// <summary>
    /// Order number of the tile this card sits on; Init resets it to 0 and OnClickSetOkBtn sends it
    /// to the map-setting handler.
    /// </summary>
    public uint tileOrderNo = 0;

    public void Init(MonsterCardInfo info)
    {
        CardInfo = info.Copy();

        // Each Init shows the front face, matching the rotation status reset below.
        fronePanelObj.SetActive(true);
        backPanelObj.SetActive(false);

        curRotationStatus = MonsterRotationStatus.Front;

        tileOrderNo = 0;

        nameLabel.text = Util.GetString(info.MonsterTblData.name);
        whiteFrontPanelSprite.gameObject.SetActive(false);

        if (prefIconTextureName != info.CardTblData.image)
        {
            Util.SetUITexture(this.faceTexture, TextureType.MonPortrait, info.CardTblData.image);
            prefIconTextureName = info.CardTblData.image;
        }
        levelLabel.text = info.UserData.level.ToString();
        apLabel.text = info.UserData.ap.ToString();

        Util.SetMonsterTypeIcon(this.typeSprite, (Common.EMonsterAttributeType)info.MonsterTblData.attribute_type);

        Util.SetMonsterCardBackGround(this.backGroundSprite, (Common.EMonsterCardGradeType)info.CardTblData.monster_card_grade_type);

        // Experience fraction for the bars: exp 30 of MaxExp 120 fills 0.25. Both bars start
        // equal, and SetChargeExp later moves only the charge bar.
        float percent = (float)info.UserData.exp / (float)info.MaxExp;

        curExpSprite.fillAmount = percent;
        chargeExpSprite.fillAmount = percent;

        this.atkLabel.text = this.CardInfo.BaseAttack.ToString();
        this.defLabel.text = this.CardInfo.BaseDefense.ToString();
        this.hpLabel.text = this.CardInfo.BaseMaxHp.ToString();

        this.atkBonusLabel.text = string.Empty;
        this.defBonusLabel.text = string.Empty;
        this.hpBonusLabel.text = string.Empty;

        // Each stat shows its base value, plus a green +bonus only when the current value differs:
        // Attack 130 with BaseAttack 100 shows 100 and +30.
        if (this.CardInfo.Attack != this.CardInfo.BaseAttack)
        {
            int bonus = (int)(this.CardInfo.Attack - this.CardInfo.BaseAttack);
            this.atkBonusLabel.color = Color.green;
            this.atkLabel.text = this.CardInfo.BaseAttack.ToString();
            this.atkBonusLabel.text = "+" + bonus.ToString();
        }

        if (this.CardInfo.Defense != this.CardInfo.BaseDefense)
        {
            int bonus = (int)(this.CardInfo.Defense - this.CardInfo.BaseDefense);
            this.defBonusLabel.color = Color.green;
            this.defLabel.text = this.CardInfo.BaseDefense.ToString();
            this.defBonusLabel.text = "+" + bonus.ToString();
        }

        if (this.CardInfo.MaxHp != this.CardInfo.BaseMaxHp)
        {
            int bonus = (int)(this.CardInfo.MaxHp - this.CardInfo.BaseMaxHp);
            this.hpBonusLabel.color = Color.green;
            this.hpLabel.text = this.CardInfo.BaseMaxHp.ToString();
            this.hpBonusLabel.text = "+" + bonus.ToString();
        }

        descLabel.text = string.Empty;
    }

    public void SetChargeExp(uint addExp)
    {
        // Preview of added experience: the charge bar is set to (exp + addExp) / MaxExp, so 30 +
        // 60 over 120 fills 0.75, while the current bar stays put.
        uint nowExp = this.CardInfo.UserData.exp + addExp;
        float percent = (float)nowExp / (float)this.CardInfo.MaxExp;
        chargeExpSprite.fillAmount = percent;
    }

    public void SetStatus(MonsterCardStatus status)
    {
        curStatus = status;
        // Every status starts from the same baseline (drag off, action buttons hidden, full
        // opacity, object active), and the case below changes only what it needs.
        dragCom.enabled = false;

        SetDisableFunctionObject();
        alphaWidget.alpha = 1.0f;
        this.gameObject.SetActive(true);

        switch (curStatus)
        {
            case MonsterCardStatus.InListEquipped:
                alphaWidget.alpha = 0.4f;
                break;
            case MonsterCardStatus.SeletedInList:
                dragCom.enabled = true;
                upgradeBtnTopObj.SetActive(true);
                break;
            case MonsterCardStatus.Dragging:
                dragCom.enabled = true;
                break;
            case MonsterCardStatus.ReleaseInTile:
                // Placement and the move-ready dummy share the placement panel and differ only in
                // the button text key; both show the AP as a negative cost.
                placementObj.SetActive(true);
                this.placementOkBtnLabel.text = Util.GetString("6002");
                this.apLabelInFunction.text = "-" + this.CardInfo.UserData.ap.ToString();
                break;
            case MonsterCardStatus.SeletedInMap:
                upgradeBtnRightObj.SetActive(true);
                break;
            case MonsterCardStatus.Enchant:
                // During enchant, an equipped card is dimmed; any other card is shown fully opaque
                // with the selection mark hidden.
                if (CardInfo.UserData.is_equiped == 1)
                {
                    alphaWidget.alpha = 0.4f;
                }
                else
                {
                    seletedObj.SetActive(false);
                    alphaWidget.alpha = 1.0f;
                }
                break;
            case MonsterCardStatus.EnchantSeleted:
                seletedObj.SetActive(true);
                alphaWidget.alpha = 0.4f;
                break;
            case MonsterCardStatus.EnchantTarget:
                alphaWidget.alpha = 0.4f;
                break;
            case MonsterCardStatus.Reward:
                break;
            case MonsterCardStatus.SetCardDirection:
                StartCoroutine(SetCardDirection());
                break;

            case MonsterCardStatus.MoveReady:
                this.gameObject.SetActive(false);
                alphaWidget.alpha = 0.4f;
                break;
            case MonsterCardStatus.MoveReadyDummy:
                placementObj.SetActive(true);
                this.placementOkBtnLabel.text = Util.GetString("6043");
                this.apLabelInFunction.text = "-" + this.CardInfo.UserData.ap.ToString();
                break;
        }
    }

    public void SetTileOrderId(uint no)
    {
        this.tileOrderNo = no;
    }

    void SetDisableFunctionObject()
    {
        upgradeBtnTopObj.SetActive(false);
        placementObj.SetActive(false);
        upgradeBtnRightObj.SetActive(false);
        seletedObj.SetActive(false);
    }

    public void ChangeFrontBack()
    {
        StartCoroutine(CardRotation());
    }

    IEnumerator CardRotation()
    {
        // Clicks are blocked while the card turns, so a second flip cannot start mid-rotation.
        boxCollider.enabled = false;

        rotationTween.enabled = true;
        rotationTween.from.y = 0;
        rotationTween.to.y = 90;
        rotationTween.ResetToBeginning();
        rotationTween.PlayForward();
        // First half turns from 0 to 90 degrees; the faces are swapped while the card is edge-on,
        // then it turns back from 90 to 0 showing the other face.
        yield return new WaitForSeconds(rotationTween.duration);

        switch (curRotationStatus)
        {
            case MonsterRotationStatus.Front:
                fronePanelObj.SetActive(false);
                backPanelObj.SetActive(true);
                curRotationStatus = MonsterRotationStatus.Back;
                break;
            case MonsterRotationStatus.Back:
                fronePanelObj.SetActive(true);
                backPanelObj.SetActive(false);
                curRotationStatus = MonsterRotationStatus.Front;
                break;
        }

        rotationTween.from.y = 90;
        rotationTween.to.y = 0;
        rotationTween.ResetToBeginning();
        rotationTween.PlayForward();
        yield return new WaitForSeconds(rotationTween.duration);

        // Clicks are allowed again only after both halves, that is after twice the tween duration.
        boxCollider.enabled = true;
        yield return 0;
    }

    IEnumerator SetCardDirection()
    {
        whiteFrontPanelSprite.gameObject.SetActive(true);
        TweenAlpha tween = whiteFrontPanelSprite.GetComponent<TweenAlpha>();
        tween.ResetToBeginning();
        tween.PlayForward();

        // The card's own fade tween is added on first use and reused afterwards; it fades from 1
        // to 0 over one second while the white flash plays.
        TweenAlpha tweenCard = alphaWidget.gameObject.GetComponent<TweenAlpha>();
        if (tweenCard == null)
            tweenCard = alphaWidget.gameObject.AddComponent<TweenAlpha>();
        tweenCard.to = 0.0f;
        tweenCard.from = 1.0f;
        tweenCard.duration = 1.0f;
        tweenCard.ResetToBeginning();
        tweenCard.PlayForward();

        // After the flash tween's duration the card is deactivated and the flash is played back in
        // reverse.
        yield return new WaitForSeconds(tween.duration);

        alphaWidget.gameObject.SetActive(false);
        tween.PlayReverse();
        yield return 0;
    }

    public void OnClickCard()
    {
        // Clicks with any other status, such as Dragging or ReleaseInTile, do nothing here.
        switch (curStatus)
        {
            case MonsterCardStatus.Normal:
            case MonsterCardStatus.SeletedInList:
                ChangeFrontBack();
                break;
            case MonsterCardStatus.InList:
            case MonsterCardStatus.InListEquipped:
                // Both list states, equipped or not, report the card by serial number to the
                // map-setting handler.
                Singleton<UIManager>.Instance.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).SelectCardInList(CardInfo.SerialNo);
                break;
            case MonsterCardStatus.EnchantReady:
            case MonsterCardStatus.Enchant:
            case MonsterCardStatus.EnchantSeleted:
                Singleton<UIManager>.Instance.GetUIRoot<ChaosEnchantHandler>(UIType.ChaosEnchant).OnClickCardInList(this);
                break;
        }
    }

    public void OnClickChangeBtn()
    {
        Singleton<UIManager>.Instance.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).ChangeCardOnTile();
    }

    public void OnClickUpgradeBtn()
    {
        // The enchant target is stored in ChaosData before the lobby switches to the Enchant
        // status.
        Singleton<ChaosData>.Instance.EnchantTargetInfo = CardInfo;
        Singleton<UIManager>.Instance.GetUIRoot<ChaosLobbyHandler>(UIType.ChaosLobby).ChangeStatus(ChaosLobbyStatus.Enchant, false);
    }

    public void OnClickUnSetBtn()
    {
        Singleton<UIManager>.Instance.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).UnSetInTile(this);
    }

    public void OnClickSetOkBtn()
    {
        Singleton<UIManager>.Instance.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).SetOnTileOkBtn(tileOrderNo, CardInfo.SerialNo);

        // While the chaos tutorial is in any state other than None, confirming a placement also
        // tries to finish the current tutorial step.
        if(TutorialManager.GetState(Common.ETutorialType.Chaos) != Common.ETutorialState.None)
        {
            Singleton<TutorialManager>.Instance.TryCurrentEventFinish(TutorialGroup.Chaos);
        }
    }

    public void OnClickSetCancelBtn()
    {
        Singleton<UIManager>.Instance.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).SetOnTileCancelBtn();
    }
}
