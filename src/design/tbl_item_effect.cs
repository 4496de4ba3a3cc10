/*
 * Row of the tbl_item_effect design table; fields follow its column order.
 */
using System.Collections.Generic;
namespace design
{
    public class tbl_item_effect
    {
        public uint id;
        public List<uint> effect_value;
    }
}
