/*
 * Checks the menu and chaos-mode UI handlers. Prefabs are loaded from the UI resource folder or
 * shown through UIManager, UserInfo and other singletons get test values, and the tests read back
 * labels, sprites, fill amounts, active flags and the current state. Go switches states in the
 * given order and runs two frames after each, which the state checks rely on. Item and CardInfo
 * build the equipment and monster-card data that several tests share. The last state test also
 * starts a GameServer through ApiTests and stops it at the end.
 */
using System.Collections.Generic;
using Client.Data.Chaos;
using Client.Structure;
using Common;
using UnityEngine;
using Xunit;

public class MenuUiTests
{
	static UserInfo User { get { return Singleton<UserInfo>.Instance; } }
	static UIManager UI { get { return Singleton<UIManager>.Instance; } }
	static StateID State { get { return Singleton<StateManager>.Instance.CurrentState.ID; } }

	static T Load<T>(string path) where T : Component { return ((GameObject)Object.Instantiate(Resources.Load("UI/" + path))).GetComponent<T>(); }

	/// <summary>
	/// Two frames after each GotoState let the switch finish before the next one or before State is
	/// read.
	/// </summary>
	static void Go(params StateID[] ids) { foreach (StateID id in ids) { Singleton<StateManager>.Instance.GotoState(id); EngineHost.Frames(2); } }

	/// <summary>
	/// Taps the child at path under c; if the path is missing, Find returns null and the call
	/// throws.
	/// </summary>
	static void Tap(Component c, string path) { EngineHost.Tap(c.transform.Find(path).gameObject); }

	/// <summary>
	/// Each item has Exp 30, an Attack_Rate main option of value main, a fixed Shield_Block main
	/// option of 40, and one Critical_Rate sub-option per value in subs.
	/// </summary>
	static EquipItemInfo Item(uint id, int main, params uint[] subs)
	{
		EquipItemInfo item = new EquipItemInfo(id) { Exp = 30 };
		item.MainOptList.Add(new MainOpt { Type = EModuleType.Attack_Rate, Value = main });
		item.MainOptList.Add(new MainOpt { Type = EModuleType.Shield_Block, Value = 40 });
		foreach (uint s in subs) item.SubOptList.Add(new SubOpt { Type = EOptionType.Critical_Rate, Value = s });
		return item;
	}

	static MonsterCardInfo CardInfo(uint maxExp)
	{
		return new MonsterCardInfo { MonsterTblData = Singleton<DesignData>.Instance.FindMonster(101), CardTblData = new design.tbl_monster_card(), MaxExp = maxExp };
	}

	[Fact]
	public void CardFlipShowsTheRewardAndTellsTheManager()
	{
		EngineHost.Reset();
		Card card = Load<Card>("Card");
		CardSelectHandler select = new GameObject("Select").AddComponent<CardSelectHandler>();
		select.blinkBackground = new GameObject("Blink").AddComponent<UISprite>();
		select.cardList.Add(card);
		card.manager = select;
		card.Init(new RewardItemInfoBase(EObjectType.ITEM, 101, 2));
		EngineHost.Tap(card.gameObject);
		// The collider is off straight after the tap; by 0.6 s the card is open, the blink
		// background shown and the back hidden.
		Assert.False(card.boxCol.enabled);
		EngineHost.Seconds(0.6f);
		Assert.True(card.isOpened && select.blinkBackground.gameObject.activeSelf && !card.CardBack.gameObject.activeSelf);
		// An ITEM reward of count 2 shows string 20101 in Title and "X 2" in Dick.
		Assert.Equal(Util.GetString("20101") + "|X 2", card.Title.text + "|" + card.Dick.text);
		card.Init(new RewardItemInfoBase(EObjectType.Forge, 101, 1));
		// For a Forge reward the title becomes string 2092 and string 20101 moves to Dick.
		// OnRotationFinish is called directly to apply the new reward without another flip.
		card.OnRotationFinish();
		Assert.Equal(Util.GetString("2092") + "|" + Util.GetString("20101"), card.Title.text + "|" + card.Dick.text);
	}

	[Fact]
	public void ChaosIntroShowsTheNameAndFadesAwayEachTime()
	{
		EngineHost.Reset();
		ChaosIntroHandler intro = Load<ChaosIntroHandler>("ChaosIntro");
		// Running twice shows that Init brings the intro back after it has hidden itself.
		for (int i = 0; i < 2; i++)
		{
			intro.Init("Hero");
			Assert.True(intro.gameObject.activeSelf && intro.andchorSprite.alpha == 1f);
			Assert.Equal(string.Format(Util.GetString("6101"), "Hero"), intro.chaosNameLabel.text);
			EngineHost.Seconds(2.1f);
			Assert.False(intro.gameObject.activeSelf);
		}
	}

	[Fact]
	public void CardCountBarStopsFullPastTheCap()
	{
		EngineHost.Reset();
		ChaosCardCountHandler count = Load<ChaosCardCountHandler>("ChaosCardCount");
		// 45 cards against a cap of 30 give the label 45/30, but the bar stops at 1 rather than 45
		// / 30 = 1.5.
		for (long i = 0; i < 45; i++) Singleton<ChaosData>.Instance.MonsterCardDict[i] = null;
		count.Refresh();
		Assert.Equal("45/30", count.curCountLabel.text + count.maxCountLabel.text);
		Assert.Equal(1f, count.barSprite.fillAmount);
	}

	[Fact]
	public void MonsterCardShowsBonusesAndFlipsWithItsColliderOff()
	{
		EngineHost.Reset();
		MonsterCardHandler card = Load<MonsterCardHandler>("ChaosMonsterCard");
		MonsterCardInfo info = CardInfo(120);
		info.BaseAttack = 100; info.Attack = 130; info.BaseDefense = info.Defense = 50;
		info.UserData.exp = 30;
		card.Init(info);
		// Attack 130 over base 100 gives "+30"; equal defense values leave the defense bonus
		// empty.
		Assert.Equal("100|+30|", card.atkLabel.text + "|" + card.atkBonusLabel.text + "|" + card.defBonusLabel.text);
		card.SetChargeExp(60);
		// Stored exp 30 plus a charge of 60 over MaxExp 120 gives 90 / 120 = 0.75.
		Assert.Equal(0.75f, card.chargeExpSprite.fillAmount);
		card.SetStatus(MonsterCardStatus.Normal);
		EngineHost.Tap(card.gameObject);
		// The collider is off during the flip and on again by 0.5 s, with the back panel showing.
		Assert.False(card.boxCollider.enabled);
		EngineHost.Seconds(0.5f);
		Assert.True(card.backPanelObj.activeSelf && !card.fronePanelObj.activeSelf && card.boxCollider.enabled);
	}

	[Fact]
	public void TileEffectsSitOnTheirMapTileAndRewardCardsAreShownAndCleared()
	{
		EngineHost.Reset();
		UI.ShowUI(UIType.ChaosMapRoot);
		UI.ShowUI(UIType.ChaosMonsterCard);
		ChaosMapRootHandler map = UI.GetUIRoot<ChaosMapRootHandler>(UIType.ChaosMapRoot);
		ChaosBoxOpenEffectHandler box = Load<ChaosBoxOpenEffectHandler>("ChaosBoxOpenEffect");
		// A ClearTime of -5 is shown as 5 in message 6028; tile type 3 places the effect at
		// tileList[2], under the map's scroll view.
		User.LiveChaosTileEffect.ClearTime = -5;
		User.LiveChaosBattle.TileTypeID = 3;
		box.ShowTileEffect(ChoasBoxType.TileEffect, 3);
		Assert.Equal(string.Format(Util.GetString("6028"), 5), box.messageLabel.text);
		Assert.Same(map.scrollView.transform, box.objList[0].transform.parent);
		Assert.Equal(map.mapHandler.tileList[2].transform.position, box.objList[0].transform.position);
		MonsterCardInfo info = CardInfo(100);
		info.UserData.ap = 5;
		User.LiveChaosBattle.TargetCardInfo = info;
		box.ShowTileEffect(ChoasBoxType.Monster, 3);
		Assert.Equal("5", box.monsterCardObjRoot.GetComponentInChildren<MonsterCardHandler>().apLabel.text);
		// BoxOpenResult is left hidden here, so the active check below shows that the Item case
		// turns it on.
		UI.ShowUI(UIType.BoxOpenResult);
		UI.HideUI(UIType.BoxOpenResult);
		User.LiveChaosBattle.TileItemInfo = new ItemInfo(101);
		box.ShowTileEffect(ChoasBoxType.Item, 3);
		BoxOpenResultHandler result = UI.GetUIRoot<BoxOpenResultHandler>(UIType.BoxOpenResult);
		Assert.True(result.gameObject.activeSelf && result.textLabel.text == User.LiveChaosBattle.TileItemInfo.ItemName);
		// The frame lets the destruction done by Clear take effect; afterwards the card root is
		// empty and only one child is left under the scroll view.
		box.Clear();
		EngineHost.Frame();
		Assert.Equal(0, box.monsterCardObjRoot.childCount);
		Assert.Equal(1, map.scrollView.transform.childCount);
	}

	[Fact]
	public void KillRewardPutsGoldAndItemSideBySideOrOneAloneAndReturnsFromTheBattle()
	{
		EngineHost.Reset();
		Go(StateID.LOBBY, StateID.CHAOS_BATTLE);
		UI.ShowUI(UIType.Chaos);
		ChaosRewardKillHandler kill = Load<ChaosRewardKillHandler>("ChaosRewardKill");
		RewardInfo info = new RewardInfo { Gold = 50 };
		info.ItemList.Add(new RewardItemInfoBase(EObjectType.ITEM, 101, 3));
		kill.Init(info);
		// With both gold and an item, they sit at x -150 and x 150. With Gold 0 the gold anchor
		// hides and the item moves to x 0.
		Assert.Equal(new Vector3(-150, 0, 0), kill.goldAnchor.transform.localPosition);
		Assert.Equal(new Vector3(150, 0, 0), kill.itemAnchor.transform.localPosition);
		Assert.Equal("50|X 3", kill.gold.text + "|" + kill.itemValue.text);
		info.Gold = 0;
		kill.Init(info);
		Assert.False(kill.goldAnchor.activeSelf);
		Assert.Equal(Vector3.zero, kill.itemAnchor.transform.localPosition);
		// OnReturn leads to LOBBY, the state Go entered before CHAOS_BATTLE.
		kill.OnReturn();
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, State);
	}

	[Fact]
	public void CompleteRewardClosesItselfIntoTheChaosLobbyUnlessHidden()
	{
		EngineHost.Reset();
		Go(StateID.CHAOS_BATTLE);
		ChaosRewardCompleteHandler done = Load<ChaosRewardCompleteHandler>("ChaosRewardComplete");
		done.Init(-7);
		Assert.Equal("-7", done.rankingPoint.text);
		// While inactive, it leaves the state unchanged for 8 s; active again after Init(0), it
		// reaches CHAOS_LOBBY within 7.5 s.
		done.gameObject.SetActive(false);
		EngineHost.Seconds(8f);
		Assert.Equal(StateID.CHAOS_BATTLE, State);
		done.gameObject.SetActive(true);
		done.Init(0);
		EngineHost.Seconds(7.5f);
		Assert.Equal(StateID.CHAOS_LOBBY, State);
	}

	[Fact]
	public void DefeatGuidesShowPointsAndLeaveByTheirButtons()
	{
		EngineHost.Reset();
		Go(StateID.LOBBY, StateID.CHAOS_BATTLE);
		ChaosDefeatGuideHandler guide = Load<ChaosDefeatGuideHandler>("ChaosDefeatGuide");
		// Positive points get a leading plus, so 15 shows as "+15", while -7 above kept its own
		// minus.
		guide.Init(15);
		Assert.Equal("+15", guide.rankingPoint.text);
		Tap(guide, "TownBtn");
		// The button hides the guide at once, but the state change needs the two frames.
		Assert.False(guide.gameObject.activeSelf);
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, State);
		ChaosTimeOverHandler over = Load<ChaosTimeOverHandler>("ChaosTimeOver");
		Tap(over, "ItemBtn");
		Assert.True(UI.GetUIRoot(UIType.Equipment).activeSelf && !over.gameObject.activeSelf);
	}

	[Fact]
	public void StatusPanelAddsTheOptionsOfEquippedItemsOnlyAndFillsEquippedSkillSlots()
	{
		EngineHost.Reset();
		User.BattleAbility.Attack = 100;
		User.BattleAbility.AttackSpeed = 1.5f;
		User.BattleAbility.ReduceDamage = 0.1234f;
		// Two identical items are added but only the first is equipped. The expected totals count
		// that item alone, so counting the second item's options would change them.
		User.EquipItemList.Add(Item(101, 80, 15400000));
		User.EquipItemList.Add(Item(101, 80, 15400000));
		User.EquipItemList[0].IsEquiped = true;
		User.EquipSkillList.AddRange(new[] { new UserSkillInfo(2), new UserSkillInfo(0) });
		CharacterStatusPanelHandler panel = Load<CharacterStatusPanelHandler>("CharacterStatusPanel");
		// ReduceDamage 0.1234 is shown to one decimal place as 12.3%.
		Assert.Equal("16.0%|660|12.3%", panel.criticalChance.text + "|" + panel.rageDamage.text + "|" + panel.reduceDamage.text);
		List<StatusSkillInfoHandler> skills = panel.skillInfoList;
		// Skill 2 fills slot 0 with level "2" and icon skill_guard. Skill 0 leaves slot 1 hidden,
		// and slot 2, with no entry at all, is hidden too.
		Assert.True(skills[0].infoRoot.activeSelf);
		Assert.Equal("2|skill_guard", skills[0].skillLevel.text + "|" + skills[0].skillIcon.spriteName);
		Assert.False(skills[1].infoRoot.activeSelf || skills[2].infoRoot.activeSelf);
	}

	static KeyValuePair<ContentsMessageType, CongratulationInfo> Message(string npc)
	{
		// An Attendance message whose dialogue is the NPC name followed by " says".
		return new KeyValuePair<ContentsMessageType, CongratulationInfo>(ContentsMessageType.Attendance, new CongratulationInfo { NpcName = npc, Message = npc + " says" });
	}

	static TownMessageHandler Town(string npc)
	{
		// Shows the town message UI and queues one message without displaying it;
		// CheckEventMessage or a closing screen shows it later.
		UI.ShowUI(UIType.TownMessageHandler);
		TownMessageHandler town = UI.GetUIRoot<TownMessageHandler>(UIType.TownMessageHandler);
		town.eventMessages.Add(Message(npc));
		return town;
	}

	static EffectHandler Effect()
	{
		// MainMenu and Equipment are shown first because the effect results update them, as the
		// gold-label and reinforce-panel checks show.
		UI.ShowUI(UIType.MainMenu);
		UI.ShowUI(UIType.Equipment);
		EffectHandler fx = Load<EffectHandler>("EffectHandler");
		fx.Init();
		return fx;
	}

	[Fact]
	public void ForgedItemIsComparedWithTheWornOneAndAGradeUpMarksNewOptions()
	{
		EngineHost.Reset();
		EffectHandler fx = Effect();
		EquipItemInfo worn = Item(101, 120);
		worn.IsEquiped = true;
		User.EquipItemList.Add(worn);
		fx.StartEffect(EffectHandler.EFFECTTYPE.ITEM_CREATE);
		// The worn item's 120 against the forged item's 150 gives "+30" with an up arrow.
		// Shield_Block is 40 on both, so the second arrow stays hidden. The OK button appears
		// between 1 s and 2 s.
		fx.EndEffect(null, Item(101, 150, 5000000));
		EngineHost.Seconds(1f);
		Assert.False(fx.okBtn.activeSelf);
		EngineHost.Seconds(1f);
		Assert.True(fx.okBtn.activeSelf && fx.itemInfoPanel.activeSelf && fx.upDownArrowList[0].enabled && !fx.upDownArrowList[1].gameObject.activeSelf);
		Assert.Equal("forge_success_bg|+30|icon_stat_up", fx.successBackGround.spriteName + "|" + fx.mainOptUpDownValueList[0].text + "|" + fx.upDownArrowList[0].spriteName);
		Assert.Equal(0.25f, fx.expBar.fillAmount);

		fx.StartEffect(EffectHandler.EFFECTTYPE.ITEM_REINFORCE);
		// Going from item 101 to 102 shows title 2065; the sub-option both items share stays white
		// and the added 7000000 one turns blue.
		fx.EndEffect(Item(101, 120, 5000000), Item(102, 150, 5000000, 7000000));
		EngineHost.Seconds(2f);
		Assert.Equal(Util.GetString("2065"), fx.title.text);
		Assert.Equal(Color.white, fx.subOptValueList[0].color);
		Assert.Equal(Color.blue, fx.subOptValueList[1].color);
		fx.OnOKBtn();
		Assert.False(fx.gameObject.activeSelf);
	}

	[Fact]
	public void ReinforceAndOptionChangeHandOffToTheirResultScreens()
	{
		EngineHost.Reset();
		User.Gold = 500;
		EquipItemInfo item = Item(101, 80, 15000000);
		User.EquipItemList.Add(item);
		EffectHandler fx = Effect();

		fx.StartEffect(EffectHandler.EFFECTTYPE.ITEM_REINFORCE);
		// Gold drops to 300 after StartEffect; the main menu's gold label shows 300, not 500.
		User.Gold = 300;
		fx.EndEffect(null, item);
		EngineHost.Seconds(2f);
		// With no previous item, the reinforce effect closes itself within 2 s and hands over to
		// ItemReinforceResult and to the Equipment reinforce panel.
		Assert.False(fx.gameObject.activeSelf);
		ReinforceResultHandler result = UI.GetUIRoot<ReinforceResultHandler>(UIType.ItemReinforceResult);
		Assert.Equal(item.ItemName, result.itemName.text);
		Assert.Equal(0.25f, result.expBar.fillAmount);
		Assert.Equal("300", UI.GetUIRoot<MainMenuHandler>(UIType.MainMenu).goldLabel.text);
		EquipmentHandler eq = UI.GetUIRoot<EquipmentHandler>(UIType.Equipment);
		Assert.True(eq.reinforcePanel.activeSelf);
		Assert.Equal(item.ItemName, eq.reinforceItemName.text);
		Assert.Equal(1, eq.scrollRoot.transform.childCount);

		fx.StartEffect(EffectHandler.EFFECTTYPE.ITEM_OPTIONCHANGE);
		fx.EndEffect(item, Item(101, 80, 30000000, 5000000));
		EngineHost.Seconds(2f);
		ItemOptionChangeResultHandler opt = UI.GetUIRoot<ItemOptionChangeResultHandler>(UIType.ItemOptionChangeResult);
		// One sub-option before and two after: the first lines differ, the previous second line is
		// empty and the new one is filled.
		Assert.NotEqual(opt.prevOptList[0].text, opt.curOptList[0].text);
		Assert.Equal(string.Empty, opt.prevOptList[1].text);
		Assert.NotEqual(string.Empty, opt.curOptList[1].text);
	}

	[Fact]
	public void SkillReinforceShowsTheSkillPanel()
	{
		EngineHost.Reset();
		EffectHandler fx = Effect();
		fx.StartEffect(EffectHandler.EFFECTTYPE.SKILL_REINFORCE);
		// The skill overload of EndEffect shows the skill panel instead of the item panel.
		fx.EndEffect(new UserSkillInfo(2));
		EngineHost.Seconds(2f);
		Assert.True(fx.skillInfoPanel.activeSelf && !fx.itemInfoPanel.activeSelf && fx.okBtn.activeSelf);
		Assert.Equal("skill_guard|2", fx.skillIcon.spriteName + "|" + fx.skillLevel.text);
	}

	[Fact]
	public void EndingScrollsTenTimesFasterWhilePressedAndCloseShowsTheNextMessage()
	{
		EngineHost.Reset();
		TownMessageHandler town = Town("Mira");
		EndingScrollHandler end = Load<EndingScrollHandler>("EndingScroll");
		end.Init();
		EngineHost.Frame();
		Transform scroll = end.tweenPos.transform;
		float y = scroll.localPosition.y;
		scroll.SendMessage("OnPress", true);
		EngineHost.Seconds(1f);
		scroll.SendMessage("OnPress", false);
		// Pressed for 1 s, the scroll moves 600 units; released for 1 s, it moves 60, a ratio of
		// ten.
		Assert.Equal(600f, scroll.localPosition.y - y, 0);
		y = scroll.localPosition.y;
		EngineHost.Seconds(1f);
		Assert.Equal(60f, scroll.localPosition.y - y, 0);
		// Closing shows the message queued by Town, so Mira's name is on the congratulation.
		Tap(end, "CloseBtn");
		Assert.False(end.gameObject.activeSelf);
		Assert.Equal("Mira", town.congratulation.npcName.text);
	}

	[Fact]
	public void ClosingACongratulationShowsTheNextTownMessage()
	{
		EngineHost.Reset();
		TownMessageHandler town = Town("Mira");
		town.CheckEventMessage();
		// Rolf is queued while Mira is showing. The first OK shows Rolf and the second, with the
		// queue empty, closes the screen.
		town.eventMessages.Add(Message("Rolf"));
		Assert.Equal("Mira says", town.congratulation.dialogue.text);
		EngineHost.Tap(town.congratulation.okBtn);
		Assert.True(town.congratulation.gameObject.activeSelf);
		Assert.Equal("Rolf", town.congratulation.npcName.text);
		EngineHost.Tap(town.congratulation.okBtn);
		Assert.False(town.congratulation.gameObject.activeSelf);
	}

	[Fact]
	public void LoadingShowsAPictureWithItsTipAndCyclesMessagesUntilHidden()
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("UI/LoadingManager"));
		LoadingManager loading = Singleton<LoadingManager>.Instance;
		loading.Show();
		// The tip key is 200 plus the number in the texture name from index 8 on; if that part
		// reads 3, the key is "203".
		string tip = (200 + int.Parse(loading.loadingImage.mainTexture.name.Substring(8))).ToString();
		Assert.Equal(Util.GetString(tip), loading.tooltipLabel.text);
		// By 1.25 s the cycling label shows string 255. After Hide it stays on 255 for another
		// second and the anchor is off.
		EngineHost.Seconds(1.25f);
		Assert.Equal(Util.GetString("255"), loading.loadingLabel.text);
		loading.Hide();
		EngineHost.Seconds(1f);
		Assert.Equal(Util.GetString("255"), loading.loadingLabel.text);
		Assert.False(loading.anchor.activeSelf);
	}

	[Fact]
	public void OfferingSlotShowsTheItemOnItsGradeBackground()
	{
		EngineHost.Reset();
		OfferingBtn slot = Load<OfferingBtn>("OfferingBtn");
		slot.Init(new ItemInfo(102));
		Assert.True(slot.collider.enabled && slot.itemIcon.gameObject.activeSelf);
		// Item 102 gets the rare background sprite; Init(null) sets the blank sprite and hides the
		// icon.
		Assert.Equal("enchant_icon_rare-copy", slot.backGround.spriteName);
		slot.Init(null);
		Assert.True(slot.backGround.spriteName == "enchant_icon_blank" && !slot.itemIcon.gameObject.activeSelf);
	}

	[Fact]
	public void TopStatePausesAndGoesBackToTownOutsideChaosAndCompletesTheChaosBattle()
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("UI/LoadingManager"));
		Go(StateID.LOBBY, StateID.DUNGEON);
		User.Gold = 1234567;
		TopStateManager top = Load<TopStateManager>("TopState");
		// n0 formats with the current culture's group separators and no decimals, so the expected
		// text follows the same culture.
		Assert.Equal(1234567.ToString("n0"), top.goldLabel.text);
		Tap(top, "PauseBtn");
		// Pause stops time, swaps the icon to btn_play and opens popup 3309; OK in the dungeon
		// restores time and returns to LOBBY.
		Assert.True(top.IsStop && Time.timeScale == 0f && top.pauseBtnIcon.spriteName == "btn_play");
		PopupData popup = Singleton<PopupManager>.Instance.CurPopupInfo;
		Assert.Equal(Util.GetString("3309"), popup.Msg);
		Tap(popup.Obj.transform, "OkBtn");
		EngineHost.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(StateID.LOBBY, State);

		// In chaos mode a server is needed: OK sets the battle's Pause flag and stays in
		// CHAOS_BATTLE, and Wait pumps frames until CHAOS_LOBBY arrives with time restored.
		GameServer server = ApiTests.Serve();
		Go(StateID.CHAOS_BATTLE);
		UI.ShowUI(UIType.Chaos);
		top = Load<TopStateManager>("TopState");
		Tap(top, "PauseBtn");
		Assert.Equal(0f, Time.timeScale);
		Tap(Singleton<PopupManager>.Instance.CurPopupInfo.Obj.transform, "OkBtn");
		Assert.True(UI.GetUIRoot<ChaosBattleManager>(UIType.Chaos).IsBattleFlag(BattleFlag.Pause));
		Assert.Equal(StateID.CHAOS_BATTLE, State);
		ApiTests.Wait(() => { EngineHost.Frame(); return State == StateID.CHAOS_LOBBY; });
		Assert.Equal(1f, Time.timeScale);
		server.Stop();
	}

	[Fact]
	public void CombatStringPopsShrinksFadesAndGoes()
	{
		EngineHost.Reset();
		StringManager s = Load<StringManager>("CombatString");
		s.Play();
		// At 0.45 s the string is back at scale one, by 1.05 s the panel alpha is 0, and by 2.05 s
		// the object is destroyed.
		EngineHost.Seconds(0.45f);
		Assert.Equal(Vector3.one, s.transform.localScale);
		EngineHost.Seconds(0.6f);
		Assert.Equal(0f, s.GetComponent<UIPanel>().alpha);
		EngineHost.Seconds(1f);
		Assert.True(s == null);
	}
}
