// Switches that hold a battle: Time (player touching an action button), Pause (game stopped), Perfect (counter window open).
[System.Flags]
public enum BattleFlag
{
	Time = 1,
	Pause = 2,
	Perfect = 4,
}
