/*
 * Shows a signed ranking-point change on the chaos defeat screen, and on the town button steps the
 * state manager back and hides the panel.
 */
using UnityEngine;

using Client;

public class ChaosDefeatGuideHandler : MonoBehaviour
{
    public UILabel rankingPoint;

    public void Init(int point)
    {
        if (point > 0)
        {
            rankingPoint.text = "+" + point;
        }
        else if (point < 0)
        {
            rankingPoint.text = point.ToString();
        }
        else
        {
            rankingPoint.text = "0";
        }
    }

    public void OnClickTown()
    {
        Singleton<StateManager>.Instance.BackState();
        this.gameObject.SetActive(false);
    }
}
