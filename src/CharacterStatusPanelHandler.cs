/*
 * Fills the character status panel. It refreshes the user's battle ability, then builds the
 * percentage stats by adding the main and sub options of every equipped item onto fixed starting
 * values. Those are shown beside totals read straight from the battle ability. It runs on each
 * enable and on Refresh, and ends by clearing and refilling the equipped skill slots.
 */
using UnityEngine;
using System.Collections.Generic;

using Client;
using Client.Data.Table;
using Common;

public class CharacterStatusPanelHandler : MonoBehaviour
{
    public UILabel accountName;
    public UILabel hp;
    public UILabel attack;
    public UILabel deffense;
    public UILabel rageDamage;
    public UILabel rageCharge;
    public UILabel criticalDamage;
    public UILabel criticalChance;
    public UILabel blockDamage;
    public UILabel attackSpeed;
    public UILabel vamp;
    public UILabel pierce;
    public UILabel coolTimeRecovery;
    public UILabel heal;
    public UILabel reduceDamage;

    public List<StatusSkillInfoHandler> skillInfoList;

    /// <summary>
    /// Recomputed on every enable, so reopening the panel shows values derived from the current
    /// item list.
    /// </summary>
    void OnEnable()
    {
        SetOptionValue();
    }

    public void Refresh()
    {
        SetOptionValue();
    }

    void SetOptionValue()
    {
        Util.RefreshUserBattleAbility();

        accountName.text = Singleton<UserInfo>.Instance.CharInfo.AccountName;

        Client.Structure.BattleAbility info = Singleton<UserInfo>.Instance.BattleAbility;
        // Starting values: attack and critical chance start at 1 and critical damage at 200 before
        // equipment options are added; the rest start at 0.
        float tempAtkPercent            = 1;
        float tempCriDamagePercent      = 200;
        float tempCriPercent            = 1;
        float tempRageChargePercent     = 0;
        float tempBlockPercent          = 0;
        float tempCooltimePercent       = 0;
        float tempPenetraionPercent     = 0;
        float tempReduceDamagePercent   = 0;

        for (int i = 0; i < Singleton<UserInfo>.Instance.EquipItemList.Count; i++)
        {
            Client.Structure.EquipItemInfo value = Singleton<UserInfo>.Instance.EquipItemList[i];

            // Items in the list that are not equipped contribute nothing.
            if (!value.IsEquiped)
            {
                continue;
            }

            for (int j = 0; j < value.MainOptList.Count; j++)
            {
                Client.Structure.MainOpt o = value.MainOptList[j];

                switch (o.Type)
                {
                    case Common.EModuleType.Attack_Rate:
                        // Main option values are added as they are, without the scaling used for
                        // sub options.
                        tempAtkPercent += o.Value;
                        break;
                    case Common.EModuleType.Shield_Block:
                        tempBlockPercent += o.Value;
                        break;
                }
            }

            for (int j = 0; j < value.SubOptList.Count; j++)
            {
                Client.Structure.SubOpt o = value.SubOptList[j];

                switch (o.Type)
                {
                    case Common.EOptionType.CoolTime_Recovery: // 쿨타임 회복
                        // Sub option values are divided by 1,000,000 and rounded to a whole
                        // number, so 12,400,000 adds 12 and 12,600,000 adds 13.
                        tempCooltimePercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                    case Common.EOptionType.Critical_Damage:// 치명타 대미지
                        tempCriDamagePercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                    case Common.EOptionType.Critical_Rate:// 치명타율
                        tempCriPercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                    case Common.EOptionType.Penetration:// 관통율
                        tempPenetraionPercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                    case Common.EOptionType.Rage_Rate:// 분노 충전율
                        tempRageChargePercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                    case Common.EOptionType.Shield_Block:// 방어막 막기
                        // Shield block can come from both main and sub options, so the two sources
                        // share one total.
                        tempBlockPercent += Mathf.Round(o.Value / 1000000.0f);
                        break;
                }
            }
        }
        // Reduce damage becomes a one-decimal percent: 0.1234 gives round(123.4) = 123, then 12.3.
        tempReduceDamagePercent = Mathf.Round(info.ReduceDamage * 1000.0f) / 10.0f;

        hp.text                 = info.MaxHP.ToString();
        attack.text             = info.Attack.ToString();
        deffense.text           = info.Defense.ToString();
        // {0:F1} shows one decimal, so a critical damage total of 212 displays as 212.0%.
        rageCharge.text         = string.Format("{0:F1}%", tempRageChargePercent);
        criticalDamage.text     = string.Format("{0:F1}%", tempCriDamagePercent);
        criticalChance.text     = string.Format("{0:F1}%", tempCriPercent);
        blockDamage.text        = string.Format("{0:F1}%", tempBlockPercent);
        attackSpeed.text        = string.Format("{0:0.00}", info.AttackSpeed);
        vamp.text               = info.Vamper.ToString();
        pierce.text             = string.Format("{0:F1}%", tempPenetraionPercent);
        coolTimeRecovery.text   = string.Format("{0:F1}%", tempCooltimePercent);
        heal.text               = info.Heal.ToString();
        reduceDamage.text       = string.Format("{0:F1}%", tempReduceDamagePercent);

        // Rage damage estimate: attack is raised by 10% and truncated, then multiplied by twice
        // the attack speed, plus three times itself. Attack 1000 and speed 1.5 give 1100, then
        // 1100*3 + 1100*3 = 6600.
        int tempAttack = (int)((float)info.Attack * 1.1f);
        rageDamage.text = ((int)(tempAttack * (info.AttackSpeed * 2f) + tempAttack * 3)).ToString();

        SkillSettting();
    }

    public void SkillSettting()
    {
        // All slots are cleared first, so slots without an equipped skill show as empty.
        for (int i = 0; i < this.skillInfoList.Count; i++)
        {
            this.skillInfoList[i].SetEmpty();
        }

        for (int i = 0; i < Singleton<UserInfo>.Instance.EquipSkillList.Count; ++i)
        {
            // Skills with ID 0 are skipped and that slot stays empty; slot i of skillInfoList
            // matches index i of EquipSkillList.
            if (Singleton<UserInfo>.Instance.EquipSkillList[i].ID == 0)
                continue;

            this.skillInfoList[i].Init(Singleton<UserInfo>.Instance.EquipSkillList[i]);
        }
    }
}
