// The chaos lobby: shows the map setting or the enchant screen and remembers where to go back to.
public class ChaosLobbyHandler : UnityEngine.MonoBehaviour
{
	public ChaosLobbyStatus Status { get; private set; }

	ChaosLobbyStatus prevStatus;

	// isBack: returning to the screen before, so it is not remembered as the one to go back to.
	public void ChangeStatus(ChaosLobbyStatus status, bool isBack)
	{
		if (!isBack)
			prevStatus = Status;
		Status = status;
		UIManager ui = Singleton<UIManager>.Instance;
		if (status == ChaosLobbyStatus.Enchant)
		{
			ui.HideUI(UIType.ChaosMapSetting);
			ui.ShowUI(UIType.ChaosEnchant);
			ui.GetUIRoot<ChaosEnchantHandler>(UIType.ChaosEnchant).Init();
		}
		else
		{
			ui.HideUI(UIType.ChaosEnchant);
			ui.ShowUI(UIType.ChaosMapSetting);
		}
	}

	public void OnClickBackBtn()
	{
		ChangeStatus(prevStatus, true);
	}
}
