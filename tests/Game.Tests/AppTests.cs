/*
 * Exercises the app layer on EngineHost: saved game options, Escape in each game state, and the
 * PopupManager queue. Tests reset the host, then use the helpers: Esc and Press advance one frame
 * after their input, Go advances two after a state change, and Shown reads the current popup's
 * handler. Popup callbacks go to Ok and Cancel, whose counters the tests compare.
 */
using Client.Enum;
using Common;
using UnityEngine;
using Xunit;

public class AppTests
{
	/// <summary>
	/// xUnit makes a new instance per test, so both counters start at zero; tests compare them as
	/// an (ok, cancel) pair.
	/// </summary>
	int ok, cancel;
	void Ok() { ok++; }
	void Cancel() { cancel++; }

	static PopupManager Popups { get { return Singleton<PopupManager>.Instance; } }
	static UIManager UI { get { return Singleton<UIManager>.Instance; } }
	static Appmanager App { get { return Singleton<Appmanager>.Instance; } }
	static StateID State { get { return Singleton<StateManager>.Instance.CurrentState.ID; } }
	/// <summary>
	/// Throws when no popup is up, since CurPopupInfo is then null, so it is read only after a
	/// popup shows.
	/// </summary>
	static PopupHandler Shown { get { return Popups.CurPopupInfo.Obj.GetComponent<PopupHandler>(); } }

	/// <summary>
	/// Passing false leaves App untouched, as the popup-only tests do; otherwise IsExitPopup starts
	/// each test false.
	/// </summary>
	static void Begin(bool app = true)
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("UI/LoadingManager"));
		if (app) App.IsExitPopup = false;
	}

	static void Esc() { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }
	static void Press(string button) { EngineHost.Tap(Popups.CurPopupInfo.Obj.transform.Find(button).gameObject); EngineHost.Frame(); }
	static void Go(StateID id) { Singleton<StateManager>.Instance.GotoState(id); EngineHost.Frames(2); }

	[Fact]
	public void GameOptionIsKeptInPlayerPrefsAndSoundOffMutes()
	{
		// GAME_PLAYERPREFS points saved prefs at this file; deleting it first, which doesn't throw
		// when it's absent, makes the first Reset start from defaults.
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-apptests.json");
		System.IO.File.Delete(file);
		System.Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", file);
		try
		{
			EngineHost.Reset();
			GameOption o = App.m_gameOption;
			Assert.True(o.m_isSound && o.m_isVib && !o.m_isBattleFX && !o.m_isTermsAgree);
			o.m_isSound = false;
			o.m_isBattleFX = true;
			o.Save();
			// Save applies sound at once: sound off sets the listener volume to 0.
			Assert.Equal(0f, AudioListener.volume);

			EngineHost.Reset();
			// After Reset the volume is 1 until App is read; reading App.m_gameOption loads the
			// saved file and mutes again, 1 → 0.
			Assert.Equal(1f, AudioListener.volume);
			o = App.m_gameOption;
			Assert.True(!o.m_isSound && o.m_isVib && o.m_isBattleFX && !o.m_isTermsAgree);
			Assert.Equal(0f, AudioListener.volume);

			// OptionVib 2 loads as vibration off, so Load doesn't treat every non-zero value as
			// on.
			PlayerPrefs.SetInt("OptionVib", 2);
			o.Load();
			Assert.False(o.m_isVib);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", null);
			System.IO.File.Delete(file);
		}
	}

	[Fact]
	public void EscapeClosesGamePopupThenUIPopupThenAsksToQuitWithTimePaused()
	{
		Begin();
		Popups.OpenPopup("a", PopupType.TwoBtn, Ok, Cancel);
		UI.ShowUI(UIType.ItemOptionChangeResult);
		// Escape closes the game popup first, through its cancel callback, and leaves the UI
		// window open; the next Escape closes the window.
		Esc();
		Assert.Null(Popups.CurPopupInfo);
		Assert.Equal(1, cancel);
		Assert.True(UI.GetUIRoot(UIType.ItemOptionChangeResult).activeSelf);
		Esc();
		Assert.False(UI.GetUIRoot(UIType.ItemOptionChangeResult).activeSelf);
		Assert.Null(Popups.CurPopupInfo);

		Go(StateID.LOGIN);
		// With nothing open in LOGIN, Escape asks to quit with text 3308 and sets timeScale to 0;
		// Cancel restores 1 and stays, Ok sets QuitRequested.
		Esc();
		Assert.True(App.IsExitPopup);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Util.GetString("3308"), Shown.message.text);
		Press("CancelBtn");
		Assert.False(App.IsExitPopup);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(StateID.LOGIN, State);
		Esc();
		Press("OkBtn");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void EscapeWithNetworkGuardOrRunningTutorialAsksToQuit()
	{
		Begin();
		Go(StateID.DUNGEON);
		NetworkGuardUI guard = Singleton<NetworkGuardUI>.Instance;
		guard.Show();
		// Here the quit prompt hides the network guard and leaves timeScale at 1; Cancel shows the
		// guard again.
		Esc();
		Assert.True(App.IsExitPopup);
		Assert.False(guard.IsShow());
		Assert.Equal(1f, Time.timeScale);
		Press("CancelBtn");
		Assert.True(guard.IsShow());
		Assert.False(App.IsExitPopup);

		guard.Hide();
		TutorialManager tutorial = Singleton<TutorialManager>.Instance;
		tutorial.SetState(ETutorialType.Tower, ETutorialState.Progress);
		tutorial.TryCurrentEventFinish(TutorialGroup.Tower);
		Assert.Equal(ETutorialState.Finish, TutorialManager.GetState(ETutorialType.Tower));
		Esc();
		Assert.Equal(Util.GetString("3308"), Shown.message.text);
		Press("OkBtn");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void EscapeInOptionGoesBackAndInBattleAsksToGoToTown()
	{
		Begin();
		Go(StateID.LOBBY);
		Go(StateID.OPTION);
		Time.timeScale = 0;
		Esc();
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, State);
		Assert.Equal("LOBBY", EngineHost.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Popups.CurPopupInfo);

		Go(StateID.DUNGEON);
		UI.ShowUI(UIType.Dungeon);
		DungeonBattleManager dungeon = UI.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
		// Escape in a dungeon battle shows text 3309 and pauses time without setting IsExitPopup;
		// Cancel resumes and clears the Pause flag set here, Ok returns to LOBBY.
		dungeon.SetBattleFlag(BattleFlag.Pause, true);
		Esc();
		Assert.Equal(0f, Time.timeScale);
		Assert.False(App.IsExitPopup);
		Assert.Equal(Util.GetString("3309"), Shown.message.text);
		Press("CancelBtn");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(dungeon.IsBattleFlag(BattleFlag.Pause));
		Esc();
		Press("OkBtn");
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, State);
		Assert.Equal("LOBBY", EngineHost.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EscapeInChaosBattleGoesBackInTestModeElseCompletesAndOtherStatesGoToLobby()
	{
		Begin();
		Go(StateID.LOBBY);
		Go(StateID.CHAOS_BATTLE);
		Esc();
		Assert.Null(Popups.CurPopupInfo);
		Assert.Equal(1f, Time.timeScale);
		// Escape opened nothing while the Chaos UI was hidden; once it is shown, test mode gives
		// text 3309 and Ok goes to LOBBY.
		UI.ShowUI(UIType.Chaos);
		Singleton<UserInfo>.Instance.LiveChaosMap.IsTestMode = true;
		Esc();
		Assert.Equal(Util.GetString("3309"), Shown.message.text);
		Press("OkBtn");
		EngineHost.Frames(2);
		Assert.Equal(StateID.LOBBY, State);
		Assert.Equal(1f, Time.timeScale);

		Go(StateID.CHAOS_BATTLE);
		UI.ShowUI(UIType.Chaos);
		Singleton<UserInfo>.Instance.LiveChaosMap.IsTestMode = false;
		Esc();
		// Outside test mode the text is 6210 and Cancel stays in CHAOS_BATTLE.
		Assert.Equal(Util.GetString("6210"), Shown.message.text);
		Press("CancelBtn");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(StateID.CHAOS_BATTLE, State);
		// The server runs only around the Ok that leads to CHAOS_LOBBY; the Wait predicate
		// advances one frame per check until the state changes.
		GameServer server = ApiTests.Serve();
		Esc();
		Press("OkBtn");
		ApiTests.Wait(() => { EngineHost.Frame(); return State == StateID.CHAOS_LOBBY; });
		Assert.Equal(1f, Time.timeScale);
		server.Stop();

		Esc();
		EngineHost.Frames(2);
		Assert.Null(Popups.CurPopupInfo);
		Assert.Equal(StateID.LOBBY, State);
		Assert.Equal("LOBBY", EngineHost.LoadedLevel);
	}

	[Fact]
	public void OpenPopupQueuesBehindAShownOrHiddenPopupAndEachTypeClosesThroughItsButton()
	{
		Begin(false);
		Popups.OpenPopup("first", PopupType.TwoBtn, Ok, Cancel);
		Popups.OpenPopup("second", PopupType.OneBtn, Ok, Cancel);
		// One handler exists for the two queued popups, and PopupCheck re-shows a hidden current
		// popup instead of skipping it.
		Assert.Single(Object.FindObjectsOfType<PopupHandler>());
		Popups.CurPopupInfo.Obj.SetActive(false);
		Popups.PopupCheck();
		Assert.Equal("first", Shown.message.text);
		Assert.True(Popups.CurPopupInfo.Obj.activeSelf);
		Press("CancelBtn");
		Assert.Equal((0, 1), (ok, cancel));
		Assert.Equal("second", Shown.message.text);
		// A OneBtn popup hides cancel and centres OK at x 0; EscapePopup fires its Ok, returns
		// true, and returns false once nothing is left.
		Assert.False(Shown.cancelBtn.activeSelf);
		Assert.Equal(0f, Shown.okBtn.transform.position.x);
		Assert.True(Popups.EscapePopup());
		Assert.Equal((1, 1), (ok, cancel));
		Assert.False(Popups.EscapePopup());

		Popups.OpenIconPopup("skill", PopupType.LearnSkill, null, "Icon_Skill", Ok);
		UnlockPopupHandler u = (UnlockPopupHandler)Shown;
		Assert.Equal("skill", u.itemName.text);
		// LearnSkill uses context 1143 and the skill_bg frame with title and cancel hidden;
		// TowerUnlock below, with no callback, has no frame or title.
		Assert.Equal(Util.GetString("1143"), u.context.text);
		Assert.Equal("skill_bg", u.iconBackground.spriteName);
		Assert.True(u.iconBackground.enabled);
		Assert.Equal("Icon_Skill", u.icon.spriteName);
		Assert.False(u.title.gameObject.activeSelf || u.cancelBtn.activeSelf);
		Press("OkBtn");
		Assert.Equal(2, ok);

		Popups.OpenIconPopup("tower", PopupType.TowerUnlock, null, "Icon_Tower");
		u = (UnlockPopupHandler)Shown;
		Assert.Equal(Util.GetString("3326"), u.context.text);
		Assert.False(u.iconBackground.enabled || u.title.gameObject.activeSelf);
		Assert.True(Popups.EscapePopup());

		Popups.OpenTextuerIconPopup("forge", PopupType.ForgeUnlock, TextureType.Item, "Icon_Sword", Ok);
		u = (UnlockPopupHandler)Shown;
		// The texture ForgeUnlock popup shows its title but no cancel, and EscapePopup calls Ok,
		// bringing ok to 3.
		Assert.Equal(Util.GetString("4152"), u.context.text);
		Assert.True(u.title.gameObject.activeSelf);
		Assert.False(u.cancelBtn.activeSelf);
		Assert.True(Popups.EscapePopup());
		Assert.Equal(3, ok);
		Assert.Null(Popups.CurPopupInfo);
	}

	[Fact]
	public void IconPopupsWaitForTheirSceneAndShowOneAfterAnother()
	{
		Begin(false);
		Popups.OpenIconPopup("a", PopupType.TwoBtn, null, "Icon_Sword", Ok, Cancel, "LOBBY");
		Popups.OpenIconPopup("b", PopupType.OneBtn, null, "Icon_Armor", Ok, null, "LOBBY");
		// LOBBY popups wait while another scene is loaded; a texture popup with no scene shows at
		// once, texture icon on and sprite icon off.
		Assert.Null(Popups.CurPopupInfo);
		Popups.OpenTextuerIconPopup("c", PopupType.TwoBtn, TextureType.Item, "Icon_Rune");
		Assert.Equal("c", Shown.message.text);
		Assert.True(Shown.imageIconRoot.activeSelf && Shown.iconTexture.gameObject.activeSelf);
		Assert.False(Shown.icon.gameObject.activeSelf);

		Go(StateID.LOBBY);
		// Entering LOBBY shows the queued popups in order, one handler at a time; the Ok presses
		// leave cancel at 0.
		Assert.Equal("a", Shown.message.text);
		Assert.Equal("Icon_Sword", Shown.icon.spriteName);
		Assert.False(Shown.iconTexture.gameObject.activeSelf);
		Assert.Single(Object.FindObjectsOfType<PopupHandler>());
		Press("OkBtn");
		Assert.Equal("b", Shown.message.text);
		Press("OkBtn");
		Assert.Equal((2, 0), (ok, cancel));
		Assert.Null(Popups.CurPopupInfo);

		Popups.OpenPopup("d", PopupType.OneBtn);
		GameObject d = Popups.CurPopupInfo.Obj;
		// OnChangeCompleteScene drops the current popup record but leaves its GameObject alive and
		// active.
		Popups.OnChangeCompleteScene();
		Assert.Null(Popups.CurPopupInfo);
		Assert.True(d != null && d.activeSelf);
	}

	[Fact]
	public void ElixirPopupShowsItsEffectAndClosesThroughCancel()
	{
		Begin(false);
		// Elixir 201 fills title 20201, context 3330 and text 20202 with 20 and 2.0, shows cancel,
		// and Escape closes it without Ok; id 999 below opens nothing.
		Popups.OpenElixirUsePopup(201, Ok);
		UnlockPopupHandler u = (UnlockPopupHandler)Shown;
		Assert.Equal(Util.GetString(20201), u.title.text);
		Assert.True(u.title.gameObject.activeSelf && u.cancelBtn.activeSelf);
		Assert.Equal(Util.GetString("3330"), u.context.text);
		Assert.Equal(string.Format(Util.GetString(20202), 20, 2.0), u.itemName.text);
		Assert.True(Popups.EscapePopup());
		Assert.Equal(0, ok);

		Popups.OpenElixirUsePopup(202, Ok);
		Assert.Equal(string.Format(Util.GetString(20204), 500), ((UnlockPopupHandler)Shown).itemName.text);
		Press("OkBtn");
		Assert.Equal(1, ok);

		Popups.OpenElixirUsePopup(999, Ok);
		Assert.Null(Popups.CurPopupInfo);
	}
}
