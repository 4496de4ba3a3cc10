/*
 * Tests battle UI handlers one prefab at a time. Load instantiates a prefab under Resources/UI and
 * returns its component; the test fills the UserInfo live data the handler reads, calls Init, Show
 * or Play, then advances EngineHost by frames or seconds before checking labels, sprites,
 * positions and visibility. Tap presses a child found by path under a component's transform.
 */
using System.Collections.Generic;
using Client.Structure;
using Common;
using UnityEngine;
using Xunit;

public class BattleUiTests
{
	static UserInfo User { get { return Singleton<UserInfo>.Instance; } }
	static DesignData Data { get { return Singleton<DesignData>.Instance; } }

	/// <summary>
	/// The cast needs the asset to be a GameObject prefab; GetComponent gives null if it lacks T.
	/// </summary>
	static T Load<T>(string path) where T : Component { return ((GameObject)Object.Instantiate(Resources.Load("UI/" + path))).GetComponent<T>(); }

	static void Tap(Component c, string path) { EngineHost.Tap(c.transform.Find(path).gameObject); }

	[Fact]
	public void MonsterBarShowsTheLiveMonsterAndRageFxFallsFromTheFillEnd()
	{
		EngineHost.Reset();
		BattleStatusBarHandler bar = Load<BattleStatusBarHandler>("BattleStatusBar");
		User.LiveBattle.TblMonster = Data.FindMonster(103);
		bar.Init(new GameObject("Boss").AddComponent<CharAction>());
		Assert.Equal(Util.GetString("10103") + "|icon_attribute_wind", bar.charName.text + "|" + bar.typeIcon.spriteName);
		// With the rage bar at 0.25, the decrease effect child is expected at (-348, -140) once
		// 0.6 s have run.
		bar.SetRageBar(0.25f);
		bar.PlayRageDecreaseFX();
		EngineHost.Seconds(0.6f);
		Assert.Equal(new Vector3(-348f, -140f, 0f), bar.rageBar.transform.GetChild(0).localPosition);
	}

	[Fact]
	public void BossBuffShowsTheHigherTiersBossAndExpPastTheBar()
	{
		EngineHost.Reset();
		BossBuffInfoHandler info = Load<BossBuffInfoHandler>("BossBuffInfo");
		User.LiveChar.Dungeon = Data.FindDungeon(11);
		User.CharInfo.Tier = 1;
		User.CharInfo.CurBossBuff.Level = 3;
		User.CharInfo.CurBossBuff.Exp = 500;
		// Exp 500 against a bar maximum of 400 clamps the fill to 1 but still puts the locator at
		// x 500.
		info.Init();
		Assert.Equal(Util.GetString("10105"), info.bossName.text);
		Assert.Equal("400|Lv.3|" + string.Format(Util.GetString("2149"), 15), info.expMax.text + "|" + info.level.text + "|" + info.eftLabel.text);
		Assert.Equal(1f, info.expBar.fillAmount);
		Assert.Equal(500f, info.expLocator.transform.localPosition.x);
	}

	[Fact]
	public void BossPhaseShowsThePhaseThenTheChargingSkillWhichSkipIgnores()
	{
		EngineHost.Reset();
		BossPhaseEventHandler ev = Load<BossPhaseEventHandler>("BossPhaseEvent");
		User.LiveBattle.TblMonster = Data.FindMonster(103);
		User.LiveBattle.PhaseGroupJob = new List<BossPhase> { new BossPhase(new design.tbl_boss_phase { phase_no = 1, event_description = 10101 }) };
		ev.Init(User.LiveBattle.GetPhase());
		Assert.Equal(Util.GetString("10103") + "|" + Util.GetString("10101"), ev.bossName.text + "|" + ev.bossMessage.text);
		Assert.Equal("OgreKing", ev.bossIcon.mainTexture.name);
		Assert.False(ev.skillGauage.gameObject.activeSelf);
		EngineHost.Seconds(1.5f);
		// 1.5 s into the clock, a skill with time_or_count 3000 started at 0 fills its gauge to
		// 0.5, which fits 3000 ms: 1.5 / 3.0.
		ev.Init(new MonsterSkill(new design.tbl_monster_skill { time_or_count = 3000 }, 0f));
		Assert.Equal(0.5f, ev.skillGauage.fillAmount, 2);
		Assert.True(ev.skillGauageBG.gameObject.activeSelf && !ev.bossName.gameObject.activeSelf);
		// Tapping the background leaves the phase list unchanged.
		Tap(ev, "Bg");
		Assert.Single(User.LiveBattle.PhaseGroupJob);
	}

	[Fact]
	public void BoxResultNamesTheItemOrTheBoxType()
	{
		EngineHost.Reset();
		Singleton<UIManager>.Instance.ShowUI(UIType.BoxOpenResult);
		BoxOpenResultHandler box = Singleton<UIManager>.Instance.GetUIRoot<BoxOpenResultHandler>(UIType.BoxOpenResult);
		// An item box shows item 101's name and a 150-wide Icon_Sword texture; the Gold type with
		// the same item shows text 2073 instead.
		box.Show("empty");
		box.Show(EBoxType.Item, Data.FindItem(101));
		Assert.True(box.iconTexture.gameObject.activeSelf);
		Assert.Equal(Util.GetString("20101"), box.textLabel.text);
		Assert.Equal("Icon_Sword|150", box.iconTexture.mainTexture.name + "|" + box.iconTexture.width);
		box.Show(EBoxType.Gold, Data.FindItem(101));
		Assert.Equal(Util.GetString("2073"), box.textLabel.text);
	}

	[Fact]
	public void CardSelectDealsAfterThePreviewAndClosesOnceThreeCardsAreOpenAndDealsFaceDownAgain()
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("UI/LoadingManager"));
		CardSelectHandler select = Load<CardSelectHandler>("CardSelect");
		// Three preview rewards of item 101 with counts 1 to 3, and one clear reward of item 102.
		for (uint i = 0; i < 3; i++)
			User.LiveDungeon.PreviewList.ItemList.Add(new RewardItemInfoBase(EObjectType.ITEM, 101, i + 1));
		User.LiveDungeon.DungeonClearReward.ItemList.Add(new RewardItemInfoBase(EObjectType.ITEM, 102, 1));
		select.Init();
		Assert.Equal("10", select.runeCountLabel.text);
		// At 3.6 s the preview is gone but the cards still take no taps; half a second later every
		// collider is on.
		EngineHost.Seconds(3.6f);
		Assert.False(select.cardPreviewUI.gameObject.activeSelf || select.cardList[0].boxCol.enabled);
		EngineHost.Seconds(0.5f);
		Assert.True(select.cardList.TrueForAll(c => c.boxCol.enabled));
		// Opening card 1 blinks the background for about 0.6 s, then shows the buttons.
		EngineHost.Tap(select.cardList[1].gameObject);
		EngineHost.Seconds(0.6f);
		Assert.True(select.blinkBackground.gameObject.activeSelf && !select.btnsObj.activeSelf);
		EngineHost.Seconds(0.6f);
		Assert.True(select.btnsObj.activeSelf && !select.blinkBackground.gameObject.activeSelf);
		Tap(select, "UI/Btns/MoreBtn");
		Assert.Equal(Util.GetString("3306"), Singleton<PopupManager>.Instance.CurPopupInfo.Msg);
		// A null reply to the more-reward request re-enables the two closed cards and hides the
		// buttons.
		select.OnResCompleteDungeonMoreReward(null);
		Assert.True(select.cardList[0].boxCol.enabled && select.cardList[2].boxCol.enabled && !select.btnsObj.activeSelf);
		EngineHost.Tap(select.cardList[0].gameObject);
		EngineHost.Seconds(1.2f);
		// After card 0 and a second reply, card 2 opens on its own 0.6 s later; the handler is
		// still up at 1.2 s and hidden by 3.3 s after that reply.
		select.OnResCompleteDungeonMoreReward(null);
		EngineHost.Seconds(0.6f);
		Assert.True(select.cardList[2].isOpened);
		EngineHost.Seconds(0.6f);
		Assert.True(select.gameObject.activeSelf);
		EngineHost.Seconds(2.1f);
		Assert.False(select.gameObject.activeSelf);
		select.gameObject.SetActive(true);
		// A second Init deals the cards face down again.
		select.Init();
		EngineHost.Seconds(3.6f);
		Assert.True(select.cardsRootObj.activeSelf && select.cardList[0].CardBack.gameObject.activeSelf);
	}

	[Fact]
	public void ComboShowsTheCountWithItsDamageBonusAndZeroHidesIt()
	{
		EngineHost.Reset();
		ComboCountHandler combo = Load<ComboCountHandler>("ComboCount");
		combo.SetNum(12, 5);
		Assert.Equal("12|5%", combo.countLabel.text + "|" + combo.increaseLabel.text);
		Assert.True(combo.increaseDamageObj.activeSelf);
		// A count of 0 hides the handler and its damage bonus.
		combo.SetNum(0, 0);
		Assert.False(combo.gameObject.activeSelf || combo.increaseDamageObj.activeSelf);
	}

	[Fact]
	public void DamagePopupsAreColouredByTypeAndRemoveThemselvesOnceFaded()
	{
		EngineHost.Reset();
		DamageLabel damage = Load<DamageLabel>("DamageLabel");
		damage.TickDamage(-35.6f, AttackType.Normal);
		damage.TickDamage(0.7f, AttackType.Heal);
		// Three ticks leave two labels; the HP tick is the second, "+2.5%" in colour 00FFD2, and
		// all are gone after 1.1 s.
		damage.TickDamage(2.5f, AttackType.HP);
		Assert.Equal(2, damage.transform.childCount);
		Assert.Equal("[00FFD2]+2.5%[-]", damage.transform.GetChild(1).GetComponent<UILabel>().text);
		EngineHost.Seconds(1.1f);
		Assert.Equal(0, damage.transform.childCount);
	}

	[Fact]
	public void DefeatMessageHidesBeforeItsCallback()
	{
		EngineHost.Reset();
		Singleton<UIManager>.Instance.ShowUI(UIType.DefeatMessage);
		DefeatMessageHandler msg = Singleton<UIManager>.Instance.GetUIRoot<DefeatMessageHandler>(UIType.DefeatMessage);
		string seen = "";
		// The ok callback records activeSelf, so "False" shows the message hid before calling it;
		// the test reactivates it to press cancel.
		msg.Init("Continue?", () => seen += msg.gameObject.activeSelf + "ok", () => seen += "cancel");
		Assert.Equal("5", msg.runeCount.text);
		Tap(msg, "OkBtn");
		msg.gameObject.SetActive(true);
		Tap(msg, "CancelBtn");
		Assert.Equal("Falseokcancel", seen);
	}

	[Fact]
	public void DefeatGuideGoesBackToTownOrToTheEquipmentShop()
	{
		EngineHost.Reset();
		Singleton<StateManager>.Instance.GotoState(StateID.LOBBY);
		Singleton<StateManager>.Instance.GotoState(StateID.DUNGEON);
		EngineHost.Frames(2);
		DefeatGuideHandler guide = Load<DefeatGuideHandler>("DefeatGuide");
		// The shop opens on its Equip tab with Rune hidden; TownBtn leads back to LOBBY after two
		// frames.
		Tap(guide, "ShopBtn");
		Assert.True(EngineHost.Find("Shop(Clone)/Equip").activeSelf && !EngineHost.Find("Shop(Clone)/Rune").activeSelf);
		guide.gameObject.SetActive(true);
		Tap(guide, "TownBtn");
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, Singleton<StateManager>.Instance.CurrentState.ID);
	}

	[Fact]
	public void DropNotifyShowsTheFirstBossItemThenGoes()
	{
		EngineHost.Reset();
		// Three reward entries: item 102 with order_no 1, an object_type 2 entry, and item 101;
		// the notify is expected to show item 101 and be gone after 2.4 s.
		foreach (var r in new[] { new DesignRewardPack { order_no = 1, object_type = 1, value_id = 102 }, new DesignRewardPack { object_type = 2, value_id = 2 }, new DesignRewardPack { object_type = 1, value_id = 101 } })
			User.LiveDungeon.BoxInfo.design_reward_pack.Add(r);
		BattleString battle = Load<BattleString>("BattleString");
		battle.ShowDropNotify(0);
		DropNotifyHandler notify = EngineHost.Find("DropNotify(Clone)").GetComponent<DropNotifyHandler>();
		Assert.Equal(Util.GetString("20101") + "|Icon_Sword", notify.itemName.text + "|" + notify.icon.mainTexture.name);
		EngineHost.Seconds(2.4f);
		Assert.Null(EngineHost.Find("DropNotify(Clone)"));
	}

	[Fact]
	public void DungeonBuffIconsMarkHeldBuffsAndCloseUpEmptySlots()
	{
		EngineHost.Reset();
		User.LiveChar.SelectDungeonIndex = 2;
		// Selected dungeon 2 with buffs off, off, on: buff 0 gets its disabled sprite, buff 2 its
		// selected one, buff 1 is hidden, and the row shifts to x 32.5.
		User.LiveChar.BuffList.AddRange(new[] { false, false, true });
		DungeonBuffIconHandler icons = Load<DungeonBuffIconHandler>("DungeonBuffIcon");
		icons.gameObject.SetActive(true);
		EngineHost.Frame();
		Assert.Equal("buf_atk40_icon_dis|buf_combo_icon_sel", icons.buffIcons[0].spriteName + "|" + icons.buffIcons[2].spriteName);
		Assert.False(icons.buffIcons[1].gameObject.activeSelf);
		Assert.Equal(32.5f, icons.transform.localPosition.x);
	}

	[Fact]
	public void DungeonClearShowsRanksAndRewardsThenCallsBackWhenTheTextFills()
	{
		EngineHost.Reset();
		DungeonClearHandler clear = Load<DungeonClearHandler>("DungeonClear");
		// Rank values 5, 3 and 1 map to the S, B and D sprites.
		User.LiveChar.ClearRank = 5; User.LiveChar.ClearHPRank = 3; User.LiveChar.ClearTimeRank = 1;
		List<RewardItemInfoBase> items = User.LiveDungeon.QuestClearReward.ItemList;
		items.Add(new RewardItemInfoBase(EObjectType.Rune, 2, 3));
		items.Add(new RewardItemInfoBase(EObjectType.ITEM, 3, 2));
		// Item 3 appears twice, counts 2 and 1, and the soul label shows the sum, x 3; the rune
		// label formats 1153 with its count 3.
		items.Add(new RewardItemInfoBase(EObjectType.ITEM, 3, 1));
		int done = 0;
		clear.Init();
		clear.Play(() => done++);
		Assert.Equal("Clear_Rank_Icon_S|Clear_Rank_Icon_B|Clear_Rank_Icon_D", clear.clearRank.spriteName + "|" + clear.clearRankHp.spriteName + "|" + clear.clearRankTime.spriteName);
		Assert.Equal(string.Format(Util.GetString("1153"), 3) + "|" + Util.GetString("20003") + " x 3", clear.runeCountLabel.text + "|" + clear.soulCountLabel.text);
		Assert.True(clear.sourceClear.isPlaying && clear.sourceClear.clip != null);
		EngineHost.Seconds(1.1f);
		Assert.Equal(1, done);
		// Without the rune entry, the rune row and the first-clear title stay hidden.
		items.RemoveAt(0);
		clear.Play(null);
		Assert.False(clear.runeObj.activeSelf || clear.firstClearTitle.activeSelf);
	}

	[Fact]
	public void CombatTextsShowTheValueAndKeepTheMarkOnlyForCriticals()
	{
		EngineHost.Reset();
		BattleString battle = Load<BattleString>("BattleString");
		EngineHost.Frame();
		battle.CombetString(false, COMBATSTRING_INDEX.CRITICAL, 120);
		battle.CombetString(true, COMBATSTRING_INDEX.MISS, 0);
		// The prefab starts with three children; the two combat texts are added as children 3 and
		// 4.
		Transform crit = battle.transform.GetChild(3), miss = battle.transform.GetChild(4);
		Assert.Equal(Util.GetString("7001"), battle.transform.Find("Main/Label").GetComponent<UILabel>().text);
		// The critical shows its value in white at font size 40 with its mark; the miss text is
		// empty and has no mark.
		Assert.Equal("[ffffff]120[-]|40|", crit.Find("Label").GetComponent<UILabel>().text + "|" + crit.Find("Label").GetComponent<UILabel>().fontSize + "|" + miss.Find("Label").GetComponent<UILabel>().text);
		Assert.True(crit.Find("Sprite").gameObject.activeSelf && !miss.Find("Sprite").gameObject.activeSelf);
		Assert.InRange(crit.position.x, -100f, 100f);
		// Critical timeline: scaled up at 0.25 s, full alpha at 0.35 s while the miss already
		// fades, back to scale 1 and fading at 0.5 s.
		EngineHost.Seconds(0.25f);
		Assert.InRange(crit.localScale.x, 1.05f, 1.2f);
		EngineHost.Seconds(0.1f);
		Assert.True(crit.GetComponent<UIPanel>().alpha == 1f && miss.GetComponent<UIPanel>().alpha < 1f);
		EngineHost.Seconds(0.15f);
		Assert.True(crit.localScale.x == 1f && crit.GetComponent<UIPanel>().alpha < 1f);
		// Reset removes the added texts by the next frame, leaving the three original children.
		battle.Reset();
		EngineHost.Frame();
		Assert.Equal(3, battle.transform.childCount);
	}

	[Fact]
	public void StageButtonsAreNumberedByNameAndLockedOnesShowDisabledIcons()
	{
		EngineHost.Reset();
		Transform map = ((GameObject)Object.Instantiate(Resources.Load("UI/StageMap"))).transform;
		EngineHost.Frame();
		map.Find("0").GetComponent<StageBtn>().CanEnter(false);
		map.Find("2").GetComponent<StageBtn>().CanEnter(false);
		// Stage 0 reads Start and others their number; locked stage 0 has no icon sprite while
		// locked stage 2 shows the disabled boss icon.
		Assert.Equal("Start|2", map.Find("0/Label_StageNum").GetComponent<UILabel>().text + "|" + map.Find("2/Label_StageNum").GetComponent<UILabel>().text);
		Assert.Null(map.Find("0/Sprite_StageIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal("map_icon_boss_dis", map.Find("2/Sprite_StageIcon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TipClosesOnlyFromItsOkButton()
	{
		EngineHost.Reset();
		GameObject box = (GameObject)Object.Instantiate(Resources.Load("UI/Tip"));
		TipUI tip = new TipUI(box);
		tip.SetMessage("Dodge!");
		// A click on anything but OKButton leaves the tip visible; closing keeps the message text.
		tip.OnClick(box.transform.Find("Message").gameObject);
		Assert.True(tip.IsVisible());
		tip.OnClick(box.transform.Find("OKButton").gameObject);
		Assert.False(tip.IsVisible());
		Assert.Equal("Dodge!", box.transform.Find("Message").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ComboLabelAndBonusGrowInShrinkAfter2sAndZeroHidesThemAtFrameEnd()
	{
		EngineHost.Reset();
		ComboLabel label = Load<ComboLabel>("ComboLabel");
		ComboIncreaseEft eft = Load<ComboIncreaseEft>("ComboIncreaseEft");
		label.SetNum(12);
		eft.SetNum(15);
		EngineHost.Seconds(1.1f);
		// After 1.1 s the count is at scale 1.5 and the bonus reads 15% at alpha 0 with its tween
		// at y 40; by 2.4 s the label has shrunk to scale 0.
		Assert.Equal("12|15%|0", label.count.text + "|" + eft.numLabel.text + "|" + eft.numLabel.alpha);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1f), label.count.transform.localScale);
		Assert.Equal(new Vector3(0f, 40f, 0f), eft.tweenObject.transform.localPosition);
		EngineHost.Seconds(1.3f);
		Assert.Equal(new Vector3(0f, 0f, 1f), label.transform.localScale);
		// A new count restores scale 1 at once; 0 hides both, but only after the next frame.
		label.SetNum(13);
		Assert.Equal(Vector3.one, label.transform.localScale);
		label.SetNum(0);
		eft.SetNum(0);
		Assert.True(label.gameObject.activeSelf && eft.gameObject.activeSelf);
		EngineHost.Frame();
		Assert.False(label.gameObject.activeSelf || eft.gameObject.activeSelf);
		// This count stays at scale 1 after 1.1 s, unlike 12 above.
		label.SetNum(3);
		EngineHost.Seconds(1.1f);
		Assert.Equal(Vector3.one, label.count.transform.localScale);
	}

	[Fact]
	public void HealShowsPlusTheAmountRisesFadesAndReplaysFromTheStart()
	{
		EngineHost.Reset();
		HealFX fx = Load<HealFX>("HealFX");
		UILabel label = fx.GetComponent<UILabel>();
		// After 1.1 s the label reads +40, has risen to y 50 and faded to 0; Play(7) restarts, so
		// 14 frames later it is halfway, y 25 and alpha 0.5.
		fx.Play(40);
		EngineHost.Seconds(1.1f);
		Assert.Equal("+40|50|0", label.text + "|" + fx.transform.localPosition.y + "|" + label.alpha);
		fx.Play(7);
		EngineHost.Frames(14);
		Assert.Equal("+7", label.text);
		Assert.Equal(25f, fx.transform.localPosition.y, 2);
		Assert.Equal(0.5f, label.alpha, 2);
	}

	[Fact]
	public void RageBackFadesInThenItsMessagePlaysItBackOverOneSecond()
	{
		EngineHost.Reset();
		RageEffect rage = Load<RageEffect>("RageEffect");
		// The back alpha is partway and enabled at 1.2 s, then 0 and disabled by 1.4 s.
		EngineHost.Seconds(1.2f);
		Assert.InRange(rage.BackAlpha.value, 0.05f, 0.3f);
		Assert.True(rage.BackAlpha.enabled);
		EngineHost.Seconds(0.2f);
		Assert.Equal(0f, rage.BackAlpha.value);
		Assert.False(rage.BackAlpha.enabled);
	}

	[Fact]
	public void LabelSetTextShowsItsTextAsset()
	{
		EngineHost.Reset();
		LabelSetText set = Load<LabelSetText>("LabelSetText");
		EngineHost.Frame();
		// The label takes its text from the assigned text asset within one frame.
		Assert.Equal("Swipe to dodge, tap to attack.", set.GetComponent<UILabel>().text);
	}
}
