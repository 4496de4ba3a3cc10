// Tutorial groups, named as Common.ETutorialType.
public enum TutorialGroup
{
	Forge,
	Tower,
	Chaos,
}
