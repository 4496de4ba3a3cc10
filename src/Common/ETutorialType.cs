/*
 * Tutorial kinds, numbered from Battle, 0, up to Chaos, 6.
 */
namespace Common
{
    public enum ETutorialType
    {
        Battle, Dungeon, Shop, Forge, Skill, Tower, Chaos
    }
}
