// The design tables (src/Resources/Table/<row type>.txt), each read on first use, and their finders
// (null on a miss).
using System.Collections.Generic;
using design;
using Client.Data.Table;

public class DesignData : Singleton<DesignData>
{
    /// <summary>
    /// Each field stays null until its table is first asked for, then keeps the loaded rows.
    /// </summary>
    Dictionary<uint, tbl_dungeon> m_dungeon;
    Dictionary<uint, tbl_dungeon_buff> m_dungeonBuff;
    Dictionary<uint, tbl_monster_prefab> m_monsterPrefab;
    Dictionary<uint, tbl_monster> m_monster;
    Dictionary<uint, tbl_boss_buff_exp> m_bossBuffExp;
    Dictionary<uint, tbl_chaos_map_tile_random> m_chaosMapTileRandom;
    Dictionary<uint, tbl_item> m_item;
    Dictionary<uint, tbl_item_effect> m_itemEffect;
    Dictionary<uint, tbl_skill> m_skill;

    /// <summary>
    /// Returns the cached table, reading Table/ plus the row type's name on the first call, so
    /// tbl_item comes from Table/tbl_item; a failed read caches an empty table, so it is not read
    /// again.
    /// </summary>
    static Dictionary<uint, T> Table<T>(ref Dictionary<uint, T> rows) where T : new()
    {
        return rows ?? (rows = TableReader.Load<T>("Table/" + typeof(T).Name));
    }

    /// <summary>
    /// Loads the table first when needed; on a miss TryGetValue leaves row at its default.
    /// </summary>
    static T Find<T>(ref Dictionary<uint, T> rows, uint key) where T : class, new()
    {
        T row;
        Table(ref rows).TryGetValue(key, out row);
        return row;
    }

    // Item effects by id.
    public Dictionary<uint, tbl_item_effect> DataItemEffect { get { return Table(ref m_itemEffect); } }

    public tbl_dungeon FindDungeon(uint dungeonId) { return Find(ref m_dungeon, dungeonId); }

    // The tier's last dungeon: the one with the highest id.
    public tbl_dungeon FindDungeonLastByTier(byte tier)
    {
        tbl_dungeon last = null;
        // Scans every dungeon row on each call; null when no row has that tier.
        foreach (tbl_dungeon d in Table(ref m_dungeon).Values)
            if (d.tier == tier && (last == null || d.dungeon_id > last.dungeon_id))
                last = d;
        return last;
    }

    public tbl_dungeon_buff FindDungeonBuff(uint id) { return Find(ref m_dungeonBuff, id); }
    public tbl_monster_prefab FindMonsterPrefab(uint id) { return Find(ref m_monsterPrefab, id); }
    public tbl_monster FindMonster(uint id) { return Find(ref m_monster, id); }
    public tbl_boss_buff_exp FindBossBuffExp(uint level) { return Find(ref m_bossBuffExp, level); }
    public tbl_chaos_map_tile_random FindChaosMapTileRandom(uint id) { return Find(ref m_chaosMapTileRandom, id); }
    public tbl_item FindItem(uint id) { return Find(ref m_item, id); }
    public tbl_skill FindSkill(uint id) { return Find(ref m_skill, id); }
}
