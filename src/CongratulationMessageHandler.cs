/*
 * Shows an NPC congratulation popup. Init chooses how the item icon is loaded based on the message
 * type, and fills in the NPC face, name, message and dialogue. The OK button hides the popup and,
 * when the town message handler exists, asks it to check for further event messages.
 */
using UnityEngine;

using Common;
using Client;
using Client.Enum;
using Client.Structure;

public class CongratulationMessageHandler : MonoBehaviour
{
    public UITexture npcTexture;
    public UILabel npcName;
  
	[SerializeField]
    public UILabel npcMessage;
    public UITexture itemTexture;

    public UILabel dialogue;

    public GameObject okBtn;

    private ContentsMessageType messageType;

    public void Init(ContentsMessageType type, CongratulationInfo data)
    {
        messageType = type;
        // Event and attendance-reward messages load the item icon by texture type and name; plain
        // attendance loads it from a path under Textures/. Any other type leaves the popup
        // unchanged.
        if (type == ContentsMessageType.CongratulationEvent
         || type == ContentsMessageType.AttendanceReward)
        {
            InitNPC(data.NpcName, data.NpcTextureName, data.NpcMessage, data.Message);
            InitItem(data.ItemTextureType, data.ItemTextureName);
        }
        else if (type == ContentsMessageType.Attendance)
        {
            InitNPC(data.NpcName, data.NpcTextureName, data.NpcMessage, data.Message);
            InitItem(data.ItemTextureName);
        }
    }

    private void InitNPC(string npc, string npcTextureName, string message, string itemScript)
    {
        Util.SetUITexture(npcTexture, TextureType.NpcFace, npcTextureName);
        npcTexture.MakePixelPerfect();
        npcName.text = npc;
        // The NPC message is a string key looked up through Util.GetString, while the dialogue
        // text is shown as given.
        npcMessage.text = Util.GetString(message);
        dialogue.text = itemScript;
    }

    private void InitItem(TextureType textureType, string textureName)
    {
        Util.SetUITexture(itemTexture, textureType, textureName);
		Util.SetIconSize(itemTexture, 225);
    }

    private void InitItem(string iconPath)
    {
        Util.SetUITexture(itemTexture, "Textures/" + iconPath);
		Util.SetIconSize(itemTexture, 225);
    }

    public void OnClickOkBtn()
    {
		gameObject.SetActive(false);
		if (Singleton<UIManager>.Instance.GetUIRoot(UIType.TownMessageHandler) != null)
		{
			Singleton<UIManager>.Instance.GetUIRoot<TownMessageHandler>(UIType.TownMessageHandler).CheckEventMessage();
		}
    }
}
