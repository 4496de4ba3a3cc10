/*
 * Refreshes a monster card capacity display. The current count is the size of ChaosData's card
 * dictionary, the maximum comes from the common values table, and the bar shows their ratio.
 */
using UnityEngine;

using Common;

public class ChaosCardCountHandler : MonoBehaviour {
	//////////////////////////////////////////////////////////////////////////////////////////////////
	// Member
	//////////////////////////////////////////////////////////////////////////////////////////////////
    public UILabel curCountLabel;
    public UILabel maxCountLabel;
    public UISprite barSprite;

	//////////////////////////////////////////////////////////////////////////////////////////////////
	// Constructor & Destructor & InitializeObserver
	//////////////////////////////////////////////////////////////////////////////////////////////////




	//////////////////////////////////////////////////////////////////////////////////////////////////
	// Operation Function
	//////////////////////////////////////////////////////////////////////////////////////////////////
    public void Refresh()
    {
        int maxCount = Util.GetCommonValue(ECommonValue.Inventory_Monster_Card_MaxCount);
        int curCount = Singleton<ChaosData>.Instance.MonsterCardDict.Count;

        this.curCountLabel.text = curCount.ToString();
        this.maxCountLabel.text = "/" + maxCount.ToString();

        // Clamped so an over-full inventory shows a full bar: 30 cards of 50 gives 0.6, and 60 of
        // 50 gives 1.
        float scale = Mathf.Clamp01((float)curCount / (float)maxCount);
        this.barSprite.fillAmount = scale;

    }


}
