/*
 * Spawns a floating number under this object for each damage or reward tick and styles it by
 * AttackType. TickDamage clones srcObj, parents it here at the local origin, then sets its scale,
 * tween target and NGUI colour-coded text; the clone's own tweens carry the motion. Reset destroys
 * every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageLabel : MonoBehaviour
{
	public GameObject srcObj ;


	public void TickDamage (float dmg, AttackType at)
	{
		// Values whose integer part is zero, such as 0.4 or -0.9, show nothing.
		if( (int)dmg == 0 )
			return;
		
		GameObject go = Instantiate (srcObj) as GameObject;

			
		Util.InitShader(go);
		Util.ChangeLayer(go, transform.gameObject.layer) ;

		go.transform.parent = transform ;
		go.transform.localPosition = Vector3.zero;
		go.SetActive (true);
        // This default text is overwritten by every listed case, so an AttackType without a case
        // keeps this plain signed value with no colour. dmg 12.7 gives "+12" and dmg -5 gives
        // "-5", since only positive values get a plus sign.
        go.GetComponent<UILabel>().text = (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString(); 

		switch(at)
		{
			// Damage cases truncate to int and add "+" only when the value is positive, so -30.6
			// shows as "-30" in red.
			case AttackType.Normal:
				 go.transform.localScale = new Vector3(1.0f,1.0f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f);
                 go.GetComponent<UILabel>().text = "[FF0000]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                 break;
            // HP, Gold, Rune and SoulStone print the raw float with a fixed leading plus, so 12.5
            // shows as "+12.5%" here. These cases move the label through TweenPosition rather than
            // TweenScale.
            case AttackType.HP:
                 go.transform.localScale = new Vector3(1.0f, 1.0f);
                 go.GetComponent<TweenPosition>().to = new Vector3(0.0f, 1f, 0.0f);
                 go.GetComponent<UILabel>().text = "[00FFD2]+" + dmg + "%[-]";
                break;
            case AttackType.Guard:
                 go.transform.localScale = new Vector3(1.0f, 1.0f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f);
                 go.GetComponent<UILabel>().text = "[FFCC00]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                break;
			// Critical and Heal use a 1.5 scale both at the start and at the tween's end, so they
			// stay larger than normal ticks.
			case AttackType.Critical:
				 go.transform.localScale = new Vector3(1.5f,1.5f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.5f, 1.5f);
                 go.GetComponent<UILabel>().text = "[FF0000]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                break;
			case AttackType.HTick:
				 go.transform.localScale = new Vector3(1.0f,1.0f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f);
                 go.GetComponent<UILabel>().text = "[FF0000]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                break;
			case AttackType.Vamper:
				 go.transform.localScale = new Vector3(1.0f,1.0f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f);
                 go.GetComponent<UILabel>().text = "[00FF00]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                break;
			case AttackType.Heal:
				 go.transform.localScale = new Vector3(1.5f,1.5f);
                 go.GetComponent<TweenScale>().to = new Vector3(1.5f, 1.5f);
                 go.GetComponent<UILabel>().text = "[00FF00]" + (dmg > 0f ? "+" : string.Empty) + ((int)dmg).ToString() + "[-]";
                break;
			// Reward cases start at scale 20 and tween upward 100 units.
			case AttackType.Gold:
				go.transform.localScale = new Vector3(20.0f,20.0f);
                go.GetComponent<TweenPosition>().to = new Vector3(0.0f,100f,0.0f);
                go.GetComponent<UILabel>().text = "[FFCC00]+" + dmg + "[-]";
                break;
			case AttackType.Rune:
				go.transform.localScale = new Vector3(20.0f,20.0f);
                go.GetComponent<TweenPosition>().to = new Vector3(0.0f,100f,0.0f);
                go.GetComponent<UILabel>().text = "[8F5AFC]+" + dmg + "Rune[-]";
                break;
			case AttackType.SoulStone:
				go.transform.localScale = new Vector3(20.0f,20.0f);
                go.GetComponent<TweenPosition>().to = new Vector3(0.0f,100f,0.0f);
                go.GetComponent<UILabel>().text = "[FF3600]+" + dmg + "SoulStone[-]";
                break;
		}
	}

	public void Reset( )
	{
		// Children are copied to a list first, so destroying them cannot change the indices the
		// loop walks.
		List<Transform> child = new List<Transform >();
		for( int i =0;i<transform.childCount;i++)
		{
			Transform tran = transform.GetChild(i);
			child.Add(tran);
		}
		
		for(int i=0;i<child.Count;i++)
		{
			NGUITools.Destroy(child[i]);
		}
	}

}
