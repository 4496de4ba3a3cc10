/*
 * Row of the tbl_item design table, looked up by id; item_type, read as EItemType, picks the
 * texture folder that holds icon.
 */
using System.Collections.Generic;
namespace design
{
    public class tbl_item
    {
        public uint id;
        public uint name;
        public byte item_type;
        public string icon;
        public byte grade;
        public byte tier;
        public uint enchant_exp_max;
        public List<int> value_max;
        public uint effect_id;
        public uint effect_time;
        public uint detail;
    }
}
