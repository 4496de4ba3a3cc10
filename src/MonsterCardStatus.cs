/// <summary>
/// Card states; the map setting list uses InList, InListEquipped and SeletedInList.
/// </summary>
public enum MonsterCardStatus
{
    Normal, InList, InListEquipped, SeletedInList, Dragging, ReleaseInTile, SeletedInMap, MoveReady, MoveReadyDummy, EnchantReady, Enchant, EnchantSeleted, EnchantTarget, Reward, SetCardDirection
}
