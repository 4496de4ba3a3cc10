/*
 * Adds battle state to an animated character: a step, a character state, perfect and defence
 * flags, and a pending ActionInfo. ExcuteAction turns that request into one Play, Blend, CrossFade
 * or PlayQueued call. Every animation call, AniStop included, first ends the battle manager's
 * perfect window for non-player characters and then hands off to CharacterPawn. Init must run
 * before that reset can reach the battle manager, because BattleUI stays null until then.
 */
using UnityEngine;
using Client.Enum;

public class CharAction : CharacterPawn
{
	/* public */ public enum eStep { INTRO, BATTLE }
	
	/* protecded */

	// UI
	protected BattleManagerBase BattleUI;

	protected Client.Enum.CharacterState characterState; // 몬스터 상태

	protected ActionInfo action;
	protected ActionInfo preAction;

	protected bool isMiss = false;

	// 몬스터 시간, 객체 정보
	protected float introTime; // 몬스터 등장 시간

	protected GESTURE_DIR lastDir = GESTURE_DIR.NONE;

	/* private */

	// Battle State
	private eStep currentStep = eStep.BATTLE;

	public bool isDef = false;
	public bool isPerfect = false;
	public bool isSecPerfect = false;

	public EffectSoundChange EffectSound { get; set; }

	/* public - Override Function */
	public virtual bool IsPlayer { get { return false; } }

	public virtual void Init()
	{
		BattleUI = Util.GetBattleManager();
	}

	protected virtual void DestroyCharacter()
	{
		// Only the first child is destroyed; any other children stay.
		if ( transform.childCount != 0 )
			NGUITools.Destroy( transform.GetChild(0).gameObject );
	}

	protected void ExcuteAction()
	{
		// A request with no clip name is not cleared, so it stays pending.
		if( action != null &&
			action.Ani != null )
		{
			switch ( action.Type )
			{
			case AnimationPlayType.Play:
				// A Speed of -1 or 0 falls back to Play's default speed of 1.0.
				if ( action.Speed > 0 )
					Play( action.Ani, action.Speed );
				else
					Play( action.Ani );

				// SubAni is blended after the main clip starts, so the two play at once.
				if ( action.SubAni != null )
					Blend( action.SubAni );
				break;
			case AnimationPlayType.Blend:
				if ( action.Speed > 0 )
					Blend( action.Ani, action.Speed );
				else
					Blend( action.Ani );
				break;
			// CrossFade and Queued ignore Speed, so these clips run at the default speed of 1.0.
			case AnimationPlayType.CrossFade:
				CrossFade( action.Ani );
				break;
			case AnimationPlayType.Queued:
				PlayQueued( action.Ani );
				break;
			default:
				break;
			}

			// Clearing action means each request plays once; preAction keeps the last one played.
			preAction = action;
			action = null;
		}
	}

	// 몬스터의 BattleState값 조정
	public void SetCurrStep(eStep e)	{ currentStep = e; }
	public eStep GetCurrStep()			{ return currentStep; }

	public float GetIntroTime()			{ return introTime; }

	public CharacterState GetState()	{ return characterState; }

	public void SetState(CharacterState nowState) { characterState = nowState; }

	/// <summary>
	/// The Inverse state is what counts as dead here.
	/// </summary>
	public bool IsDie()	{ return GetState() == CharacterState.Inverse? true:false; }
	
	public void PerfectStart() { isPerfect = true; }
	public void PerfectEnd() { isPerfect = false; }
	public void SecPerfectStart() { isSecPerfect = true; }
	public void SecPerfectEnd() { isSecPerfect = false; }
	public void SetDef(bool val) { isDef = val; }

	public void Miss(bool state)  { isMiss = state; }
	public GESTURE_DIR GetLastDir() { return lastDir; }
	public virtual void ReplaceWeapon(CharacterState state) { }

	// overide
	public override void AniStop()
	{
		TryResetPerfectEnd();
		base.AniStop();
	}

	public override void Play( string motion, float speed = 1.0f )
	{
		TryResetPerfectEnd();
		base.Play( motion, speed );
	}

	public override void PlayQueued( string motion, float speed = 1.0f )
	{
		TryResetPerfectEnd();
		base.PlayQueued( motion, speed );
	}

	public override void Blend( string motion, float speed = 1.0f )
	{
		TryResetPerfectEnd();
		base.Blend( motion, speed );
	}

	public override void CrossFade( string motion, float speed = 1.0f )
	{
		TryResetPerfectEnd();
		base.CrossFade( motion, speed );
	}

	private void TryResetPerfectEnd()
	{
		// Only non-player characters end the perfect window through their own animations.
		if ( IsPlayer == false && BattleUI != null )
			BattleUI.PerfectEnd();
	}

	public AnimationState GetAniState( string motion )
	{
		return ani[motion];
	}

	public void SetEffectSound( string Aname )
	{
		EffectSound.PlayEffectSound( Aname, 1.0f );
	}

	public void SoundPlay( string sound )
	{
		EffectSound.PlayEffectSound( sound, 1.0f );
	}
}
