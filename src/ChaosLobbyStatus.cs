// Which screen the chaos lobby shows.
public enum ChaosLobbyStatus
{
	MapSetting,
	Enchant,
}
