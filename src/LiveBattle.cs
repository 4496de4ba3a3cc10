using System.Collections.Generic;

// The current battle: the monster fought and the boss phases whose messages wait to be shown.
public class LiveBattle
{
	public design.tbl_monster TblMonster;
	public List<BossPhase> PhaseGroupJob;

	// Drops the phase whose message is on screen.
	public void SkipMessage()
	{
		if (PhaseGroupJob != null && PhaseGroupJob.Count > 0)
			PhaseGroupJob.RemoveAt(0);
	}

	public BossPhase GetPhase()
	{
		return PhaseGroupJob != null && PhaseGroupJob.Count > 0 ? PhaseGroupJob[0] : null;
	}
}
