/*
 * Row of the tbl_chaos_map_tile_random design table; fields follow its column order.
 */
namespace design
{
    public class tbl_chaos_map_tile_random
    {
        public uint id;
        public byte tile_effect_type;
        public uint value;
    }
}
