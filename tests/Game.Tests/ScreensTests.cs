/*
 * Drives the game's UI screens through UIManager, StateManager and EngineHost: chaos map card
 * placement, enchanting, inventory paging, dungeon battle timing, rewards, the HP bar, card
 * previews and lobby notices. Wire builds a handler whose public object references are filled by
 * reflection, so a screen can run without a prefab. Dungeon enters the dungeon state and returns
 * its battle UI, and Card registers a monster card in ChaosData before a screen reads the cards.
 * Every test begins with EngineHost.Reset and reads the shared UIManager and UserInfo through
 * Singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Client.Data.Chaos;
using Client.Structure;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	static UIManager UI { get { return Singleton<UIManager>.Instance; } }
	static UserInfo User { get { return Singleton<UserInfo>.Instance; } }

	// The handler on a new object, each unset component/object field (and component list, 3 long) on a child of its own.
	static T Wire<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// AddComponent on an inactive object holds back Awake until activation, so the handler
		// first wakes up after all its fields are wired.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		// Only public instance fields are filled; private serialized fields keep whatever the
		// component sets itself.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			// A field that already holds a value is kept; only null references get a new child.
			if (Part(t) && v == null)
				f.SetValue(c, Child(go, f.Name, t));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Part(t.GetGenericArguments()[0]) && t.GetGenericArguments()[0] != typeof(GameObject) && (v == null || ((IList)v).Count == 0))
			{
				// A list is filled only when it is null or empty, and lists of plain GameObject
				// are skipped; the new list holds three children named after the field plus an
				// index, e.g. cardList0 to cardList2.
				IList list = (IList)Activator.CreateInstance(t);
				for (int i = 0; i < 3; i++)
					list.Add(Child(go, f.Name + i, t.GetGenericArguments()[0]));
				f.SetValue(c, list);
			}
		}
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so GameObject always qualifies, and any other type
	/// qualifies only if it is a concrete Component that AddComponent can create.
	/// </summary>
	static bool Part(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract; }

	static object Child(GameObject parent, string name, Type t)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (t == typeof(GameObject)) return go;
		// Every GameObject already has a Transform and one cannot be added, so the child's own
		// transform is returned.
		return t == typeof(Transform) ? go.transform : go.AddComponent(t);
	}

	static DungeonBattleManager Dungeon()
	{
		Singleton<StateManager>.Instance.GotoState(StateID.DUNGEON);
		// Two frames let the state change finish before the dungeon UI is shown.
		EngineHost.Frames(2);
		UI.ShowUI(UIType.Dungeon);
		return UI.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
	}

	/// <summary>
	/// Every card uses monster 101, the "goblin" image, MaxExp 100 and AP 5, so the enchant bar
	/// shows exp / 100; exp 30 gives 0.3.
	/// </summary>
	static MonsterCardInfo Card(long serial, uint exp, byte equipped = 0)
	{
		MonsterCardInfo info = new MonsterCardInfo { SerialNo = serial, MonsterTblData = Singleton<DesignData>.Instance.FindMonster(101), CardTblData = new design.tbl_monster_card { image = "goblin" }, MaxExp = 100 };
		info.UserData.ap = 5;
		info.UserData.exp = exp;
		info.UserData.is_equiped = equipped;
		// Writing by serial replaces any card already stored under the same number.
		Singleton<ChaosData>.Instance.MonsterCardDict[serial] = info;
		return info;
	}

	[Fact]
	public void MapSettingSelectsPlacesAndUnsetsCards()
	{
		EngineHost.Reset();
		Card(7, 0);
		Card(8, 0);
		UI.ShowUI(UIType.ChaosMapRoot);
		UI.ShowUI(UIType.ChaosMapSetting);
		ChaosMapSettingHandler setting = UI.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting);
		MonsterCardHandler a = setting.cardList[0];

		// Tapping a card shows its upgrade button and enables dragging on it alone; the other
		// cards cannot be dragged.
		EngineHost.Tap(a.gameObject);
		Assert.True(a.upgradeBtnTopObj.activeSelf && a.dragCom.enabled);
		Assert.False(setting.cardList[1].dragCom.enabled);

		ChaosMapTileHandler tile = UI.GetUIRoot<ChaosMapRootHandler>(UIType.ChaosMapRoot).mapHandler.tileList[1];
		// Dropping onto tileList[1] opens the placement panel and shows the card's AP cost of 5 as
		// "-5".
		a.gameObject.SendMessage("OnDragDropRelease", tile.gameObject);
		Assert.True(a.placementObj.activeSelf);
		Assert.Equal("-5", a.apLabelInFunction.text);
		EngineHost.Tap(a.transform.Find("Placement/OkBtn").gameObject);
		// OK records serial 7 under key 2 for tileList[1], dims the card to 0.4 alpha and marks it
		// equipped in ChaosData.
		Assert.Equal(7L, setting.placed[2]);
		Assert.Equal(0.4f, a.alphaWidget.alpha);
		Assert.Equal(1, Singleton<ChaosData>.Instance.MonsterCardDict[7].UserData.is_equiped);

		// Unsetting empties placed, restores full alpha and resets the tile order to 0.
		a.OnClickUnSetBtn();
		Assert.Empty(setting.placed);
		Assert.Equal(1f, a.alphaWidget.alpha);
		Assert.Equal(0u, a.tileOrderNo);
	}

	[Fact]
	public void UpgradeOpensTheEnchantWhereMaterialsChargeTheTarget()
	{
		EngineHost.Reset();
		Card(1, 30);
		Card(2, 20);
		Card(3, 10, 1);
		UI.ShowUI(UIType.ChaosLobby);
		UI.ShowUI(UIType.ChaosMapSetting);
		// Upgrade hides the map setting and opens the enchant with card 1 as target, its bar at 30
		// / 100.
		UI.GetUIRoot<ChaosMapSettingHandler>(UIType.ChaosMapSetting).cardList[0].OnClickUpgradeBtn();
		Assert.False(UI.GetUIRoot(UIType.ChaosMapSetting).activeSelf);
		ChaosEnchantHandler en = UI.GetUIRoot<ChaosEnchantHandler>(UIType.ChaosEnchant);
		Assert.Equal(1L, en.targetCard.CardInfo.SerialNo);
		Assert.Equal(0.3f, en.targetCard.chargeExpSprite.fillAmount, 3);

		// Of the three taps, only one card is taken as material: the count reads 1 and the charge
		// rises from 0.3 to 0.5. Tapping that card again removes it and the bar falls back to 0.3.
		EngineHost.Tap(en.cardList[1].gameObject);
		EngineHost.Tap(en.cardList[2].gameObject);
		EngineHost.Tap(en.cardList[0].gameObject);
		Assert.Equal(0.5f, en.targetCard.chargeExpSprite.fillAmount, 3);
		Assert.Equal("1", en.materialCountLabel.text);
		Assert.True(en.cardList[1].seletedObj.activeSelf);
		EngineHost.Tap(en.cardList[1].gameObject);
		Assert.Equal(0.3f, en.targetCard.chargeExpSprite.fillAmount, 3);

		// The ChaosLobby back button closes the enchant and shows the map setting again.
		EngineHost.Tap(UI.GetUIRoot(UIType.ChaosLobby).transform.Find("BackBtn").gameObject);
		Assert.True(UI.GetUIRoot(UIType.ChaosMapSetting).activeSelf);
		Assert.False(UI.GetUIRoot(UIType.ChaosEnchant).activeSelf);
	}

	[Fact]
	public void InventoryListDrawsItemRowsAndAsksForPagesAtItsEnds()
	{
		EngineHost.Reset();
		for (int i = 0; i < 7; i++)
			User.EquipItemList.Add(new EquipItemInfo(i == 6 ? 102u : 101u));
		UI.ShowUI(UIType.Equipment);
		EquipmentHandler list = UI.GetUIRoot<EquipmentHandler>(UIType.Equipment);
		Transform rows = list.scrollRoot.transform;
		// Only four rows are built for seven items.
		Assert.Equal(4, rows.childCount);

		// Scrolling forward asks for page 1. Further scrolling draws item 6 in the fourth row and
		// records 1 as the last tail page.
		list.scrollRoot.Scroll(1);
		Assert.Equal(1, list.pageInfo.ReceivePage);
		list.scrollRoot.Scroll(2);
		Assert.Equal(User.EquipItemList[6].ItemName, rows.GetChild(3).GetComponent<UILabel>().text);
		Assert.Equal(1, list.pageInfo.LastTailPage);
		// With the head page set to 0, scrolling far back records head page 0 and draws item 0 in
		// the first row again.
		list.lastHeadPage = 0;
		list.scrollRoot.Scroll(-5);
		Assert.Equal(0, list.pageInfo.LastHeadPage);
		Assert.Equal(User.EquipItemList[0].ItemName, rows.GetChild(0).GetComponent<UILabel>().text);
	}

	[Fact]
	public void DummyCardsFollowTheirTiles()
	{
		EngineHost.Reset();
		UI.ShowUI(UIType.ChaosMapRoot);
		ChaosMapTileHandler tile = UI.GetUIRoot<ChaosMapRootHandler>(UIType.ChaosMapRoot).mapHandler.tileList[0];
		TileOnCardMover mover = new GameObject("Mover").AddComponent<TileOnCardMover>();
		GameObject dummy = new GameObject("Dummy");
		mover.AddCardOnTile(new ChaosDummyCard { DummyObj = dummy, TargetTileHandler = tile });
		tile.transform.localPosition = new Vector3(10, 20, 0);
		EngineHost.Frame();
		// Each frame the dummy is placed 50 units above its tile's world position.
		Assert.Equal(tile.transform.position + new Vector3(0, 50, 0), dummy.transform.position);
		// After Remove the dummy stops following: it stays at y 70, which is 20 plus 50, although
		// the tile went back to zero.
		mover.Remove(tile.OrderNo);
		tile.transform.localPosition = Vector3.zero;
		EngineHost.Frame();
		Assert.Equal(70f, dummy.transform.position.y);
	}

	[Fact]
	public void DungeonFightIsHeldByTouchPauseAndPhaseCamera()
	{
		EngineHost.Reset();
		DungeonBattleManager dm = Dungeon();
		EsSectorInfo sector = new GameObject("Sector").AddComponent<EsSectorInfo>();
		sector.dungeonMgr = dm;
		GameObject monster = new GameObject("Monster");
		// Hitting a monster hides the monster object, shows the monster root and starts the battle
		// clock, which reads 59 after one second.
		sector.StartColideEvent(EsDungeonCollideEvent.eColliderType.MONSTER_BATTALE, monster);
		Assert.False(monster.activeSelf);
		Assert.True(dm.monsterRoot.activeSelf);
		EngineHost.Seconds(1f);
		Assert.Equal(59f, dm.battleTime, 2);

		GameObject button = new GameObject("Button");
		button.AddComponent<ButtonAnimationController>();
		// While a button is held, the clock stops; it runs again after EndTouch, reaching 58.
		button.SendMessage("StartTouch");
		EngineHost.Seconds(1f);
		Assert.Equal(59f, dm.battleTime, 2);
		button.SendMessage("EndTouch");
		EngineHost.Seconds(1f);
		Assert.Equal(58f, dm.battleTime, 2);

		dm.SetBattleFlag(BattleFlag.Perfect, true);
		CharAction enemy = new GameObject("Enemy").AddComponent<CharAction>();
		// Stopping the enemy's animation clears the Perfect flag and hides its marker.
		enemy.Init();
		enemy.AniStop();
		Assert.False(dm.IsBattleFlag(BattleFlag.Perfect) || dm.perfectObj.activeSelf);

		// A time scale of zero hides the monster root; back at 1 it shows again and play resumes.
		Time.timeScale = 0f;
		EngineHost.Frame();
		Assert.False(dm.monsterRoot.activeSelf);
		Time.timeScale = 1f;
		EngineHost.Frame();
		Assert.True(dm.monsterRoot.activeSelf && dm.IsPlaying);

		// StopPhaseCam(false) halts play; OnClickSkip on the wired phase handler, with a two-phase
		// group loaded, resumes it and hides the phase camera.
		dm.StopPhaseCam(false);
		BossPhaseEventHandler phase = Wire<BossPhaseEventHandler>();
		User.LiveBattle.PhaseGroupJob = new List<BossPhase> { new BossPhase(new design.tbl_boss_phase { phase_no = 1 }), new BossPhase(new design.tbl_boss_phase { phase_no = 2 }) };
		Assert.False(dm.IsPlaying);
		phase.OnClickSkip();
		Assert.True(dm.IsPlaying);
		Assert.False(dm.phaseCam.activeSelf);
	}

	[Fact]
	public void CardSelectClosesIntoTheRewardThatReturnsToTown()
	{
		EngineHost.Reset();
		DungeonBattleManager dm = Dungeon();
		User.LiveDungeon.MonsterKillReward.Gold = 120;
		User.LiveDungeon.MonsterKillReward.ItemList.Add(new RewardItemInfoBase(Common.EObjectType.ITEM, 101, 2));
		// Closing card select opens the dungeon's reward panel, showing the kill gold and each
		// item with its count.
		Wire<CardSelectHandler>().OnClickCloseBtn();
		Assert.True(dm.rewardHandler.gameObject.activeSelf);
		Assert.Equal("120", dm.rewardHandler.goldLabel.text);
		Assert.EndsWith(" x2", dm.rewardHandler.itemLabel.text);
		EngineHost.Tap(dm.rewardHandler.transform.Find("OkBtn").gameObject);
		// After OK, two frames let the state change reach the lobby.
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, Singleton<StateManager>.Instance.CurrentState.ID);
	}

	[Fact]
	public void StatusBarReadsHpFromTheCharacterInfo()
	{
		EngineHost.Reset();
		BattleStatusBarHandler bar = Wire<BattleStatusBarHandler>();
		bar.lastHpBar.fillAmount = 1f;
		User.LiveChar.CurrentHP = 30;
		User.LiveChar.MaxHP = 120;
		// Init reads HP from UserInfo.LiveChar: 30 of 120 fills the current bar to 0.25.
		bar.Init(new GameObject("Player").AddComponent<TestPlayerAction>());
		EngineHost.Frame();
		Assert.Equal(0.25f, bar.curHpBar.fillAmount);
		Assert.Equal("30", bar.hpLabel.text);
		// The last-HP bar trails behind, so after one frame it sits between 1 and 0.25.
		Assert.True(bar.lastHpBar.fillAmount < 1f && bar.lastHpBar.fillAmount > 0.25f);
	}

	[Fact]
	public void PreviewCardsShowTheirItemsFlipAndReturnToTheirPlaces()
	{
		EngineHost.Reset();
		CardPreviewUI preview = Wire<CardPreviewUI>();
		preview.gameObject.AddComponent<TweenScale>();
		preview.cardList = new List<PreviewCardHandler>();
		for (int i = 0; i < 3; i++)
		{
			PreviewCardHandler card = Wire<PreviewCardHandler>();
			card.tweenPos = card.gameObject.AddComponent<TweenPosition>();
			card.tweenRot = card.gameObject.AddComponent<TweenRotation>();
			// The three cards start at x -200, 0 and 200, and each preview item gets its own ID,
			// 101 to 103.
			card.transform.localPosition = new Vector3(200 * (i - 1), 0, 0);
			preview.cardList.Add(card);
			User.LiveDungeon.PreviewList.ItemList.Add(new RewardItemInfoBase(Common.EObjectType.ITEM, (uint)(101 + i), 1));
		}
		int done = 0;
		preview.OnFinishCallBack = () => done++;
		preview.Init();
		// Each card shows the item at its own index, so the middle card names item 102.
		Assert.Equal(new RewardItemInfoBase(Common.EObjectType.ITEM, 102, 1).ItemName, preview.cardList[1].itemName.text);
		// Within five seconds the preview finishes and calls back once, with every card flipped to
		// its back and returned to lastPosX; the right-hand card's is 200.
		EngineHost.Seconds(5f);
		Assert.Equal(1, done);
		Assert.All(preview.cardList, c => Assert.True(c.backGround.gameObject.activeSelf && !c.itemInfoRoot.activeSelf && c.transform.localPosition.x == c.lastPosX));
		Assert.Equal(200f, preview.cardList[2].lastPosX);
	}

	[Fact]
	public void ClosingANoticeOpensTheNextFromTheLobby()
	{
		EngineHost.Reset();
		GameObject lobby = UnityEngine.Object.Instantiate(Resources.Load("UI/Lobby")) as GameObject;
		foreach (uint id in new uint[] { 1, 2 })
			User.NoticeList.Add(new game.tbl_notice { id = id, title = new[] { "T" + id, "T" + id }, body = new[] { "B", "B" }, image_url = new[] { "", "" }, url_link = new[] { "", "" } });
		lobby.GetComponent<LobbyHandler>().OpenNoticePopup();
		NoticeHandler notice = lobby.GetComponent<LobbyHandler>().noticeHandler;
		// The title carries the number of notices still open, so two notices give "T1 (2)".
		Assert.Equal("T1 (2)", notice.noticeTitle.text);
		// Closing the first notice keeps the popup open on the next; closing the last one hides
		// it.
		EngineHost.Tap(notice.transform.Find("CloseBtn").gameObject);
		Assert.True(notice.gameObject.activeSelf);
		Assert.Equal("T2 (1)", notice.noticeTitle.text);
		EngineHost.Tap(notice.transform.Find("CloseBtn").gameObject);
		Assert.False(notice.gameObject.activeSelf);
	}
}
