/*
 * Popup kinds, numbered from OneBtn, 0, up to ElixarUse, 5.
 */
namespace Client.Enum
{
    public enum PopupType
    {
        OneBtn, TwoBtn, LearnSkill, ForgeUnlock, TowerUnlock, ElixarUse
    }
}
