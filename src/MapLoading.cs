/*
 * Puts a battle map under this object and dims or restores its lighting for skills. Init
 * instantiates the map, plus a background in tower battles, and Hide destroys them. Update fades
 * the _LightMul value of every child mesh renderer toward 0.1 while dark or 1.8 otherwise.
 * SetSkillLight and ResetSkillLight flip that state and hide or show three named planes.
 */
using UnityEngine;

public class MapLoading : MonoBehaviour
{
	public const string MAP_PREFIX = "BATTLE_0";
	string mapname;
	private float lightvar = 1.8f;
	private bool isDark = false;
	private GameObject map;
	private GameObject towerBG;
	MeshRenderer[] renderers;

	// Use this for initialization
	void Start ()
	{
	}

	public void Init ()
	{
		design.tbl_monster tblMonster = UserInfo.Instance.LiveBattle.TblMonster;
		// Boss monsters use BATTLE_01; other monsters get a random suffix from
		// NGUITools.RandomRange(2, 4).
		if (tblMonster.monster_type == (int)MonsterType.BOSS)
			mapname = MAP_PREFIX + 1;	//boss는 보스맵
		else
			mapname = MAP_PREFIX + NGUITools.RandomRange (2, 4);

		// A map still held is reused, so repeated Init calls keep the first chosen map.
		if (map == null) {
			map = Instantiate (Resource.Data.Load ("Dungeon/" + mapname)) as GameObject;
			Util.InitShader (map);
			map.transform.parent = this.transform;
			map.transform.localPosition = Vector3.zero;
			map.transform.localEulerAngles = Vector3.zero;
			
			BattleMapInfo mapinfo = map.GetComponent<BattleMapInfo>();
			if(mapinfo != null) mapinfo.Init();
		}
		
		
		if (StateManager.Instance.CurrentState.ID == StateID.TOWER_BATTLE){
			if(towerBG == null) {
				towerBG = Instantiate (Resource.Data.Load ("Dungeon/TowerBattle_BG")) as GameObject;
				Util.InitShader (towerBG);
				towerBG.transform.parent = this.transform;
			}
		}
		
	}

	public void Hide ()
	{
		if (map != null)
			NGUITools.Destroy (map);
		if (towerBG != null)
			NGUITools.Destroy (towerBG);

	}

	// Update is called once per frame
	void Update ()
	{
		// Fetched every frame so renderers of maps added later are included.
		renderers = GetComponentsInChildren<MeshRenderer> ();
		if (isDark) {
			// At 3.4 per second, the full fade from 1.8 to 0.1 takes 0.5 s.
			lightvar -= Time.deltaTime * 3.4f;
			if (lightvar <= 0.1f)
				lightvar = 0.1f;
			for (var i = 0; i < renderers.Length; i++) {
				renderers [i].material.SetFloat ("_LightMul", lightvar);
			}
		} else {
			lightvar += Time.deltaTime * 3.4f;
			if (lightvar >= 1.8f)
				lightvar = 1.8f;
			for (var i = 0; i < renderers.Length; i++) {
				renderers [i].material.SetFloat ("_LightMul", lightvar);
			}
		}
	}

	public void SetSkillLight ()
	{
		// Starts dimming from full brightness, whatever the current level.
		lightvar = 1.8f;
		isDark = true;
		GameObject plane1 = ObjectUtil.FindChildObject (gameObject, "Plane001");
		GameObject plane2 = ObjectUtil.FindChildObject (gameObject, "Plane002");
		GameObject plane3 = ObjectUtil.FindChildObject (gameObject, "Plane003");
		if (plane1 != null)
			plane1.SetActive (false);
		if (plane2 != null)
			plane2.SetActive (false);
		if (plane3 != null)
			plane3.SetActive (false);
	}

	public void ResetSkillLight ()
	{
		// Only undoes a dimming; lightvar restarts at 0.1 so Update fades back up.
		if(!isDark)
				return;
		
		lightvar = 0.1f;
		isDark = false;
		GameObject plane1 = ObjectUtil.FindChildObject (gameObject, "Plane001");
		GameObject plane2 = ObjectUtil.FindChildObject (gameObject, "Plane002");
		GameObject plane3 = ObjectUtil.FindChildObject (gameObject, "Plane003");
		if (plane1 != null)
			plane1.SetActive (true);
		if (plane2 != null)
			plane2.SetActive (true);
		if (plane3 != null)
			plane3.SetActive (true);
		
	}
}
