/*
 * Wraps a legacy Animation component so each clip plays at a speed scaled by three rate
 * multipliers. Every play method records the clip in LastAni and sets its speed before starting
 * it. Changing a rate later reapplies it to that clip at the last requested speed. InitCharacter
 * must run first to find the Animation component.
 */
using UnityEngine;

public class CharacterPawn : MonoBehaviour
{
	/// <summary>
	/// Cross-fade time in seconds, used by CrossFade.
	/// </summary>
	protected const float lenth = 0.1f;

	protected Animation ani;

	public float motionSpeedRate = 1.0f;
	public float affectSpeedRate = 1.0f;
	public float baseSpeedRate = 1.0f;

	public string LastAni { get; set; }
	public float currentSpeed = 1.0f;

	/*
	에니메이션 타입이 구 타입
	*/

	/* Protected */
	protected virtual void InitCharacter()
	{
		// 캐릭터 인식
		ani = Util.FindComponent<Animation>( this.gameObject );
	}

	public virtual void AniStop () 
	{ 
		if( ani != null )
			ani.Stop();
	}

	public void SetMotionSpeed( float rate = 1.0f )
	{
		motionSpeedRate = rate;
		RefreshSpeed();
	}

	public void SetBaseSpeed( float rate = 1.0f )
	{
		baseSpeedRate = rate;
		RefreshSpeed();
	}

	public void SetAffectSpeed( float rate = 1.0f )
	{
		affectSpeedRate = rate;
		RefreshSpeed();
	}

	private void RefreshSpeed()
	{
		// Uses currentSpeed, so the last requested speed is kept and only the rates change.
		SetAnimSpeed( LastAni, currentSpeed );
	}

	protected void SetAnimWrapMode( string motion, WrapMode mode )
	{
		if( ani[motion] == null )
			Util.LogError( "if(ani[pMotion] == null) : motion- " + motion );
		else 
			ani[motion].wrapMode = mode;
	}

	protected void SetAnimSpeed( string motion, float speed )
	{
		currentSpeed = speed;
		// The final speed is the product of all four factors: speed 1.0 with motion 1.5, base 1.0
		// and affect 0.5 gives 0.75. currentSpeed is stored even when the clip is missing.
		if( ani[motion] == null )
			Util.LogError( "if(ani[pMotion] == null) : motion- " + motion );
		else 
		ani[motion].speed = speed * motionSpeedRate * baseSpeedRate * affectSpeedRate;
	}

	/* Public */
	public virtual void Play( string motion, float speed = 1.0f )
	{
		// A base rate of zero or below blocks the call entirely, so LastAni and the clip speed
		// stay unchanged.
		if (baseSpeedRate <= 0f)
		{
			return;
		}
		
		LastAni = motion;

		SetAnimSpeed( motion, speed );
		ani.Play( motion );
		Util.LogAnim( this.name + "PlayAni : " + motion );
	}

	public virtual void PlayQueued( string motion, float speed = 1.0f )
	{
		if (baseSpeedRate <= 0f)
		{
			return;
		}
		
		LastAni = motion;

		SetAnimSpeed( motion, speed );
		ani.PlayQueued( motion );
		Util.LogAnim( this.name + "PlayQueued : " + motion );
	}

	public virtual void Blend( string motion, float speed = 1.0f )
	{
		if (baseSpeedRate <= 0f)
		{
			return;
		}

		LastAni = motion;

		SetAnimSpeed( motion, speed );
		ani.Blend( motion );
		Util.LogAnim( this.name + "Blend : " + motion );
	}

	public virtual void CrossFade( string motion, float speed = 1.0f )
	{
		if (baseSpeedRate <= 0f)
		{
			return;
		}
		LastAni = motion;

		SetAnimSpeed( motion, speed );
		ani.CrossFade( motion, lenth );
		Util.LogAnim( this.name + "CrossFade : " + motion );
	}

	public bool IsPlaying()
	{
		return ani.isPlaying;
	}

	public bool IsPlaying( string motion )
	{
		return ani.IsPlaying( motion );
	}
	
	//액션에 해당 애니메이션의 길이를 재기위해~
	public float GetAniLength( string motion )
	{
		Util.LogAnim( "GetAniLength : " + motion );
		return ani[motion].length;
	}
}
