using UnityEngine;

// The lobby screen: shows the user's notices one after another.
public class LobbyHandler : MonoBehaviour
{
	public NoticeHandler noticeHandler;

	// Opens the first notice still in UserInfo's list; nothing when the list is empty.
	public void OpenNoticePopup()
	{
		if (Singleton<UserInfo>.Instance.NoticeList.Count > 0)
			noticeHandler.OpenNotice(Singleton<UserInfo>.Instance.NoticeList[0].id);
	}
}
