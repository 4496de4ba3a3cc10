/*
 * Holds one animation request: a clip name, how it should start, an optional clip to blend over
 * it, and a speed where -1 means none was given.
 */
using UnityEngine;

public class ActionInfo
{
	public ActionInfo( AnimationPlayType type = AnimationPlayType.Play )
	{
		Ani = null;
		Type = type;
		SubAni = null;
		Speed = -1f;
	}

	public ActionInfo( float speed, AnimationPlayType type = AnimationPlayType.Play )
	{
		Ani = null;
		Type = type;
		SubAni = null;
		Speed = speed;
	}

	public ActionInfo( string ani, AnimationPlayType type = AnimationPlayType.Play )
	{
		Ani = ani;
		Type = type;
		SubAni = null;
		Speed = -1f;
	}

	public ActionInfo( string ani, float speed, AnimationPlayType type = AnimationPlayType.Play )
	{
		Ani = ani;
		Type = type;
		SubAni = null;
		Speed = speed;
	}

	/// <summary>
	/// Only this overload fills SubAni, which ExcuteAction blends after a Play; the speed stays -1.
	/// </summary>
	public ActionInfo( string ani, string blend, AnimationPlayType type = AnimationPlayType.Play )
	{
		Ani = ani;
		Type = type;
		SubAni = blend;
		Speed = -1f;
	}

	public AnimationPlayType Type { get; set; }
	public string Ani { get; set; }
	public string SubAni { get; set; }
	public float Speed { get; set; }
}
