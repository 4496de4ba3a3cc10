/*
 * Fills a boss-buff info panel from user state and design tables. The boss name comes from the
 * last dungeon of the higher of two tiers: the character's and the current dungeon's. The
 * boss-buff level's exp row then drives the progress bar, its position marker, the level text and
 * the bonus percentage label. All work happens in Init, which reads singletons directly and keeps
 * no state of its own.
 */
using UnityEngine;
using design;
using Common;

public class BossBuffInfoHandler : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Member
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public UILabel bossName;

    public UISprite expBar;
    public UISprite expLocator;

    public UILabel expMin;
    public UILabel expMax;

    public UILabel level;

    public UILabel eftLabel;

    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructor & Destructor & InitializeObserver
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public void Init()
    {
        int dungeonTier = Singleton<UserInfo>.Instance.LiveChar.Dungeon.tier;
        int charTier = Singleton<UserInfo>.Instance.CharInfo.Tier;

        // Uses the higher tier; for example, dungeon tier 4 with character tier 2 looks up tier 4.
        if (dungeonTier > charTier) charTier = dungeonTier;

        tbl_dungeon lastDungeon = Singleton<DesignData>.Instance.FindDungeonLastByTier((byte)charTier);
        if (Util.AssertIf(lastDungeon != null, string.Empty))
        {
            tbl_monster_prefab monsterPrefab = Singleton<DesignData>.Instance.FindMonsterPrefab(lastDungeon.boss_monster_prefab_id);
            if (Util.AssertIf(monsterPrefab != null, string.Empty) == false)
            {
                // A missing prefab returns from Init entirely, so the exp bar, level and bonus
                // labels are also left unfilled. A missing dungeon or monster only skips the name.
                return;
            }

            tbl_monster bossData = Singleton<DesignData>.Instance.FindMonster(monsterPrefab.monster_id);
            if (Util.AssertIf(bossData != null, string.Empty) == true)
            {
                bossName.text = Util.GetString(bossData.name);
            }
        }

        tbl_boss_buff_exp bossBuffExp = Singleton<DesignData>.Instance.FindBossBuffExp(Singleton<UserInfo>.Instance.CharInfo.CurBossBuff.Level);
        if(Util.AssertIf(bossBuffExp != null, string.Empty) == true)
        {
            this.expMax.text = bossBuffExp.exp.ToString();

            float scale = 0;
            // A zero requirement leaves scale at 0 instead of dividing by zero.
            if(bossBuffExp.exp != 0)
            {
                scale = (float)Singleton<UserInfo>.Instance.CharInfo.CurBossBuff.Exp / (float)bossBuffExp.exp;
            }

            // Only the fill is clamped; the marker below is not.
            this.expBar.fillAmount = Mathf.Clamp01(scale);

            float uiWidth = this.expBar.localSize.x;
            
            // The marker uses the unclamped scale, so it sits at width times scale. 30 of 120 exp
            // on a 400-wide bar places it at x 100, and exp above the requirement pushes it past
            // the bar's end.
            this.expLocator.transform.localPosition = 
                new Vector3(uiWidth * scale, 
                    this.expLocator.transform.localPosition.y, 
                        0);

            this.level.text = "Lv." + Singleton<UserInfo>.Instance.CharInfo.CurBossBuff.Level.ToString();

            string buffEftStr = Util.GetString("2149");

            // Shows only the bonus over 1.0 as a percent. For example, a rate of 1.15 gives 15.
            // The float subtraction lands just under a whole number (14.99998 for 1.15), so it is rounded
            // to hundredths before the int cast truncates; 15.9 still shows as 15.
            float rateResult = Util.GetRate(bossBuffExp.value) - 1.0f;
            float eftPercentValue = rateResult * 100;

            this.eftLabel.text = string.Format(buffEftStr, (int)System.Math.Round(eftPercentValue, 2));
        }




    }


    //////////////////////////////////////////////////////////////////////////////////////////////////
    // Operation Function
    //////////////////////////////////////////////////////////////////////////////////////////////////






}
