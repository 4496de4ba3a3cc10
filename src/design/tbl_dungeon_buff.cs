/*
 * Row of the tbl_dungeon_buff design table; fields follow its column order.
 */
namespace design
{
    public class tbl_dungeon_buff
    {
        public uint id;
    }
}
