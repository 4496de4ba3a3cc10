// Game states; each but _NONE has a scene of the same name.
public enum StateID
{
	_NONE,
	PATCHER,
	INTRO,
	LOGIN,
	LOBBY,
	OPTION,
	DUNGEON,
	TOWER_BATTLE,
	CHAOS_LOBBY,
	CHAOS_BATTLE,
}
