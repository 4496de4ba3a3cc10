using System.Collections.Generic;
using UnityEngine;

// Town event messages: each check shows the next waiting one in the congratulation popup.
public class TownMessageHandler : MonoBehaviour
{
	public CongratulationMessageHandler congratulation;
	public List<KeyValuePair<ContentsMessageType, CongratulationInfo>> eventMessages = new List<KeyValuePair<ContentsMessageType, CongratulationInfo>>();

	public void CheckEventMessage()
	{
		if (eventMessages.Count == 0)
			return;
		KeyValuePair<ContentsMessageType, CongratulationInfo> next = eventMessages[0];
		eventMessages.RemoveAt(0);
		congratulation.gameObject.SetActive(true);
		congratulation.Init(next.Key, next.Value);
	}
}
