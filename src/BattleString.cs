/*
 * Spawns floating combat-number popups and keeps them in objList so Reset can destroy them all
 * together. Each popup is placed at a random point inside the rectangle spanned by the LeftTop and
 * RightBottom world positions and is parented under this object. Start caches a child
 * StringManager; when one is found, every CombetString call also sets its text and plays it.
 * ShowDropNotify builds a separate drop notice and passes it the monster index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using design;
using Client.Enum;

public class BattleString : MonoBehaviour {
	public GameObject LeftTop;
	public GameObject RightBottom;
	
	public GameObject combatStringSrc;
	public GameObject bossStatusSrc;
	public GameObject dropNotiSrc;
	
	private StringManager MainString;
	
	private List<GameObject> objList = new List<GameObject>();
	
	public BattleString()
	{
	}
	
	void Awake() {
		objList.Clear();
	}
	void Start() {
		MainString = GetComponentInChildren<StringManager>();
	}
	
	/// <summary>
	/// Does nothing while this object is inactive. A val of 0 clears the label, and any other value
	/// is shown as white NGUI-tagged text.
	/// </summary>
	public void CombetString(bool isRage, COMBATSTRING_INDEX index, int val) {
		if (!gameObject.activeSelf)	{
			return;
		}
		if (MainString != null) {
			MainString.str.text = Util.GetCombatString(index);
			MainString.Play();
		}
		GameObject go = Instantiate(combatStringSrc) as GameObject;
		Util.InitShader(go); 
		go.SetActive(true);
		go.transform.parent = transform;
		// Each axis is drawn separately between the two corners' x and y, and z stays 0.
		go.transform.position = new Vector3(UnityEngine.Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x),
			UnityEngine.Random.Range(LeftTop.transform.position.y, RightBottom.transform.position.y));
		go.transform.localScale = Vector3.one;
		objList.Add(go);
		
		// 크리티컬이나 빗나가는 특수한것들은 사이즈를 따로한다
		int fontSize = Util.GetCombatStringSize(index);
		
		// The popup is already in objList here, so Reset still removes it even when this early
		// return is taken.
		if (go.GetComponentInChildren<UILabel>() == null) return;
		go.GetComponentInChildren<UILabel>().fontSize = fontSize;
		
		if (isRage)
		{
			// Only rage hits get the PlayAlpha finish message on their scale tween.
			go.GetComponent<TweenScale>().callWhenFinished = "PlayAlpha";
		}
		
		if (val != 0)
			go.GetComponentInChildren<UILabel>().text = "[ffffff]" + val + "[-]";
		else
			go.GetComponentInChildren<UILabel>().text = string.Empty;
		
		if( index != COMBATSTRING_INDEX.CRITICAL)
		{
			// Only CRITICAL keeps its sprite child visible.
			go.GetComponentInChildren<UISprite>().gameObject.SetActive(false);
		}
	}
	
	public void ShowWarningInfo(int monIndex)
	{
		tbl_monster tblmon = Singleton<UserInfo>.Instance.LiveBattle.TblMonster;
	}
	
	public void ShowDropNotify(int monIndex)
	{
		GameObject dropNoti = Instantiate(dropNotiSrc) as GameObject;
		
		dropNoti.SetActive(true);
		
		DropNotifyHandler dropNotiHandler = dropNoti.GetComponent<DropNotifyHandler>();
		dropNotiHandler.Init(monIndex);
	}
	
	
	public void Reset() {
		for (int i = 0 ; i < objList.Count ; i++)
		{
			// Entries destroyed elsewhere become null and are skipped.
			if (objList[i] != null)
			{
				NGUITools.Destroy(objList[i]);
			}
		}
		objList.Clear();
	}
}
