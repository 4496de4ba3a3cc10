using UnityEngine;

public class HeroTest : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Needs an Animation component holding a clip named "PowerAttack_03" on this object.
		if(Input.GetKeyDown(KeyCode.A))
		{
			animation.Play("PowerAttack_03");
		}
	}
}
