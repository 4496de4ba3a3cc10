/*
 * Plain component exposing two inspector fields for a projectile, with no behaviour.
 */
using UnityEngine;

public class BattleProjectileInfo : MonoBehaviour 
{
	public float validTime = 0.0f;
	public bool destoryAttack;
}
