/*
 * Row of the tbl_boss_buff_exp design table; fields follow its column order.
 */
namespace design
{
    public class tbl_boss_buff_exp
    {
        public uint level;
        public uint exp;
        public uint value;
    }
}
