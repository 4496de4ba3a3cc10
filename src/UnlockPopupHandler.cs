// System popup for unlocks, learnt skills and elixirs: a title, an item name, a text and an icon.
public class UnlockPopupHandler : PopupHandler
{
	public UILabel title;
	public UILabel itemName;
	public UILabel context;

	public void SetIcon(UIAtlas atlas, string iconName)
	{
		ShowIcon(atlas, iconName);
	}

	public void OnClickCancelBtn()
	{
		OnclickCancelBtn();
	}
}
