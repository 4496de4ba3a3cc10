/// <summary>
/// Box content kinds: None 0, then Item, TileEffect, Player, Monster.
/// </summary>
public enum ChoasBoxType
{
    None, Item, TileEffect, Player, Monster
}
