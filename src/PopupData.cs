using UnityEngine;
using Client.Enum;

// One queued popup: what PopupManager shows and the callbacks of its buttons.
public class PopupData
{
	public string Msg;
	public string Title;
	public string Descript;
	public PopupType Type;
	public VoidDelegate OkBtnDel;
	public VoidDelegate CancelBtnDel;
	public VoidDelegate CloseCallBack;
	public bool UseImage;
	public UIAtlas Atlas;
	public bool UseTextuerImage;
	public TextureType TextureType;
	public string IconName;
	public string OpenScene;
	public GameObject Obj;
}
