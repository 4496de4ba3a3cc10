// Tutorial groups, named as Common.ETutorialType.
public enum TutorialGroup
{
	Battle,
	Dungeon,
	Shop,
	Forge,
	Skill,
	Tower,
	Chaos,
}
