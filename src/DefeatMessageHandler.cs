/*
 * Defeat prompt that stores two callbacks. Init must run before either button is clicked, because
 * each click hides the prompt through UIManager and then invokes the stored ok or cancel callback.
 */
using UnityEngine;

public class DefeatMessageHandler : MonoBehaviour {

	public UILabel message;
	public UILabel runeCount;

	private EventDelegate.Callback okBtnCallBack;
	private EventDelegate.Callback cancelCallBack;

	public void Init(string msg, EventDelegate.Callback ok, EventDelegate.Callback cancel)
	{
		message.text = msg;
		okBtnCallBack = ok;
		cancelCallBack = cancel;

		// The label shows the Dungeon_Continue_Rune_Count common value as plain text.
		int stat = Util.GetCommonValue(Common.ECommonValue.Dungeon_Continue_Rune_Count);
		runeCount.text = stat.ToString();
	}

	public void OnClickOkBtn()
	{
		Singleton<UIManager>.Instance.HideUI(UIType.DefeatMessage);
		okBtnCallBack();
	}

	public void OnClickCancelBtn()
	{
		Singleton<UIManager>.Instance.HideUI(UIType.DefeatMessage);
		cancelCallBack();
	}
}
