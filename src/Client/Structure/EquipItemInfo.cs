/*
 * An equipment item with enchant exp, an equipped flag, and main and sub options; its exp rate and
 * type come from its design row.
 */
using System.Collections.Generic;

namespace Client.Structure
{
    public class EquipItemInfo : ItemInfo
    {
        public uint Exp;
        public bool IsEquiped;
        public List<MainOpt> MainOptList = new List<MainOpt>();
        public List<SubOpt> SubOptList = new List<SubOpt>();

        public EquipItemInfo(uint itemId) : base(itemId) { }

        /// <summary>
        /// Exp 50 with enchant_exp_max 200 gives 0.25; a zero max gives 1.
        /// </summary>
        public float ExpRate { get { design.tbl_item t = TblData; return t.enchant_exp_max == 0 ? 1f : (float)Exp / t.enchant_exp_max; } }
        public Common.EItemType ItemType { get { design.tbl_item t = TblData; return t != null ? (Common.EItemType)t.item_type : 0; } }
    }
}
