/*
 * Shows a result popup for forging, reinforcing, option changes and skill or card enchanting.
 * StartEffect opens the panel, spawns an effect prefab under effectPos and starts a progress bar
 * that fills over time. Each EndEffect overload and EndMonsterCardEnchant waits for that bar to
 * finish before showing its result. The isPrograss flag is the shared gate: Prograss clears it
 * when the bar is full, and EndPrograss polls it every frame, so a result that arrives early still
 * waits for the bar. Item results either go to a separate result UI or fill this panel through
 * SetMainOption and SetSubOption.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Client.Structure;
using Client.Enum;

public class EffectHandler : MonoBehaviour
{
    /// <summary>
    /// The caller picks this value in StartEffect. EndEffectItem may overwrite it with
    /// ITEM_REINFORCE_GRADE_UP when the result grade differs from the request grade.
    /// </summary>
    public enum EFFECTTYPE
    {
        SKILL_REINFORCE,
        ITEM_REINFORCE,
        ITEM_REINFORCE_GRADE_UP,
        ITEM_CREATE,
        ITEM_OPTIONCHANGE,
        MONSTER_CARD
    }

    public	EFFECTTYPE	m_type;

    /// <summary>
    /// These hold the result and request items from the last EndEffectItem call. SetMainOption,
    /// SetSubOption and OnOKBtn read them, so they must be assigned before those methods run.
    /// </summary>
    EquipItemInfo	curItemInfo = null;
    EquipItemInfo	prevItemInfo;

    public Transform effectPos;
    public GameObject prograssBarParent;
    public UISprite progressBar;
    public GameObject okBtn;
    public UILabel title;
    public UISprite successBackGround;

    public GameObject skillInfoPanel;
    public GameObject itemInfoPanel;
    public GameObject itemInfoPanelParent;

    public UILabel itemName;
    public UITexture itemIcon;
    public UISprite itemTypeIcon;
    public UILabel tierLabel;
    public GameObject expParent;
    public UISprite expBar;
    public UISprite itemGrade;

    public List<UILabel> mainOptTypeList;
    public List<UILabel> mainOptValueList;
    public List<UILabel> mainOptUpDownValueList;
    public List<UISprite> upDownArrowList;

    public GameObject subOptParent;
    public List<UILabel> subOptTypeList;
    public List<UILabel> subOptValueList;

    public UILabel skillDescription;
    public UILabel skillLevel;
    public UILabel skillName;
    public UISprite skillIcon;

    /// <summary>
    /// This is true from StartEffect until Prograss fills the bar. Init resets it to false, which
    /// lets a waiting EndPrograss finish at once.
    /// </summary>
    bool isPrograss = false;

    /// <summary>
    /// Clears every option label and hides the arrows. Each loop indexes its paired lists by the
    /// first list's count, so the value, up/down and arrow lists must be at least that long.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < mainOptTypeList.Count; i++)
        {
            mainOptTypeList[i].text			= string.Empty;
            mainOptValueList[i].text		= string.Empty;
            mainOptUpDownValueList[i].text	= string.Empty;
            upDownArrowList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < subOptTypeList.Count; i++)
        {
            subOptTypeList[i].text	= string.Empty;
            subOptValueList[i].text = string.Empty;
        }

        isPrograss				= false;
    }

    public void StartEffect(EFFECTTYPE type)
    {
        if (!gameObject.activeSelf) gameObject.SetActive(true);

        itemInfoPanelParent.SetActive(false);
        skillInfoPanel.SetActive(false);
        itemInfoPanel.SetActive(false);
        okBtn.SetActive(false);
        prograssBarParent.SetActive(true);

        m_type = type;

        Object prefab = null;

        // Destroy only takes effect at the end of the frame, so each old child is detached right
        // away as well. This leaves the new effect as the only child of effectPos.
        if (effectPos.childCount > 0)
        {
            for (int i = effectPos.childCount - 1; i >= 0; i--)
            {
                Destroy(effectPos.GetChild(i).gameObject);

                if (effectPos.GetChild(i).gameObject)
                    effectPos.GetChild(i).parent = null;
            }
        }

        // Each type sets its own title and effect prefab. A type outside these branches leaves
        // prefab null, so no effect is spawned.
        if (type == EFFECTTYPE.SKILL_REINFORCE)
        {
            title.text = Util.GetString("2060");
            prefab = Resource.Data.Load("Effects/enchant_effect");
        }
        else if (type == EFFECTTYPE.ITEM_REINFORCE)
        {
            title.text = Util.GetString("2061");
            prefab = Resource.Data.Load("Effects/enchant_effect");
        }
        else if (type == EFFECTTYPE.ITEM_REINFORCE_GRADE_UP)
        {
            title.text = Util.GetString("2062");
            prefab = Resource.Data.Load("Effects/enchant_effect");
        }
        else if (type == EFFECTTYPE.ITEM_CREATE)
        {
            title.text = Util.GetString("2063");
            prefab = Resource.Data.Load("Effects/enforce_effect");
        }
        else if (type == EFFECTTYPE.ITEM_OPTIONCHANGE)
        {
            title.text = Util.GetString("2064");
            prefab = Resource.Data.Load("Effects/enchant_effect");
        }
        else if (type == EFFECTTYPE.MONSTER_CARD)
        {
            title.text = Util.GetString("6042");
            prefab = Resource.Data.Load("Effects/enforce_card_effect");
        }

        title.color = Color.white;

        if (prefab != null)
        {
            GameObject effect = Instantiate(prefab) as GameObject;
            Util.InitShader(effect);
            effect.transform.parent = effectPos;
            effect.transform.localPosition = Vector3.zero;
        }

        // The bar restarts from empty and the gate is raised before Prograss starts. Any End call
        // made from now on waits for the fill to complete.
        progressBar.fillAmount = 0f;
        isPrograss = true;

        StartCoroutine(Prograss());
    }

    public void EndEffect(EquipItemInfo prev, EquipItemInfo current)
    {
        StartCoroutine(EndEffectItem(prev, current));
    }

    IEnumerator EndEffectItem(EquipItemInfo pReqItem, EquipItemInfo pResItem)
    {
        // Blocks until Prograss clears isPrograss. If StartEffect was never called, the flag is
        // already false and this returns at once.
        yield return StartCoroutine(EndPrograss());

        prograssBarParent.SetActive(false);

        curItemInfo = pResItem;
        prevItemInfo = pReqItem;

        // Every type except ITEM_CREATE becomes a grade-up when a request item exists and its
        // grade differs from the result's. This includes option changes. pResItem must be non-null
        // here, because its TblData is read.
        if (m_type != EFFECTTYPE.ITEM_CREATE)
            if (prevItemInfo != null && (curItemInfo.TblData.grade != prevItemInfo.TblData.grade))
                m_type = EFFECTTYPE.ITEM_REINFORCE_GRADE_UP;

        // Option changes and plain reinforces hide this panel and open their own result screens.
        // All other types show the item result in place.
        if (m_type == EFFECTTYPE.ITEM_OPTIONCHANGE)
        {
            gameObject.SetActive(false);
            Singleton<UIManager>.Instance.ShowUI(UIType.ItemOptionChangeResult);
            Singleton<UIManager>.Instance.GetUIRoot<ItemOptionChangeResultHandler>(UIType.ItemOptionChangeResult).Init(pReqItem, pResItem);
        }
        else if (m_type == EFFECTTYPE.ITEM_REINFORCE)
        {
            gameObject.SetActive(false);
            Singleton<UIManager>.Instance.ShowUI(UIType.ItemReinforceResult);
            Singleton<UIManager>.Instance.GetUIRoot<ReinforceResultHandler>(UIType.ItemReinforceResult).Init(pResItem);
            Singleton<UIManager>.Instance.GetUIRoot<EquipmentHandler>(UIType.Equipment).OnReinforceFinish(pResItem);
        }
        else
        {
            itemInfoPanel.SetActive(true);
            itemInfoPanelParent.SetActive(true);
            prograssBarParent.SetActive(false);
            okBtn.SetActive(true);

            // Only grade-up and create replace the background and title. Any other type keeps the
            // title that StartEffect set.
            if (m_type == EFFECTTYPE.ITEM_REINFORCE_GRADE_UP)
            {
                successBackGround.spriteName = "enchant_success_bg";
                title.text = Util.GetString("2065");
            }
            else if (m_type == EFFECTTYPE.ITEM_CREATE)
            {
                successBackGround.spriteName = "forge_success_bg";
                title.text = Util.GetString("2066");
            }

            title.color = Color.black;

            itemName.text = curItemInfo.ItemName;
            tierLabel.text = curItemInfo.TblData.tier.ToString();

            Util.ChangeItemTypeIcon(curItemInfo.TblData, itemTypeIcon);

            itemGrade.spriteName = Util.GetItemGradeIconName((Common.EGradeType)curItemInfo.TblData.grade);
            Util.SetUITexture(itemIcon, curItemInfo.ItemID);
            itemIcon.MakePixelPerfect();

            // A zero enchant_exp_max marks an item with no experience and also avoids dividing by
            // zero. Otherwise the bar shows the ratio, for example Exp 30 of max 120 gives 0.25.
            if (curItemInfo.TblData.enchant_exp_max == 0)
            {
                expBar.fillAmount = 1f;
                expParent.SetActive(false);
            }
            else
            {
                expBar.fillAmount = (float)curItemInfo.Exp / (float)curItemInfo.TblData.enchant_exp_max;
                expParent.SetActive(true);
            }

            SetMainOption();
            SetSubOption();

            // Grade-up tells the equipment screen the reinforce finished, and create reloads its
            // inventory list. Other in-place types notify neither.
            if (m_type == EFFECTTYPE.ITEM_REINFORCE_GRADE_UP)
                Singleton<UIManager>.Instance.GetUIRoot<EquipmentHandler>(UIType.Equipment).OnReinforceFinish(pResItem);
            else if (m_type == EFFECTTYPE.ITEM_CREATE)
                Singleton<UIManager>.Instance.GetUIRoot<EquipmentHandler>(UIType.Equipment).InitInvenItemList();
        }

        Singleton<UIManager>.Instance.GetUIRoot<MainMenuHandler>(UIType.MainMenu).Refresh();
        Singleton<InputManager>.Instance.Refresh();

        // While the forge tutorial is unfinished, finishing any item effect tries to complete the
        // current forge tutorial step.
        if (TutorialManager.GetState(Common.ETutorialType.Forge) != Common.ETutorialState.Finish)
        {
            Singleton<TutorialManager>.Instance.TryCurrentEventFinish(TutorialGroup.Forge);
        }

        yield return null;
    }

    public void EndEffect(UserSkillInfo skillInfo)
    {
        StartCoroutine(EndEffectSkill(skillInfo));
    }

    /// <summary>
    /// Uses the same wait as the item path, then shows the skill panel with its level, name, icon
    /// and description. itemInfoPanel stays hidden, as StartEffect left it.
    /// </summary>
    IEnumerator EndEffectSkill(UserSkillInfo skillInfo)
    {
        yield return StartCoroutine(EndPrograss());

        itemInfoPanelParent.SetActive(true);
        okBtn.SetActive(true);
        prograssBarParent.SetActive(false);

        skillInfoPanel.SetActive(true);

        successBackGround.spriteName = "forge_success_bg";
        title.text = Util.GetString("2067");
        title.color = Color.black;

        skillDescription.text = Util.GetSkillDescription(skillInfo.TblData);
        skillLevel.text = skillInfo.TblData.level.ToString();
        skillName.text = skillInfo.SkillName;
        skillIcon.spriteName = skillInfo.TblData.icon;

        Singleton<InputManager>.Instance.Refresh();

        yield return null;
    }

    public void EndMonsterCardEnchant()
    {
        StartCoroutine(EndMonsterCardEnchantProgress());
    }

    /// <summary>
    /// Monster card enchanting shows no result panel. It only waits for the bar, refreshes the main
    /// menu and hides this object.
    /// </summary>
    IEnumerator EndMonsterCardEnchantProgress()
    {
        yield return StartCoroutine(EndPrograss());

        Singleton<UIManager>.Instance.GetUIRoot<MainMenuHandler>(UIType.MainMenu).Refresh();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills exactly two main option rows, so MainOptList, value_max and the UI lists need at least
    /// two entries. Each row is compared with the equipped item of the same item type. The arrow
    /// and difference stay hidden when nothing is equipped, when the option types differ, or when
    /// the values are equal.
    /// </summary>
    void SetMainOption()
    {
        EquipItemInfo equippedItem = Singleton<UserInfo>.Instance.FindEquippedOfType(curItemInfo.ItemType);

        for (int i = 0; i < 2; i++)
        {
            mainOptTypeList[i].text = Util.GetTextTypeString(TextType.ModuleType, (sbyte)curItemInfo.MainOptList[i].Type);
            mainOptValueList[i].text = Util.GetMainOptintValueString(curItemInfo.MainOptList[i].Type, curItemInfo.MainOptList[i].Value, curItemInfo.TblData.value_max[i]);

            upDownArrowList[i].gameObject.SetActive(false);
            mainOptUpDownValueList[i].gameObject.SetActive(false);

            if (equippedItem == null)
                continue;

            if (equippedItem.MainOptList[i].Type == curItemInfo.MainOptList[i].Type)
            {
                // For example, equipped 40 and new 55 give n = 15, shown as a green "+15" with an
                // up arrow. Equipped 60 and new 55 give a red "-5".
                int n = Mathf.Abs(equippedItem.MainOptList[i].Value - curItemInfo.MainOptList[i].Value);

                if (equippedItem.MainOptList[i].Value < curItemInfo.MainOptList[i].Value)
                {
                    upDownArrowList[i].gameObject.SetActive(true);
                    upDownArrowList[i].spriteName = "icon_stat_up";
                    mainOptUpDownValueList[i].gameObject.SetActive(true);
                    mainOptUpDownValueList[i].text = "+" + n.ToString();
                    mainOptUpDownValueList[i].color = Color.green;
                }
                else if (equippedItem.MainOptList[i].Value > curItemInfo.MainOptList[i].Value)
                {
                    upDownArrowList[i].gameObject.SetActive(true);
                    upDownArrowList[i].spriteName = "icon_stat_down";
                    mainOptUpDownValueList[i].gameObject.SetActive(true);
                    mainOptUpDownValueList[i].text = "-" + n.ToString();
                    mainOptUpDownValueList[i].color = Color.red;
                }
            }
        }
    }

    /// <summary>
    /// Fills one label pair per sub option, so the UI lists must be at least as long as SubOptList.
    /// Labels past that count keep their text unless Init cleared them.
    /// </summary>
    void SetSubOption()
    {
        if (curItemInfo.SubOptList.Count == 0)
            subOptParent.SetActive(false);
        else
            subOptParent.SetActive(true);

        for (int i = 0; i < curItemInfo.SubOptList.Count; i++)
        {
            subOptTypeList[i].text = Util.GetTextTypeString(TextType.OptionType, (sbyte)curItemInfo.SubOptList[i].Type);
            subOptValueList[i].text = Util.GetSubOptintValueString(curItemInfo.TblData, curItemInfo.SubOptList[i].Type, curItemInfo.SubOptList[i].Value);

            subOptTypeList[i].color = Color.white;
            subOptValueList[i].color = Color.white;

            // On a grade-up, sub options beyond the previous item's count are the new ones and are
            // tinted blue. For example, with 2 previous and 3 current options, only index 2 turns
            // blue.
            if (m_type == EFFECTTYPE.ITEM_REINFORCE_GRADE_UP)
            {
                if (prevItemInfo != null)
                {
                    if (i >= prevItemInfo.SubOptList.Count)
                    {
                        subOptTypeList[i].color = Color.blue;
                        subOptValueList[i].color = Color.blue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds 0.6 per second of scaled frame time, so the bar fills in about 1.7 seconds. At 60
    /// frames per second that is roughly 100 frames. The flag clears on the frame the fill reaches
    /// 1.
    /// </summary>
    IEnumerator Prograss()
    {
        while (true)
        {
            progressBar.fillAmount += Time.deltaTime * 0.6f;

            if (progressBar.fillAmount >= 1f)
            {
                isPrograss = false;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Polls the gate once per frame instead of signalling, so any number of End coroutines can
    /// wait on the same bar.
    /// </summary>
    IEnumerator EndPrograss()
    {
        while (true)
        {
            if (isPrograss == false)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// A result item of grade 5 or above also triggers the equipment screen's exit handler. The
    /// panel is then hidden, the town message check runs when that UI exists, and the forge
    /// tutorial step is tried as in EndEffectItem.
    /// </summary>
    public void OnOKBtn()
    {
        if (curItemInfo != null && curItemInfo.TblData.grade >= 5)
            Singleton<UIManager>.Instance.GetUIRoot<EquipmentHandler>(UIType.Equipment).OnClickReinforceExitBtn();

        Singleton<UIManager>.Instance.GetUIRoot<MainMenuHandler>(UIType.MainMenu).Refresh();
        curItemInfo = null;
        gameObject.SetActive(false);

        if (null != Singleton<UIManager>.Instance.GetUIRoot(UIType.TownMessageHandler))
            Singleton<UIManager>.Instance.GetUIRoot<TownMessageHandler>(UIType.TownMessageHandler).CheckEventMessage();

        if (TutorialManager.GetState(Common.ETutorialType.Forge) != Common.ETutorialState.Finish)
        {
            Singleton<TutorialManager>.Instance.TryCurrentEventFinish(TutorialGroup.Forge);
        }
    }

    /// <summary>
    /// Hides the panel and clears the result item without the refresh, equipment, message or
    /// tutorial calls that OnOKBtn makes.
    /// </summary>
    public void CloseUI()
    {
        prograssBarParent.SetActive(false);
        curItemInfo = null;
        gameObject.SetActive(false);
    }
}
