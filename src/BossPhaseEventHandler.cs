/*
 * Switches one panel between two views: a boss phase message, with the boss portrait, name, event
 * text and background, and a monster skill view, with skill text and a charge gauge. Each Init
 * overload sets the same seven objects to opposite states, so whichever was called last decides
 * what shows. The skip handler only works in the phase view, and it uses the background anchor's
 * active state to tell the views apart.
 */
using UnityEngine;
using Client;
using Client.Enum;
using Client.Structure;

public class BossPhaseEventHandler : MonoBehaviour
{
    /// <summary> ボスの顔 </summary>
    public UITexture bossIcon;
    /// <summary> ボスの名前 </summary>
    public UILabel bossName;
    /// <summary> ボスメッセージ </summary>
    public UILabel bossMessage;
    /// <summary> スキルメッセージ </summary>
    public UILabel skillMessage;
    /// <summary> スキルゲージ </summary>
    public UISprite skillGauage;
    /// <summary> ゲージBGオブジェクト </summary>
    public UISprite skillGauageBG;
    /// <summary> 背景アンカー </summary>
    public GameObject bgAnchor;

    /// <summary>
    /// 現在のフェーズ
    /// </summary>
    private BossPhase curPhase;

    /// <summary>
    /// The portrait and name come from the live battle's monster table, so they stay the same
    /// across phases; only the message text comes from the phase data.
    /// </summary>
    public void Init(BossPhase phase)
    {
        curPhase = phase;
        Util.SetUITexture(bossIcon, TextureType.MonPortrait, Singleton<UserInfo>.Instance.LiveBattle.TblMonster.object_model);
        bossName.text = Util.GetString(Singleton<UserInfo>.Instance.LiveBattle.TblMonster.name);
        bossMessage.text = Util.GetString(phase.TblData.event_description);

        bossIcon.gameObject.SetActive(true);
        bossName.gameObject.SetActive(true);
        bossMessage.gameObject.SetActive(true);

        skillMessage.gameObject.SetActive(false);
        skillGauage.gameObject.SetActive(false);
        skillGauageBG.gameObject.SetActive(false);
        bgAnchor.SetActive(true);
    }

    /// <summary>
    /// スキル表示の初期化
    /// </summary>
    public void Init(MonsterSkill monsterSkill)
    {
        // A script id of 0 means the skill has no text, so the label is cleared instead of looked
        // up.
        if(monsterSkill.TblData.script == 0)
        {
            skillMessage.text = string.Empty;
        }
        else
        {
            skillMessage.text = Util.GetString(monsterSkill.TblData.script);
        }

        float CHARGE_TIME = Util.GetSec(monsterSkill.TblData.time_or_count);
        // The fill is the time since the skill started divided by its charge time. A skill started
        // 1.5 seconds ago with a 3 second charge shows 0.5. This class sets the value only once.
        skillGauage.fillAmount = (Time.time - monsterSkill.StartTime) / CHARGE_TIME;

        bossIcon.gameObject.SetActive(false);
        bossName.gameObject.SetActive(false);
        bossMessage.gameObject.SetActive(false);

        skillMessage.gameObject.SetActive(true);
        skillGauage.gameObject.SetActive(true);
        skillGauageBG.gameObject.SetActive(true);
        bgAnchor.SetActive(false);
    }

    /// <summary>
    /// スキップボタン
    /// </summary>
    public void OnClickSkip()
    {
        // Only Init(BossPhase) turns bgAnchor on, so a click during the skill view does nothing.
        if(bgAnchor.activeSelf && gameObject.activeSelf)
        {
            Singleton<UserInfo>.Instance.LiveBattle.SkipMessage();

            // カメラ回転終了タイミングはここ
            if(Singleton<UIManager>.Instance.GetUIRoot(UIType.Dungeon) != null
               && Singleton<UserInfo>.Instance.LiveBattle.PhaseGroupJob != null)
            {
                BossPhase bossPhase = Singleton<UserInfo>.Instance.LiveBattle.GetPhase();
                if(bossPhase != null)
                {
                    
                    // Only phases 2 and 3 stop the phase camera.
                    if(bossPhase.TblData.phase_no == 2
                       || bossPhase.TblData.phase_no == 3)
                    {
                        Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>(UIType.Dungeon).StopPhaseCam(true);
                    }
                }
            }
        }
    }
}
