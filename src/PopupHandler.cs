/*
 * Drives a generic popup with a message, OK and cancel buttons and an optional icon from either a
 * sprite atlas or a texture. Each button click closes the popup through the popup manager first,
 * then runs whichever callback the caller assigned.
 */
using UnityEngine;


using Client.Enum;

public class PopupHandler : MonoBehaviour
{
	public UILabel message;

	public GameObject okBtn;
	public UIEventTrigger okBtnTrigger;

	public GameObject cancelBtn;
	public UIEventTrigger cancelBtnTrigger;

	public GameObject imageIconRoot;

	public UISprite iconBackground;
	public UISprite icon;
	public UITexture iconTexture;

	public VoidDelegate okBtnDel;
	public VoidDelegate cancelBtnDel;

	public void Init()
	{
	}

	public void UseOneButton()
	{
		// Moves OK to x = 0 in world space and hides cancel, for single-choice popups.
		Vector3 pos = okBtn.transform.position;
		pos.x = 0f;
		okBtn.transform.position = pos;

		cancelBtn.SetActive(false);
	}

	public void ShowIcon(UIAtlas atlas, string iconName)
	{
		// Sprite and texture icons are exclusive: each Show method enables the root and hides the
		// other one.
		imageIconRoot.SetActive(true);
		iconTexture.gameObject.SetActive(false);

		icon.atlas			= atlas;		
		icon.spriteName		= iconName;

		icon.MakePixelPerfect();
	}

	public void ShowTextureIcon(TextureType textureType, string iconName)
	{
		imageIconRoot.SetActive(true);
		icon.gameObject.SetActive(false);

		Util.SetUITexture(iconTexture, textureType, iconName);

		iconTexture.MakePixelPerfect();
	}

	public void ShowIconBackGround()
	{
		iconBackground.gameObject.SetActive(true);
	}

	public void OnClickOkBtn()
	{
		Singleton<PopupManager>.Instance.ClosePopup();

		// A null delegate means the click only closes the popup.
		if (okBtnDel != null)
		{
			okBtnDel();
		}
	}

	public void OnclickCancelBtn()
	{
		Singleton<PopupManager>.Instance.ClosePopup();

		if (cancelBtnDel != null)
		{
			cancelBtnDel();
		}
	}
}
