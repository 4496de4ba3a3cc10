// Row of Table/tbl_dungeon; field order = column order (as for every tbl_ row).
using System.Collections.Generic;
namespace design
{
    public class tbl_dungeon
    {
        public uint dungeon_id;
        public byte tier;
        public uint boss_monster_prefab_id;
        public byte box_count;
        public List<uint> dungeon_buff;
    }
}
