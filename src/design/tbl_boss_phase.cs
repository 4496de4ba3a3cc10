/*
 * Row of the tbl_boss_phase design table; fields follow its column order.
 */
namespace design
{
    public class tbl_boss_phase
    {
        public byte phase_no;
        public uint event_description;
    }
}
