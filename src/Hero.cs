/*
 * Plays the PowerAttack_03 animation on each frame the A key goes down.
 */
using UnityEngine;

public class Hero : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			animation.Play("PowerAttack_03");
		}
	}
}
