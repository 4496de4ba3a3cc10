// A skill the player holds (ID 0: an empty slot); its row and name follow from ID.
public class UserSkillInfo
{
    public uint ID;

    public UserSkillInfo(uint id) { ID = id; }

    public design.tbl_skill TblData { get { return Singleton<DesignData>.Instance.FindSkill(ID); } }

    public string SkillName { get { design.tbl_skill t = TblData; return t != null ? Util.GetString(t.name) : string.Empty; } }
}
