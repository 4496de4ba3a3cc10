// What a congratulation message shows: NPC (NpcMessage is a string id), dialogue and item image.
public class CongratulationInfo
{
    public string NpcName;
    public string NpcTextureName;
    public string NpcMessage;
    public string Message;
    public Client.Enum.TextureType ItemTextureType;
    public string ItemTextureName;
}
