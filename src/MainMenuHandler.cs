using UnityEngine;

// The town's main menu bar: name, level, gold and runes, redrawn from UserInfo.
public class MainMenuHandler : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel goldLabel;
	public UILabel runeLabel;

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		UserInfo user = Singleton<UserInfo>.Instance;
		nameLabel.text = user.CharInfo.AccountName;
		levelLabel.text = user.CharInfo.Level.ToString();
		goldLabel.text = user.Gold.ToString();
		runeLabel.text = user.Rune.ToString();
	}
}
