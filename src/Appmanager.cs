/*
 * Keeps the persisted game options and a scene-surviving app object that turns the Escape key into
 * back, quit and return-to-lobby actions. GameOption stores four flags as 1/0 ints in PlayerPrefs
 * and mirrors the sound flag onto the global audio volume. Appmanager creates and loads it once in
 * Awake. Each Escape press walks a fixed priority chain and stops at the first handler that acts.
 * Popups pause the game through Time.timeScale, and their callbacks, other than GameClose, set it
 * back to 1.
 */
using UnityEngine;
using System;

public class GameOption
{
	public bool m_isSound { get; set; }
	public bool m_isVib { get; set; }
	public bool m_isBattleFX { get; set; }
	public bool m_isTermsAgree { get; set; }

	public void Load()
	{
		// Missing keys fall back to sound and vibration on, battle effects and terms agreement
		// off; only a stored 1 reads as true.
		int isSound = PlayerPrefs.GetInt( "OptionSound", 1 );
		int isVib = PlayerPrefs.GetInt( "OptionVib", 1 );
		int isBattleFX = PlayerPrefs.GetInt( "BattleFX", 0 );
		int isTermsAgree = PlayerPrefs.GetInt( "TermsAgree", 0 );
		m_isSound = (isSound == 1)?true:false;
		m_isVib = (isVib == 1)?true:false;
		m_isBattleFX = (isBattleFX == 1) ? true : false;
		m_isTermsAgree = (isTermsAgree == 1) ? true : false;
		// Sound is all-or-nothing global volume, so loading alone mutes or unmutes the game.
		if ( m_isSound )		AudioListener.volume = 1f;
		else					AudioListener.volume = 0f;
		
	}
	
	public void Save()
	{
		if ( m_isSound )		PlayerPrefs.SetInt("OptionSound", 1);
		else					PlayerPrefs.SetInt("OptionSound", 0);
		
		if ( m_isVib )			PlayerPrefs.SetInt("OptionVib", 1);
		else					PlayerPrefs.SetInt("OptionVib", 0);

		if ( m_isBattleFX )			PlayerPrefs.SetInt("BattleFX", 1);
		else						PlayerPrefs.SetInt("BattleFX", 0);

		if ( m_isTermsAgree )		PlayerPrefs.SetInt("TermsAgree", 1);
		else						PlayerPrefs.SetInt("TermsAgree", 0);

		if ( m_isSound )		AudioListener.volume = 1f;
		else					AudioListener.volume = 0f;
		
		// Re-reading the keys just written brings the properties back in step with PlayerPrefs and
		// applies the volume again.
		Load(); 
	}
}

public class Appmanager : Singleton<Appmanager>
{
	GameOption _gameOption;

	public bool IsExitPopup { get; set; }
	/// <summary>
	/// Read-only; the instance is created in Awake, so this returns null before then.
	/// </summary>
	public GameOption m_gameOption
	{
		get	{ return _gameOption; }
	}
	
	void Awake()
	{
		Appmanager instance = Appmanager.Instance;		
		DontDestroyOnLoad (this);
		// Seeds Unity's random generator from the tick count so each launch draws a different
		// sequence.
		UnityEngine.Random.seed= Environment.TickCount;
		_gameOption = new GameOption();
		m_gameOption.Load();
		IsExitPopup = false;
	}

	string text;
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			// Order matters: an open popup or UI panel gets first claim on Escape, and a true
			// result from either ends handling for this frame.
			if( Singleton<PopupManager>.Instance.EscapePopup() ) {
				return;
			}
			if( Singleton<UIManager>.Instance.ClosePopupUI() ) {
				return;
			}
			else if( Singleton<NetworkGuardUI>.Instance.IsShow() ) {
				// While the network guard screen is up, Escape offers to quit instead of
				// navigating.
				EndGamePopup();
			}
			else if( TutorialManager.GetState( Common.ETutorialType.Battle ) != Common.ETutorialState.None ||
			         TutorialManager.GetState( Common.ETutorialType.Dungeon ) != Common.ETutorialState.None ||
			         TutorialManager.GetState( Common.ETutorialType.Shop ) != Common.ETutorialState.None ||
			         TutorialManager.GetState( Common.ETutorialType.Forge ) != Common.ETutorialState.None ||
			         TutorialManager.GetState( Common.ETutorialType.Skill ) != Common.ETutorialState.None || 
					 TutorialManager.GetState( Common.ETutorialType.Tower ) != Common.ETutorialState.None || 
					 TutorialManager.GetState( Common.ETutorialType.Chaos ) != Common.ETutorialState.None ) {
				// Any tutorial not in the None state blocks navigation, so Escape only offers to
				// quit.
				EndGamePopup();
			}			
			else if( Singleton<StateManager>.Instance.CurrentState.ID == StateID.OPTION ) {
				Singleton<StateManager>.Instance.BackState();
				Time.timeScale = 1;
			}
			else if( Singleton<StateManager>.Instance.CurrentState.ID == StateID.LOBBY || Singleton<StateManager>.Instance.CurrentState.ID == StateID.PATCHER 
				|| Singleton<StateManager>.Instance.CurrentState.ID == StateID.LOGIN || Singleton<StateManager>.Instance.CurrentState.ID == StateID._NONE
				|| Singleton<StateManager>.Instance.CurrentState.ID == StateID.INTRO ) {
				// Entry-flow and lobby states have nowhere to go back to, so Escape offers to quit
				// and pauses until a button is pressed.
				EndGamePopup();
				Time.timeScale = 0;
			}
			else if( Singleton<StateManager>.Instance.CurrentState.ID == StateID.DUNGEON || Singleton<StateManager>.Instance.CurrentState.ID == StateID.TOWER_BATTLE 
			        || Singleton<StateManager>.Instance.CurrentState.ID == StateID.CHAOS_BATTLE) {
				// Battle states pause before asking whether to leave.
				Time.timeScale = 0;
				GoTownPopup();
			}
			else {
				GoTown();	
			}
		}
	}
	/// <summary>
	/// Marks the exit prompt as open and hides the network guard UI; GameClose is the first button
	/// delegate and EndBox, which undoes both, is the second.
	/// </summary>
	public void EndGamePopup() {
		IsExitPopup = true;
		Singleton<NetworkGuardUI>.Instance.HideForExitPopup();
		Singleton<PopupManager>.Instance.OpenPopup( Util.GetString( "3308" ), Client.Enum.PopupType.TwoBtn, new VoidDelegate( GameClose ), new VoidDelegate( EndBox ) );
	}
	/// <summary>
	/// Callers pause time beforehand; outside a chaos battle confirming goes to the lobby through
	/// GoTown.
	/// </summary>
	public void GoTownPopup() {
		IsExitPopup = false;
		// In a chaos battle the popup opens only if the chaos UI exists; without it time resumes at
		// once. In test mode confirming returns to the previous state; otherwise it sends the chaos
		// completion.
		if(Singleton<StateManager>.Instance.CurrentState.ID == StateID.CHAOS_BATTLE) {
			if( Singleton<UIManager>.Instance.ExistUI(UIType.Chaos) ) {
				if( Singleton<UserInfo>.Instance.LiveChaosMap.IsTestMode )
					Singleton<PopupManager>.Instance.OpenPopup( Util.GetString("3309"), Client.Enum.PopupType.TwoBtn, new VoidDelegate(GoBackState), new VoidDelegate(EndBox) );		
				else
					Singleton<PopupManager>.Instance.OpenPopup( Util.GetString("6210"), Client.Enum.PopupType.TwoBtn, new VoidDelegate(Singleton<UIManager>.Instance.GetUIRoot<ChaosBattleManager>(UIType.Chaos).OnSendChaosComplete), new VoidDelegate(EndBox) );
			}
			else
				Time.timeScale = 1;
		}
		else
			Singleton<PopupManager>.Instance.OpenPopup( Util.GetString("3309"), Client.Enum.PopupType.TwoBtn, new VoidDelegate(GoTown), new VoidDelegate(EndBox) );
	}
	/// <summary>
	/// Cancel path for every popup opened here: resumes time, restarts a paused dungeon when its UI
	/// is loaded, and undoes EndGamePopup's flag and guard hiding.
	/// </summary>
	void EndBox() {
		Time.timeScale = 1;
		// 게임 종료 박스에서 취소 눌렀을때 던전중 hide된 몬스터 보이도록 처리
		if( Singleton<StateManager>.Instance.CurrentState.ID == StateID.DUNGEON ) {
			DungeonBattleManager dungeonManager = Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>( UIType.Dungeon );
			if( dungeonManager != null ) {
				dungeonManager.PlayGameOnStop();
			}
		}

		IsExitPopup = false;
		Singleton<NetworkGuardUI>.Instance.ShowForExitPopup();
	}
	
	void GoTown() {
		IsExitPopup = false;
		Time.timeScale = 1;
		Singleton<StateManager>.Instance.GotoState( StateID.LOBBY );
	}

	/// <summary>
	/// Confirm path for a test-mode chaos battle, returning to the prior state instead of the
	/// lobby.
	/// </summary>
	void GoBackState() {
		IsExitPopup = false;
		Time.timeScale = 1;
		Singleton<StateManager>.Instance.BackState();
	}

	void GameClose() {
		IsExitPopup = false;
		Util.Quit();
	}
}
