/*
 * Texture kinds; CongratulationInfo.ItemTextureType holds one of these values.
 */
namespace Client.Enum
{
    public enum TextureType
    {
        Item, Material, MonPortrait, NpcFace, Loading, Ending
    }
}
