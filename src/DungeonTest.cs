/*
 * Test scene driver that loads a dungeon sector prefab, spawns the player body inside it and lets
 * a GUI button start the hero moving. Start must run its steps in order: the sector info is read
 * while the map is built, then handed to HeroControl, which is only found while the player is
 * spawned. MoveStop reacts to each collider type, and isLoop decides whether the hero stops or the
 * object is only hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonTest : MonoBehaviour 
{
	GameObject currSector;
	public string mapIndex;
	private GameObject character;
	private Animation anim;
	private HeroControl heroControl;
	
	public CameraControlTemp camHandler;
	public bool isLoop;
	public EsSectorInfo SctSectorInfo{get;set;}
	private bool isRun;

	private GUIStyle style = new GUIStyle();
	private Dictionary<string, string[]> lightMapInfo = new Dictionary<string, string[]>();
		
	
	void Awake()
	{
	}
	
	
	private void Start()
	{
		InitDungeonMap();
		InitPlayer();
		heroControl.Init(SctSectorInfo);
		camHandler.Init();
	}
	
	private void InitDungeonMap()
	{
		if(currSector != null)
			Object.Destroy(currSector);
		
		// Loop maps load from Dungeon/{mapIndex}, while other maps load from
		// Dungeon/Dungeon_{mapIndex}/{mapIndex}.
		if(isLoop)
		{
			currSector = Instantiate(Resource.Data.Load("Dungeon/"+mapIndex)) as GameObject;
		}
		else
		{
			currSector = Instantiate(Resource.Data.Load("Dungeon/Dungeon_" + mapIndex + "/" + mapIndex)) as GameObject;
		}

		Util.InitShader(currSector);
		
		if(currSector == null)
			Util.LogError("DugeonBattleManager ---- " + mapIndex + "/" + mapIndex);
		else
			currSector.transform.parent = transform;
		
		SctSectorInfo = currSector.transform.GetComponent<EsSectorInfo>();
		// Marks the sector as running in test mode and gives it a reference back to this component
		// before its Init runs.
		SctSectorInfo.isTestMode = true;
		SctSectorInfo.testDungeon = this;
		SctSectorInfo.Init();
		
	}
	
	
	private void InitPlayer()
	{
		Object prefab = Resource.Data.Load("Eq_Body/Babarian");
		this.character = Instantiate(prefab) as GameObject;
		
		this.character.transform.parent = transform;
		this.character.transform.localScale = Vector3.one;
		
		anim = this.character.GetComponentInChildren<Animation>();
		heroControl = this.character.GetComponent<HeroControl>();
		
		anim.Play("Idle_01");
	}
	
	public void MoveStop(EsDungeonCollideEvent.eColliderType e,GameObject Collideobj)
	{
		switch(e)
		{
		case EsDungeonCollideEvent.eColliderType.MONSTER_BATTALE:
			Collideobj.SetActive(false);
			SctSectorInfo.ChestBoomEffect();
			break;
		// The waypoint is always hidden once reached, but the hero stops there only when not
		// looping.
		case EsDungeonCollideEvent.eColliderType.WAY_POINT:
			if(isLoop == false)
				heroControl.MoveEnd();
			Collideobj.SetActive(false);
			break;
		// In loop mode the boss object is hidden so movement can go on; otherwise the hero stops
		// and the boss stays visible.
		case EsDungeonCollideEvent.eColliderType.BOSS:
			if(isLoop == false)
				heroControl.MoveEnd();
			else
				Collideobj.SetActive(false);
			break;
		}
	}

	private void OnGUI() 
	{
		if(GUI.Button(new Rect(0,0,100,30),"Start"))
		{
			isRun = true;
			heroControl.MoveStart();
			// The loop setting is passed after MoveStart, so the hero receives the current isLoop
			// value each time Start is pressed.
			heroControl.IsLoop = isLoop;
		}
		
		List<Transform> wayPoint = SctSectorInfo.GetWayPoint();
		if(wayPoint != null)
		{
		}
	}
}
