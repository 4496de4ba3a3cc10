/*
 * Checks GameSystemUtil's parsing and sprite helpers, ObjectUtil.CopyData, and which objects stay
 * alive across a scene load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilTests
{
	[Fact]
	public void TokenParseDropsSpacesAndATrailingEmptyToken()
	{
		// Spaces are removed even inside a token, so " b c" becomes "bc"; an empty token in the
		// middle is kept but the trailing one is dropped.
		Assert.Equal(new[] { "a", "bc", "", "d" }, GameSystemUtil.TokenParse("a, b c,,d,"));
	}

	[Fact]
	public void ParseAsEnumFallsBackToDefaultOnUnknownOrMiscasedNames()
	{
		Assert.Equal(GESTURE_DIR.LEFT, GameSystemUtil.ParseAsEnum<GESTURE_DIR>("LEFT"));
		// Names must match case exactly; "left" and an empty string both give NONE.
		Assert.Equal(GESTURE_DIR.NONE, GameSystemUtil.ParseAsEnum<GESTURE_DIR>("left"));
		Assert.Equal(GESTURE_DIR.NONE, GameSystemUtil.ParseAsEnum<GESTURE_DIR>(""));
	}

	[Fact]
	public void AtlasChangeSetsTheNameAndReportsOneTheAtlasLacks()
	{
		EngineHost.Reset();
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "icon_item_weapon" });
		UISprite sprite = new GameObject("Icon").AddComponent<UISprite>();
		sprite.atlas = atlas;
		// A sprite the atlas has logs nothing; a missing one is still set as the sprite name and
		// logs exactly one line.
		GameSystemUtil.AtlasChange(sprite, "icon_item_weapon", true);
		Assert.Empty(EngineHost.Logs);
		GameSystemUtil.AtlasChange(sprite, "icon_item_armor", true);
		Assert.Equal("icon_item_armor", sprite.spriteName);
		Assert.Single(EngineHost.Logs);
	}

	[Fact]
	public void CopyDataGivesAnIndependentDeepCopy()
	{
		Dictionary<string, List<int>> src = new Dictionary<string, List<int>> { { "a", new List<int> { 1, 2 } } };
		Dictionary<string, List<int>> copy = ObjectUtil.CopyData<Dictionary<string, List<int>>>(src);
		// Changing the copy's inner list leaves the source list as it was.
		copy["a"].Add(3);
		Assert.Equal(new[] { 1, 2 }, src["a"]);
		Assert.Equal(new[] { 1, 2, 3 }, copy["a"]);
	}

	[Fact]
	public void ServerHeroAndKeeperSurviveASceneLoadAndTheRestGoes()
	{
		EngineHost.Reset();
		CustomServer server = new GameObject("Server").AddComponent<CustomServer>();
		server.server = "10.0.0.5";
		GameObject hero = new GameObject("Hero", typeof(HeroMain));
		GameObject keeper = new GameObject("Keeper", typeof(DonDestory));
		GameObject scenery = new GameObject("Scenery");
		EngineHost.Frame();
		Application.LoadLevel("Town");
		EngineHost.Frame();
		// A destroyed Unity object compares equal to null, so the scenery is gone while the
		// HeroMain and DonDestory objects remain.
		Assert.True(hero && keeper && scenery == null);
		// The singleton returns the CustomServer built here, with its server address kept after
		// the load.
		Assert.Equal("10.0.0.5", Singleton<CustomServer>.Instance.server);
	}
}
