/*
 * Shows one lobby notice popup at a time from the user's notice list, in the user's language, with
 * an optional downloaded image and a link. Closing it records the notice, drops the list's first
 * entry and returns control to the lobby handler's notice popup routine.
 */
using Client.Enum;
using UnityEngine;

public class NoticeHandler : MonoBehaviour
{
	public GameObject openMaketBtnObj;

	public LobbyHandler lobbyHandler;
	public UILabel noticeTitle;
	public UITexture noticeTexture;
	public UILabel message;
	public UITable table;

	public UIToggle dayToggle;

	/// <summary>
	/// Id of the notice last passed to OpenNotice; the click and close handlers look the notice up
	/// again by this id.
	/// </summary>
	uint noticeID;

	public void OpenNotice(uint id)
	{
		noticeID = id;

		foreach (game.tbl_notice item in Singleton<UserInfo>.Instance.NoticeList)
		{
			if (item.id == id)
			{
				gameObject.SetActive(true);
				openMaketBtnObj.SetActive(false);

				// The title carries the number of notices still in the list, e.g. "Event (3)" when
				// three remain.
				noticeTitle.text = string.Format("{0} ({1})", item.title[(int)Singleton<UserInfo>.Instance.Language], Singleton<UserInfo>.Instance.NoticeList.Count);

				// A null or empty body hides the label so the table lays out no blank row.
				if ((item.body[(int)Singleton<UserInfo>.Instance.Language] == null) || (item.body[(int)Singleton<UserInfo>.Instance.Language].Length == 0))
				{
					message.gameObject.SetActive(false);
				}
				else
				{
					message.text = item.body[(int)Singleton<UserInfo>.Instance.Language];
					message.gameObject.SetActive(true);
				}	

				if ((item.image_url[(int)Singleton<UserInfo>.Instance.Language] == null) || (item.image_url[(int)Singleton<UserInfo>.Instance.Language].Length == 0))
				{
					noticeTexture.gameObject.SetActive(false);
				}
				else
				{
					// The image arrives asynchronously; OnLoadTexture then resizes it and lays the
					// table out again.
					Util.SetUITextureDownload(noticeTexture, item.image_url[(int)Singleton<UserInfo>.Instance.Language], OnLoadTexture);
					noticeTexture.gameObject.SetActive(true);
				}

				table.Reposition();
			}
		}
	}

	public void OnLoadTexture(object sender)
	{
		if (sender != null)
		{
			UITexture sendUITexture = sender as UITexture;
			if(sendUITexture != null){
				sendUITexture.MakePixelPerfect();
			}
		}

		table.Reposition();
	}

	public void OnClickTexture()
	{
		foreach (game.tbl_notice item in Singleton<UserInfo>.Instance.NoticeList)
		{
			if (item.id == noticeID)
			{
				// The link uses the same language index as the title and body.
				Application.OpenURL(item.url_link[(int)Singleton<UserInfo>.Instance.Language]);
			}
		}
	}

	public void OnClickOpenMarketBtn()
	{
		foreach (game.tbl_notice item in Singleton<UserInfo>.Instance.NoticeList)
		{
			if (item.id == noticeID)
			{
				Application.OpenURL(item.url_link[(int)Singleton<UserInfo>.Instance.Language]);
			}
		}
	}

	public void OnClickCloseBtn()
	{
		// Records the closed notice with the toggle's value before the list shrinks.
		Singleton<UserInfo>.Instance.SetNotice(noticeID, dayToggle.value);

		if (Util.AssertIf(Singleton<UserInfo>.Instance.NoticeList.Count > 0, string.Empty))
		{
			// Drops the list's first entry, so the next title shows a count one lower.
			Singleton<UserInfo>.Instance.NoticeList.RemoveAt(0);
		}

		gameObject.SetActive(false);
		lobbyHandler.OpenNoticePopup();
	}
}
