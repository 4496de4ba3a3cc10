/*
 * Drives the top bar and pause control. Refresh copies gold, runes, level, experience and HP from
 * UserInfo into the labels and bars, and runs on every enable. StopGame toggles the global
 * Time.timeScale and, when pausing, opens a two-button popup whose handlers resume play and may
 * leave the state.
 */
using UnityEngine;
using Client.Enum;

public class TopStateManager : Singleton<TopStateManager>
{
	public bool IsStop { get { return isStop; } }

    public UISprite pauseBtnIcon;
	public TweenColor pauseBtnTween;

    public UILabel goldLabel;
    public UILabel runeLabel;
    public UILabel levelLabel;
    public UISprite expBar;

    public UILabel hpLabel;
    public UISprite hpBar;

    bool isStop = false;

    void OnEnable()
    {
        Refresh();
		pauseBtnTween.enabled = false;
    }

    public void Refresh()
    {
		goldLabel.text	= string.Format("{0:n0}", Singleton<UserInfo>.Instance.Gold);
		runeLabel.text	= string.Format("{0:n0}", Singleton<UserInfo>.Instance.Rune);
		
        levelLabel.text = Singleton<UserInfo>.Instance.CharInfo.Level.ToString();
        expBar.fillAmount = Singleton<UserInfo>.Instance.CharInfo.ExpRate;

        hpLabel.text = Singleton<UserInfo>.Instance.LiveChar.CurrentHP.ToString();
		// For example, CurrentHP 50 of MaxHP 200 fills the bar to 0.25.
		hpBar.fillAmount = (float)Singleton<UserInfo>.Instance.LiveChar.CurrentHP / (float)Singleton<UserInfo>.Instance.LiveChar.MaxHP;
    }

	public void StopGame()
	{
        // Any positive time scale counts as running and any zero as paused. Resuming always sets
        // the scale to 1, not to its value before the pause.
        if (Time.timeScale > 0)
		{
			PauseGame(true);

			// In a chaos battle outside test mode, confirming sends completion to
			// ChaosBattleManager. Test mode and all other states offer to leave.
			if (StateManager.Instance.CurrentState.ID == StateID.CHAOS_BATTLE)
			{
				if (UserInfo.Instance.LiveChaosMap.IsTestMode)
					PopupManager.Instance.OpenPopup(Util.GetString("3309"), PopupType.TwoBtn, OnClickGoTownPopupOK, OnClickGoTownPopupCancel);
				else
					PopupManager.Instance.OpenPopup(Util.GetString("6210"), PopupType.TwoBtn, UIManager.Instance.GetUIRoot<ChaosBattleManager>(UIType.Chaos).OnSendChaosComplete, OnClickGoTownPopupCancel);
			}
			else
			{
				PopupManager.Instance.OpenPopup(Util.GetString("3309"), PopupType.TwoBtn, OnClickGoTownPopupOK, OnClickGoTownPopupCancel);
			}
		}
		else
		{
			PauseGame(false);
		}
	}

	void PauseGame(bool pause)
	{
        if (pause == true)
		{
            Time.timeScale = 0f;
            pauseBtnIcon.spriteName = "btn_play";
			pauseBtnTween.enabled = true;
	
			isStop = true;
		}
		else
		{
            Time.timeScale = 1f;
            pauseBtnIcon.spriteName = "btn_pause";
			pauseBtnTween.enabled = false;

			isStop = false;   
		}
	}

	void OnClickGoTownPopupOK()
	{
		// Time.timeScale is global, so it is restored before going back a state. Otherwise the
		// following state would start frozen.
		PauseGame(false);
		SoundManager.StopBgm();
		StateManager.Instance.BackState();
	}

	void OnClickGoTownPopupCancel()
	{
		PauseGame(false);   
	}
}
