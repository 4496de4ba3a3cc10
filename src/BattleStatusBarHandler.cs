/*
 * Drives a combat unit's status bar. Init binds it to a CharAction and, for a non-player unit,
 * fills in the name and attribute icon from the live battle's monster table row. Each frame,
 * Update copies the HP rate and HP value from the action when it implements ICharacterInfo, and
 * lets a second bar trail the current one downward. SetRageBar and PlayRageDecreaseFX are called
 * from outside. The effect spawns at the rage bar's current fill point, so the fill must already
 * be set for the effect to line up.
 */
using UnityEngine;

public class BattleStatusBarHandler : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Member
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public UISprite curHpBar;
    public UISprite lastHpBar;
    public UISprite rageBar;
    public UILabel hpLabel;
    public GameObject rageDecreaseObj;

    public UISprite typeIcon;
    public UILabel charName;
    private CharAction charAction;

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructor & Destructor & InitializeObserver
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void Init(CharAction action)
    {
        this.charAction = action;

        // Player units get no name or icon here; whatever those labels already hold stays.
        if(this.charAction.IsPlayer == false)
        {
            design.tbl_monster monsterData = Singleton<UserInfo>.Instance.LiveBattle.TblMonster;
            if (charName != null)
            {
                charName.text = Util.GetString(monsterData.name);
            }

            if(typeIcon != null)
            {
                Util.SetMonsterTypeIcon(typeIcon, (Common.EMonsterAttributeType)monsterData.attribute_type);
            }
        }



    }


    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Operation Function
    //////////////////////////////////////////////////////////////////////////////////////////////////
    void Update()
    {
        // Nothing updates until Init has supplied an action.
        if (this.charAction == null) return;

        ICharacterInfo charInfo = this.charAction as ICharacterInfo;

        if(charInfo != null)
        {
            this.curHpBar.fillAmount = charInfo.GetHPRate();
            this.hpLabel.text = charInfo.GetHP().ToString();
        }

        // The trailing bar drains 0.5 of full width per second but never drops below the current
        // bar. Dropping from 1.0 to 0.4 takes 1.2 seconds, while a heal that raises the current
        // bar pulls the trailing bar up in the same frame.
        this.lastHpBar.fillAmount = Mathf.Max(this.lastHpBar.fillAmount - Time.deltaTime * 0.5f, this.curHpBar.fillAmount);

    }

    public void SetRageBar(float fillAmount)
    {
        this.rageBar.fillAmount = fillAmount;
    }

    public void PlayRageDecreaseFX()
    {
        GameObject fx = Instantiate(rageDecreaseObj) as GameObject;
        fx.SetActive(true);

        fx.transform.parent = this.rageBar.transform;
        fx.transform.localScale = Vector3.one;

        Vector3 uiBarStartPos = rageBar.transform.position;

        // Shifts the spawn x left by 464, then back by 464 times the fill. At fill 0.25 the net
        // shift is -348; at fill 1 it is zero.
        uiBarStartPos.x = uiBarStartPos.x - 464 + 464 * this.rageBar.fillAmount;

        TweenPosition tweenPosition = fx.GetComponent<TweenPosition>();

        tweenPosition.from.x = uiBarStartPos.x;
        tweenPosition.to.x = uiBarStartPos.x;
        // The effect keeps its x and moves straight down 100 units from the start point.
        tweenPosition.to.y = uiBarStartPos.y - 100;

        fx.transform.parent = this.rageBar.transform;
        fx.transform.localPosition = uiBarStartPos;
        fx.SetActive(true);


    }



}
