/*
 * Reward screen for a completed chaos run: it formats the ranking points with a sign, then starts
 * the base auto-close timer, and returning hides the panel and moves to the chaos lobby state.
 */
using UnityEngine;

using Client;

public class ChaosRewardCompleteHandler : ChaosRewardHandler
{
    public UILabel rankingPoint;

    public void Init(int point)
    {
        if (point > 0)
        {
            rankingPoint.text = "+" + point.ToString();
        }
        else if (point < 0)
        {
            rankingPoint.text = point.ToString();
        }
        else
        {
            rankingPoint.text = "0";
        }

        Init();
    }

    public override void OnReturn()
    {
        base.OnReturn();
        Singleton<StateManager>.Instance.GotoState(StateID.CHAOS_LOBBY);
    }
}
