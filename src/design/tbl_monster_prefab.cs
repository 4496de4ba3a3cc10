/*
 * A field-only record linking its own id to a monster id.
 */
namespace design
{
    public class tbl_monster_prefab
    {
        public uint id;
        public uint monster_id;
    }
}
