/*
 * A field-only record of a monster's numeric ids, type bytes and model string.
 */
namespace design
{
    public class tbl_monster
    {
        public uint id;
        public uint name;
        public byte attribute_type;
        public string object_model;
        public byte monster_type;
    }
}
