/// <summary>
/// Box kinds: Gold is 0, Potion 1 and Item 2.
/// </summary>
public enum EBoxType
{
    Gold, Potion, Item
}
