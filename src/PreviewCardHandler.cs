using UnityEngine;
using Client.Structure;

// One card of the reward preview: the item face, the card back and the tweens CardPreviewUI plays; lastPosX is its place in the row.
public class PreviewCardHandler : MonoBehaviour
{
	public GameObject itemInfoRoot;
	public UILabel itemName;
	public UITexture itemIcon;
	public UISprite backGround;
	public TweenPosition tweenPos;
	public TweenRotation tweenRot;
	public float lastPosX;

	public void Init(RewardItemInfoBase item)
	{
		lastPosX = transform.localPosition.x;
		itemName.text = item.ItemName;
		Util.SetUITexture(itemIcon, item.ID);
		itemInfoRoot.SetActive(true);
		backGround.gameObject.SetActive(false);
	}
}
