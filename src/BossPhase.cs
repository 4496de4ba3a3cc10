// A boss phase reached in battle.
public class BossPhase
{
    public design.tbl_boss_phase TblData;

    public BossPhase(design.tbl_boss_phase tblData) { TblData = tblData; }
}
