/*
 * Shows one face-down reward card that flips open to reveal its item. Init stores the reward and
 * resets the card so only the back shows, with both tweens stopped. A click calls StartRotation,
 * which tells the manager the opening has begun and plays the rotation and scale tweens from their
 * start. OnRotationFinish fills the front from the stored reward, shows the highlight and labels,
 * and reports the card to the manager; DiableHilight later hides the highlight and plays the scale
 * tween backward.
 */
using UnityEngine;

using Client.Structure;

public class Card : MonoBehaviour {

    public UISprite CardBack;
    public UITexture IconTexture;
    public UISprite Hilight;
    public UILabel Title;
    public UILabel Dick;

    public TweenScale tweenScale;
    public TweenRotation tweenRot;
    public BoxCollider boxCol;

    public CardSelectHandler manager;

    /// <summary>
    /// Set only by Init; SetItemInfo reads it, so Init must run before the card is opened.
    /// </summary>
    private RewardItemInfoBase itemInfo;

    public bool isOpened { get; set; }

    public void Init(RewardItemInfoBase info)
    {
        itemInfo = info;

        CardBack.gameObject.SetActive(true);
        IconTexture.gameObject.SetActive(false);
        Hilight.gameObject.SetActive(false);
        Title.gameObject.SetActive(false);
        Dick.gameObject.SetActive(false);
        boxCol.enabled = true;

        tweenScale.enabled = false;
        tweenRot.enabled = false;

        isOpened = false;
    }

    public void StartRotation()
    {
        manager.OnCardOpenStart();

        tweenRot.enabled = true;
        // Resetting before PlayForward makes the flip restart from its first frame even if this
        // card was opened before.
        tweenRot.ResetToBeginning();
        tweenRot.PlayForward();

        tweenScale.enabled = true;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    public void OnClickSelectCard()
    {
        StartRotation();
    }

    /// <summary>
    /// The front is filled before the manager is told.
    /// </summary>
    public void OnRotationFinish()
    {
        SetItemInfo();

        Hilight.gameObject.SetActive(true);
        Title.gameObject.SetActive(true);
        Dick.gameObject.SetActive(true);
        manager.OnCardRotationFinish(this);
        // Set after OnCardRotationFinish, so during that call the manager still sees this card
        // with isOpened false.
        isOpened = true;
    }

    public void DiableHilight()
    {
        Hilight.gameObject.SetActive(false);
        tweenScale.PlayReverse();
    }

    /// <summary>
    /// 아이템의 이름과 갯수 단위 및 아이콘 표시
    /// </summary>
    private void SetItemInfo()
    {
        IconTexture.gameObject.SetActive(true);

        // Forge rewards get a fixed title string and the blueprint icon, and Dick shows the item
        // name instead of a count.
        if (itemInfo.ObjectType == global::Common.EObjectType.Forge)
        {
            Title.text = Util.GetString("2092");
            Util.SetUITexture(IconTexture, Client.Enum.TextureType.Material, "Icon_blueprint");//   블루프린트 아이콘으로 (블러드레인 아이콘 참고)
            Dick.text = itemInfo.ItemName;
        }
        else
        {
            Util.SetUITexture(IconTexture, itemInfo.ID);
            Title.text = itemInfo.ItemName;
            
            // A count of 3 shows "X 3"; a count of 0 leaves Dick empty instead of showing "X 0".
            if (itemInfo.Count != 0)
            {
                Dick.text = "X " + itemInfo.Count.ToString();
            }
            else
            {
                Dick.text = string.Empty;
            }
        }

        Util.SetIconSize(IconTexture, 170);//   모든 이미지 사이즈 통일
        // The back is hidden only after the icon, title and size are set.
        CardBack.gameObject.SetActive(false);
    }
}
