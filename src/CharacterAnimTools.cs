/*
 * Animation viewer that spawns either the player body or a monster prefab under this object and
 * lists that model's animation clips as buttons to play. OnGUI switches between a character picker
 * and an animation list. Picking a character destroys the previous one, instantiates the new
 * prefab and refills curAnimList from its Animation component, which the animation list then
 * reads. Playing a death clip on a monster tweens mainCam between two marker children of the
 * model.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAnimTools : MonoBehaviour 
{
	/// <summary>
	/// Names of the clips on the current character's Animation, cleared and refilled on every
	/// successful CreateCharacter call.
	/// </summary>
	private List<string> curAnimList = new List<string>();
	public Camera mainCam;
	
	private static string[] monsterList = {"100","101","102","103","104","105","106","107","108","900","1000","1001","1002","1003"
		,"2001","2002","2003","2004","3001","3003","3004","3005","4001","4002","4003","5001","99999"
	};
	private static string[] menu = {"Character","Animation"};
	
	private GameObject currentCharacter;
	private int currentSelect;
	private Animation currentAnim;
	private string currentModelName;
	private string currentAnimKey;
	
	public float timeScale = 1;
	
	private bool isHide;
	
	private Vector2 scrollPos;
	
	public void Update()
	{
		// This is applied every frame, so changing timeScale in the Inspector slows or speeds up
		// the whole game, not only this viewer.
		Time.timeScale = timeScale;
	}
	
	private void InitPlayer()
	{
		DestoryCharacter();
		
		Object prefab = Resource.Data.Load("Eq_Body/Babarian");
		CreateCharacter(prefab);
		currentModelName = "Babarian";
		
		Object.Destroy(StateManager.Instance.gameObject);
	}
	
	
	private void InitMonster(string model)
	{
		DestoryCharacter();
		
		// A monster id such as "100" becomes the resource path Monster/Mon_100/100, and the model
		// name becomes Mon_100.
		Object prefab = Resource.Data.Load("Monster/Mon_" + model + "/" + model);
		currentModelName = "Mon_" + model;
		CreateCharacter(prefab);
	}


	private void PlayAnimation(string key)
	{
		// The camera is moved back to its rest pose before every play, so a kill-cam move from an
		// earlier clip does not carry over.
		if(mainCam != null)
			OnFinishCam();
		if(currentAnim != null)
		{
			currentAnimKey = key;
			Util.Log("[Animation Log]Play Animation : " + key);
			currentAnim.Play(key);
			
			if(!currentModelName.Contains("Babarian"))
			{
				// The kill cam runs only for non-Babarian models whose clip name contains _Die_,
				// and only when the camera has a TweenTransform.
				if(currentAnimKey.Contains("_Die_") && mainCam != null)
				{
					TweenTransform tween = mainCam.GetComponent<TweenTransform>();
					if(tween !=null)
					{
						tween.from = Util.FindGameObject(currentCharacter,"KillCam_1").transform;
						tween.to = Util.FindGameObject(currentCharacter,"KillCam_2").transform;
						
						tween.ResetToBeginning();
						tween.PlayForward();
					}
				}
			}
			
		}
	}
	
	public void OnFinishCam()
	{
		mainCam.transform.localPosition = new Vector3(0,20,145);
		mainCam.transform.localEulerAngles = new Vector3(0,-180,0);
	}
	
	private void CreateCharacter(Object prefab)
	{
		if(prefab != null)
		{
			currentCharacter = Instantiate(prefab) as GameObject;
			// The new character is parented here and its local position, rotation and scale are
			// reset, so every model appears at this object's origin.
			currentCharacter.transform.parent = transform;
			
			currentCharacter.transform.localPosition = Vector3.zero;
			currentCharacter.transform.localEulerAngles = Vector3.zero;
			currentCharacter.transform.localScale = Vector3.one;
		}
		else
			return;
		
		currentAnim = currentCharacter.GetComponentInChildren<Animation>();
		
		//move all anim name to list
		curAnimList.Clear();
		foreach(AnimationState state in currentAnim)
		{
			curAnimList.Add(state.name);
		}
	}
	
	private void DestoryCharacter()
	{
		if(currentCharacter != null)
		{
			Object.Destroy(currentCharacter);
		}
	}
	
	private void OnGUI() 
	{
		isHide = GUI.Toggle(new Rect(10,10,50,30),isHide,"Hide");

		if(GUI.Button(new Rect(60,10,50,30),"Export"))
		{
		}
		
		if(!isHide)
		{
			currentSelect = GUI.SelectionGrid(new Rect(120,10,Screen.width-120,30),currentSelect,menu,menu.Length);
			switch(currentSelect)
			{
			case 0:
				ShowCharacterEditor();
				break;
			case 1:
				ShowAnimationEditor();
				break;
			}
		}
	}
	
	private void ShowCharacterEditor()
	{
		if(GUI.Button(new Rect(10,50,Screen.width/10,30),"babarian"))
		{
			InitPlayer();
		}
		
		// Layout example: on a 650-pixel-high screen buttonsPerColumn is 20. The counter starts at
		// 1 to count the babarian button, so the first column holds babarian plus 19 monsters (y
		// 50 to 620). After each wrap, later columns hold 20 monsters starting at y 50.
		int buttonsPerColumn = (Screen.height - 50)/30 ;
		int currentButton = 1;
		int buttonX = 10;
		int buttonY = 50 + 30;
		
		for(int i = 1; i<monsterList.Length + 1 ; i++)
		{
			currentButton ++;
			if(GUI.Button(new Rect(buttonX,buttonY,Screen.width/10,30),monsterList[i-1]))
			{
				InitMonster(monsterList[i-1]);
			}
			
			if(currentButton == buttonsPerColumn)
			{
				currentButton = 0;
				buttonX = buttonX + Screen.width/10;
				buttonY = 50;
			}
			else
			{
				buttonY = buttonY + 30;
			}
		}		
	}
	
	private void ShowAnimationEditor()
	{
		if(currentAnim == null)
			return;
		
		// The content height is 30 pixels per clip, which matches one 30-pixel button for each
		// entry in curAnimList.
		Rect viewRect = new Rect(0,0,100,30 * currentAnim.GetClipCount());
		scrollPos = GUI.BeginScrollView(new Rect(0,50,170,350),scrollPos,viewRect);
		for(int i = 0; i<curAnimList.Count; i++)
		{
			if(GUI.Button(new Rect(0,30*i,150,30),curAnimList[i]))
			{
				PlayAnimation(curAnimList[i]);
			}
		}
		GUI.EndScrollView();
		
		if(currentAnim != null && currentAnim.GetClip(currentAnimKey) != null)
		{
			GUI.Label(new Rect(200,50,200,30),"Animation Length : " + currentAnim.GetClip(currentAnimKey).length);
		}
	}
}
