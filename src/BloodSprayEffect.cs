/*
 * Manages blood effects kept alive for reuse. Load instantiates one particle object per gesture
 * direction plus a separate bleeding object. Show moves and restarts the spray matching a
 * direction, ShowBleeding and HideBleeding toggle the bleeding object, and Free destroys
 * everything. Load must run before the display methods. A second Load without Free in between
 * would repeat keys, and Dictionary.Add throws on those.
 */
using UnityEngine;
using System.Collections.Generic;

using Client;
using Client.Enum;

public class BloodSprayEffect
{
	GameObject m_pBleeding = null;
	/// <summary>
	/// Holds one instantiated spray for each of eight directions, and stays empty until Load runs.
	/// </summary>
	Dictionary<GESTURE_DIR, GameObject> m_tTable = new Dictionary<GESTURE_DIR, GameObject>();	
	
	public bool IsLoad()
	{
		// True once Load has added entries, and false again after Free clears the table.
		return m_tTable.Count > 0 ? true : false;
	}
	
	public void Load()
	{
		string strPath = "Effects/";
		
		Object fxobj = null;
		GameObject effect = null;
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_BOTTOM");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.BOTTOM,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_BOTTOM_LEFT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.BOTTOM_LEFT,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_BOTTOM_RIGHT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.BOTTOM_RIGHT,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_LEFT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.LEFT,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_RIGHT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.RIGHT,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_TOP");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.TOP,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_TOP_LEFT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.TOP_LEFT,effect);
		
		fxobj = Resource.Data.Load(strPath + "BLOOD_TOP_RIGHT");
		effect = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(effect);
		m_tTable.Add(GESTURE_DIR.TOP_RIGHT,effect);

		// The bleeding object lives outside the table, so IsLoad says nothing about it.
		fxobj = Resource.Data.Load(strPath + "BLOOD");
		m_pBleeding = (GameObject)(Object.Instantiate(fxobj));
		Util.InitShader(m_pBleeding);
				
		// Stops every spray right after creation so none plays until Show asks for it.
		foreach(KeyValuePair<GESTURE_DIR, GameObject> pair in m_tTable)
		{
			ParticleSystem ps = pair.Value.GetComponent<ParticleSystem>();
			ps.Stop();
		}
		
		m_pBleeding.SetActive(false);
	}
	
	public void Free() 
	{ 
		foreach(KeyValuePair<GESTURE_DIR, GameObject> pair in m_tTable)
		{
			Object.Destroy(pair.Value);
		}
		Object.Destroy(m_pBleeding);
		
		// Clearing lets IsLoad report false and lets a later Load add the keys again.
		m_tTable.Clear();
	}
	
	public void Show(GESTURE_DIR dir, Vector3 Pos)
	{
		// Returns early when the BloodSpray effect type is switched off.
		if(Singleton<FxManager>.Instance.GetFxEnabled(FxType.BloodSpray) == false)
		{
			return;
		}
	
		// The indexer throws KeyNotFoundException if dir has no entry, for example before Load.
		GameObject effect = m_tTable[dir];
		if(null == effect)
		{
			return;
		}

		effect.transform.position = Pos;
		
		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		// Stopping first makes Play restart the burst from the start even while it is still
		// playing.
		particle.Stop();
		particle.Play();
	}
	
	public void ShowBleeding(Vector3 Pos)
	{
		// Unlike Show, no FxManager check applies to the bleeding effect.
		m_pBleeding.transform.position = Pos;
		m_pBleeding.SetActive(true);
	}
	
	public void HideBleeding()
	{
		m_pBleeding.SetActive(false);
	}
}
