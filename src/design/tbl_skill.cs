/*
 * A field-only record of a skill's id, name number, level byte and icon string.
 */
namespace design
{
    public class tbl_skill
    {
        public uint id;
        public uint name;
        public byte level;
        public string icon;
    }
}
