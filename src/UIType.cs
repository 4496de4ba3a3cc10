// UI roots; each loads from Resources/UI/<name>.
public enum UIType
{
	MainMenu,
	Equipment,
	TownMessageHandler,
	Dungeon,
	Chaos,
	ChaosLobby,
	ChaosMapRoot,
	ChaosMapSetting,
	ChaosEnchant,
	ChaosMonsterCard,
	ItemOptionChangeResult,
	ItemReinforceResult,
	BoxOpenResult,
	DefeatMessage,
}
