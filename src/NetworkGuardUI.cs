// Guard shown while waiting on the network; an exit popup hides it until the popup closes.
public class NetworkGuardUI : Singleton<NetworkGuardUI>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	bool shown;
	bool hiddenForExit;

	public bool IsShow() { return shown && !hiddenForExit; }
	public void Show() { shown = true; }
	public void Hide() { shown = false; }
	public void HideForExitPopup() { hiddenForExit = true; }
	public void ShowForExitPopup() { hiddenForExit = false; }
}
