// A monster skill being charged since StartTime (Time.time).
public class MonsterSkill
{
    public design.tbl_monster_skill TblData;
    public float StartTime;

    public MonsterSkill(design.tbl_monster_skill tblData, float startTime) { TblData = tblData; StartTime = startTime; }
}
