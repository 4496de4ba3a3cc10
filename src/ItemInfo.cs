// An item the player holds: its design row and name follow from ItemID.
public class ItemInfo
{
    public uint ItemID;

    public ItemInfo(uint itemId) { ItemID = itemId; }

    public design.tbl_item TblData { get { return Singleton<DesignData>.Instance.FindItem(ItemID); } }

    public string ItemName { get { design.tbl_item t = TblData; return t != null ? Util.GetString(t.name) : string.Empty; } }
}
