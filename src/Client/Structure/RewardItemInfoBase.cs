// One rewarded object: ID is an item id, Count how many.
namespace Client.Structure
{
    public class RewardItemInfoBase
    {
        public Common.EObjectType ObjectType;
        public uint ID;
        public uint Count;

        public RewardItemInfoBase(Common.EObjectType type, uint id, uint count) { ObjectType = type; ID = id; Count = count; }

        public string ItemName { get { design.tbl_item t = Singleton<DesignData>.Instance.FindItem(ID); return t != null ? Util.GetString(t.name) : string.Empty; } }
    }
}
