/*
 * Checks the design-data layer against the table resources: the text and XML parsers read raw
 * tables, DesignData's finders return a row for a known key and null for an unknown one,
 * cross-references between tables resolve, and TableReader drops malformed rows. Each test starts
 * from EngineHost.Reset. The last test points GAME_RESOURCES at a temporary folder and restores it
 * in a finally block, so later tests read the real tables again.
 */
using System;
using System.IO;
using Client.Data.Table;
using Client.Enum;
using Common;
using design;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Resets the engine host before returning the DesignData singleton, so finder tests read it
	/// after the same reset every other test starts with.
	/// </summary>
	static DesignData Data()
	{
		EngineHost.Reset();
		return DesignData.Instance;
	}

	[Fact]
	public void TextParserReadsTableWithoutMemoColumns()
	{
		EngineHost.Reset();
		TextParser parser = new TextParser();
		Assert.True(parser.ReadTextTable("Table/tbl_dungeon_buff"));
		// tbl_dungeon_buff gives eight lines and a row count of 1; the last line, index 7, holds
		// "8" in column 0, the same id FindDungeonBuff(8) returns below.
		Assert.Equal(8, parser.GetLineCount());
		Assert.Equal(1, parser.GetRowCount());
		Assert.Equal("8", parser.GetItemValue(7, 0));
	}

	[Fact]
	public void XmlParserAndManagerBaseLoadParamTable()
	{
		EngineHost.Reset();
		XmlParser parser = new XmlParser();
		Assert.True(parser.CreateXmlByString(((TextAsset)Resource.Data.Load("Table/param")).text));
		Assert.Equal("param", parser.Root.Name);
		XmlTable table = new XmlTable();
		Assert.True(table.InitScript("Table/param"));
		Assert.Equal("loadingTextureCount", table.Rows[0].GetAttribute("name"));
		// A path with no resource makes InitScript return false rather than throw.
		Assert.False(new XmlTable().InitScript("Table/NoSuchTable"));
		Assert.Equal(3, ParamData.Instance.loadingTextureCount);
	}

	[Fact]
	public void FindersHitAndMiss()
	{
		DesignData data = Data();
		// Tier 1 ends at dungeon 3 and tier 2 at dungeon 12; a tier with no dungeons, such as 9,
		// gives null. Each finder below is tried with a present key and with a missing one, often
		// 0.
		Assert.Equal(3u, data.FindDungeonLastByTier(1).dungeon_id);
		Assert.Equal(12u, data.FindDungeonLastByTier(2).dungeon_id);
		Assert.Null(data.FindDungeonLastByTier(9));
		Assert.Equal(new uint[] { 2, 0, 6 }, data.FindDungeon(2).dungeon_buff);
		Assert.Null(data.FindDungeon(99));
		Assert.Equal(103u, data.FindMonsterPrefab(3).monster_id);
		Assert.Null(data.FindMonsterPrefab(99));
		Assert.Equal("OgreKing", data.FindMonster(103).object_model);
		Assert.Null(data.FindMonster(3));
		Assert.Equal(110000000u, data.FindBossBuffExp(2).value);
		Assert.Null(data.FindBossBuffExp(0));
		Assert.Equal((byte)ETileEffectType.Inc_Attack, data.FindChaosMapTileRandom(4).tile_effect_type);
		Assert.Null(data.FindChaosMapTileRandom(0));
		Assert.Equal(new[] { 100, 50 }, data.FindItem(101).value_max);
		Assert.Null(data.FindItem(0));
		Assert.Equal(8u, data.FindDungeonBuff(8).id);
		Assert.Null(data.FindDungeonBuff(0));
		Assert.Equal("skill_guard", data.FindSkill(2).icon);
		Assert.Null(data.FindSkill(0));
		Assert.Equal(20000000u, data.DataItemEffect[1].effect_value[0]);
		Assert.False(data.DataItemEffect.ContainsKey(0));
	}

	// Callers index three buff slots, follow a boss through its prefab, and look up item effects.
	[Fact]
	public void TablesReferToRowsThatExist()
	{
		DesignData data = Data();
		foreach (tbl_dungeon d in TableReader.Load<tbl_dungeon>("Table/tbl_dungeon").Values)
		{
			Assert.NotNull(data.FindMonster(data.FindMonsterPrefab(d.boss_monster_prefab_id).monster_id));
			Assert.NotNull(data.FindDungeonLastByTier(d.tier));
			Assert.Equal(3, d.dungeon_buff.Count);
			// A slot value of 0 is an empty slot; any other value must be both a tbl_dungeon_buff
			// row and a BuffGroup member.
			foreach (uint buff in d.dungeon_buff)
				Assert.True(buff == 0 || (data.FindDungeonBuff(buff) != null && System.Enum.IsDefined(typeof(BuffGroup), (int)buff)));
		}
		foreach (tbl_item item in TableReader.Load<tbl_item>("Table/tbl_item").Values)
		{
			Assert.True(System.Enum.IsDefined(typeof(EItemType), (int)item.item_type));
			Assert.True(System.Enum.IsDefined(typeof(EGradeType), (int)item.grade));
			// An effect_id of 0 means the item has no effect row.
			Assert.True(item.effect_id == 0 || data.DataItemEffect.ContainsKey(item.effect_id));
		}
		foreach (tbl_chaos_map_tile_random tile in TableReader.Load<tbl_chaos_map_tile_random>("Table/tbl_chaos_map_tile_random").Values)
			Assert.True(System.Enum.IsDefined(typeof(ETileEffectType), (int)tile.tile_effect_type));
	}

	// An empty cell keeps its column in TextParser, so the values after it stay in theirs.
	[Fact]
	public void BadRowsAreLeftOutAndFirstOfRepeatedKeyKept()
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Fault"));
		// After the header: id 1 is kept; a second id 1 is a repeat; id 2 has an empty icon, id 3
		// level "x", id 4 an extra cell, id 6 an empty name; id 5 is kept. That leaves keys 1 and
		// 5, and name 11 from the first id-1 row.
		File.WriteAllText(Path.Combine(dir, "Fault", "rows.txt"), "~\tid\tname\tlevel\ticon\n\t1\t11\t1\ta\n\t1\t12\t1\tb\n\t2\t13\t1\t\n\t3\t14\tx\tc\n\t4\t15\t1\td\t9\n\t5\t16\t1\te\n\t6\t\t1\tf\n");
		string old = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		Environment.SetEnvironmentVariable("GAME_RESOURCES", dir);
		try
		{
			var rows = TableReader.Load<tbl_skill>("Fault/rows");
			Assert.Equal(new uint[] { 1, 5 }, rows.Keys);
			Assert.Equal(11u, rows[1].name);
			TextParser parser = new TextParser();
			Assert.True(parser.ReadTextTable("Fault/rows") && parser.GetItemValue(6, 2) == "1");
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_RESOURCES", old);
			Directory.Delete(dir, true);
		}
	}
}
