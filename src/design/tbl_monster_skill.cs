/*
 * A field-only record of two unsigned values, script and time_or_count.
 */
namespace design
{
    public class tbl_monster_skill
    {
        public uint script;
        public uint time_or_count;
    }
}
