/*
 * Drives the dungeon walk and battle-map loading through EngineHost's simulated frames, clicks and
 * seconds. Dungeon() builds a DungeonTest on map "01" with a camera handler and runs one frame,
 * after which the tests expect a HeroControl child and SctSectorInfo to exist. The tests then
 * click at (50, 15) to start the walk and check monsters, waypoints, animation and heading after
 * set times. The MapLoading tests put a monster on LiveBattle before Init, and that monster
 * decides which map prefab appears.
 */
using UnityEngine;
using Xunit;

public class DungeonTests
{
	/// <summary>
	/// Instantiates a resource and reparents the copy only when a parent is given.
	/// </summary>
	static GameObject Load(string path, Transform parent = null)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(path));
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static DungeonTest Dungeon()
	{
		GameObject cam = new GameObject("Cam");
		DungeonTest dungeon = new GameObject("Dungeon").AddComponent<DungeonTest>();
		dungeon.mapIndex = "01";
		dungeon.camHandler = cam.AddComponent<CameraControlTemp>();
		EngineHost.Frame();
		return dungeon;
	}

	[Fact]
	public void StartWalksTheHeroPastBurstingChestsToTheBoss()
	{
		EngineHost.Reset();
		DungeonTest dungeon = Dungeon();
		HeroControl hero = dungeon.GetComponentInChildren<HeroControl>();
		Transform monsters = dungeon.SctSectorInfo.transform.Find("Monster");
		EngineHost.Click(50, 15);
		EngineHost.Frame();
		Assert.True(hero.AniModel.animation.IsPlaying("Run_Forward"));
		EngineHost.Seconds(3f);
		// At 3 s the first monster is hidden while its Chest_boom child reports activeSelf true;
		// activeSelf ignores the parent, so the burst can be on under a hidden monster.
		Assert.False(monsters.Find("Monster_1").gameObject.activeSelf);
		Assert.True(monsters.Find("Monster_1/Chest_boom").gameObject.activeSelf);
		Assert.True(hero.m_bMove);
		// By 7 s in all, Monster_2 is passed and the hero has stopped within 3 units of the boss,
		// Monster_3.
		EngineHost.Seconds(4f);
		Assert.False(hero.m_bMove);
		Assert.False(monsters.Find("Monster_2").gameObject.activeSelf);
		Assert.True(monsters.Find("Monster_3").gameObject.activeSelf);
		Assert.True(Vector3.Distance(hero.transform.position, monsters.Find("Monster_3").position) < 3f);
		Assert.True(hero.AniModel.animation.IsPlaying("Idle_01"));
	}

	[Fact]
	public void LoopWalkHidesTheBossAndStartsOverFromTheStartPoint()
	{
		EngineHost.Reset();
		DungeonTest dungeon = Dungeon();
		dungeon.isLoop = true;
		HeroControl hero = dungeon.GetComponentInChildren<HeroControl>();
		EngineHost.Click(50, 15);
		EngineHost.Seconds(8f);
		Assert.False(dungeon.SctSectorInfo.transform.Find("Monster/Monster_3").gameObject.activeSelf);
		Assert.True(hero.m_bMove);
		// With isLoop, the boss is hidden and the walk restarts on two waypoints, one fewer than
		// the three GetWayPoint lists in the sector test, with the hero back below z 35.
		Assert.Equal(2, hero.WayPointList.Count);
		Assert.True(hero.transform.position.z < 35f);
	}

	[Fact]
	public void SectorInitTakesTheDungeonBoxCountAndPutsTheBossLast()
	{
		EngineHost.Reset();
		// Dungeon 1 goes on LiveChar before Init, since Init is expected to take its box count
		// from the current dungeon.
		Singleton<UserInfo>.Instance.LiveChar.Dungeon = Singleton<DesignData>.Instance.FindDungeon(1);
		EsSectorInfo sector = Load("Dungeon/Dungeon_01/01").GetComponent<EsSectorInfo>();
		sector.Init();
		Transform monsters = sector.transform.Find("Monster");
		Assert.Equal(EsDungeonCollideEvent.eColliderType.MONSTER_BATTALE, monsters.Find("Monster_2").GetComponent<EsDungeonCollideEvent>().CollideType);
		Assert.Equal(EsDungeonCollideEvent.eColliderType.BOSS, monsters.Find("Monster_3").GetComponent<EsDungeonCollideEvent>().CollideType);
		Assert.Equal(new[] { "Point01", "Point02", "Monster_3" }, sector.GetWayPoint().ConvertAll(t => t.name).ToArray());
		Assert.False(sector.transform.Find("Point01").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void CollideEventsWaitForTheDungeonStateAndTheWalkEndsOnItsLastHeading()
	{
		EngineHost.Reset();
		// In LOBBY rather than the dungeon state, collide events wait: Monster_1 is still active
		// at 3 s, where the first test found it hidden.
		Singleton<StateManager>.Instance.GotoState(StateID.LOBBY);
		EngineHost.Frames(2);
		DungeonTest dungeon = Dungeon();
		dungeon.SctSectorInfo.transform.Find("Monster/Monster_3").position = new Vector3(40, 0, 20);
		EngineHost.Click(50, 15);
		EngineHost.Seconds(3f);
		Assert.True(dungeon.SctSectorInfo.transform.Find("Monster/Monster_1").gameObject.activeSelf);
		EngineHost.Seconds(5f);
		// With the boss moved to (40, 0, 20), the hero's yaw after 8 s must equal 90 when both are
		// rounded to one decimal place.
		Assert.Equal(90f, dungeon.GetComponentInChildren<HeroControl>().transform.eulerAngles.y, 1);
	}

	[Fact]
	public void MapLoadingPicksTheBossMapAddsTheTowerBackgroundAndKeepsItsMap()
	{
		EngineHost.Reset();
		Singleton<StateManager>.Instance.GotoState(StateID.TOWER_BATTLE);
		EngineHost.Frames(2);
		Singleton<UserInfo>.Instance.LiveBattle.TblMonster = Singleton<DesignData>.Instance.FindMonster(103);
		MapLoading loading = new GameObject("Battle").AddComponent<MapLoading>();
		// The lightmaps are emptied first, so a count of 2 can come only from Init: one entry with
		// a far lightmap and one without.
		LightmapSettings.lightmaps = new LightmapData[0];
		loading.Init();
		Assert.NotNull(loading.transform.Find("BATTLE_01(Clone)"));
		Assert.NotNull(loading.transform.Find("TowerBattle_BG(Clone)"));
		Assert.Equal(2, LightmapSettings.lightmaps.Length);
		Assert.NotNull(LightmapSettings.lightmaps[0].lightmapFar);
		Assert.Null(LightmapSettings.lightmaps[1].lightmapFar);
		Singleton<UserInfo>.Instance.LiveBattle.TblMonster = Singleton<DesignData>.Instance.FindMonster(101);
		// A second Init with monster 101 still leaves two children, so the first map and its
		// background are kept rather than swapped.
		loading.Init();
		Assert.Equal(2, loading.transform.childCount);
	}

	[Fact]
	public void SkillLightDimsTheMapAndTheResetBringsItBack()
	{
		EngineHost.Reset();
		Singleton<UserInfo>.Instance.LiveBattle.TblMonster = Singleton<DesignData>.Instance.FindMonster(101);
		MapLoading loading = new GameObject("Battle").AddComponent<MapLoading>();
		loading.Init();
		Transform map = loading.transform.GetChild(0);
		// Monster 101 gives one of BATTLE_02, BATTLE_03 or BATTLE_04.
		Assert.Matches("BATTLE_0[234]", map.name);
		Material mat = map.Find("Ground").GetComponent<MeshRenderer>().material;
		loading.SetSkillLight();
		EngineHost.Seconds(0.6f);
		Assert.Equal(0.1f, mat.GetFloat("_LightMul"), 3);
		Assert.False(map.Find("Plane002").gameObject.activeSelf);
		loading.ResetSkillLight();
		EngineHost.Seconds(0.6f);
		Assert.Equal(1.8f, mat.GetFloat("_LightMul"), 3);
		Assert.True(map.Find("Plane002").gameObject.activeSelf);
		loading.Hide();
		// Unity destroys objects at the end of the frame, so one frame runs before the child count
		// can read 0.
		EngineHost.Frame();
		Assert.Equal(0, loading.transform.childCount);
	}
}
