/*
 * Sets up one dungeon sector from its child objects. Numbered Point children become waypoints, and
 * Monster children are tagged as battle or boss triggers that point back to this component.
 * Collisions reported through StartColideEvent are stored and forwarded to whichever managers are
 * assigned. Init must run before GetWayPoint returns a list, and StartColideEvent must run before
 * ChestBoomEffect, which reads the stored object. OnEnable installs this sector's lightmaps.
 */
using UnityEngine;
using System.Collections.Generic;

public class EsSectorInfo : MonoBehaviour
{
    private GameObject mainCamera;
    private GameObject collideObj;

    /// <summary>
    /// Stays null until InitWayPoint runs. After Init, the boss transform, if found, is the last
    /// entry.
    /// </summary>
    private List<Transform> wayPointList = null;

    public DungeonBattleManager dungeonMgr = null;
    public DungeonTest testDungeon = null;
    public EsDungeonCollideEvent.eColliderType colliderType;

    LightmapData[] lightmapDatas;

    public Texture2D lightMap1 = null;
    public Texture2D lightMap2 = null;

    [HideInInspector]
    public bool isTestMode = false;

    public GameObject StartPoint()
    {
        // FindChild searches direct children by name. A missing StartPoint logs an error and
        // returns null.
        Transform temp = this.transform.FindChild("StartPoint");
        if(temp == null)
        {
            Util.LogError("StartPoint가 없다");
        }

        return temp == null ? null : temp.gameObject;
    }
    
    public List<Transform> GetWayPoint()
    {
        return wayPointList;
    }

    //몬스터 별 예상 위치 지정
    public void InitWayPoint()
    {
        // Names run Point01, Point02, and so on ("00" pads single digits, while 100 stays "100").
        // The first missing number ends the search, so with Point01, Point02 and Point04 only two
        // points are collected.
        int nCnt = 1;
        // A new list on every call drops anything added earlier, including a boss from a previous
        // Init.
        wayPointList = new List<Transform>();
        wayPointList.Clear();
        while(true)
        {
            string name = "Point" + nCnt.ToString("00");
            Transform tr = this.transform.FindChild(name);
            if (tr == null)
            {
                break;
            }

            // Each point must carry both an EsDungeonCollideEvent and a BoxCollider, since both
            // are used without checks.
            EsDungeonCollideEvent Event = tr.GetComponent<EsDungeonCollideEvent>();
            tr.GetComponent<BoxCollider>().enabled = false;
            Event.CollideType = EsDungeonCollideEvent.eColliderType.WAY_POINT;
            Event.m_kSctSectorInfo = this;

            wayPointList.Add(tr);
            nCnt++;
        }

    }

    public void Init()
    {
        InitWayPoint();
        Util.Log("m_WayPointList Count = " + wayPointList.Count);

        // Test mode skips the dungeon table and takes the monster count from the child count
        // instead.
        if (isTestMode)
        {
            InitTestMode();
            return;
        }

        // Looks up the table row for the dungeon the live character is currently in.
        design.tbl_dungeon dTable = Singleton<DesignData>.Instance.FindDungeon(Singleton<UserInfo>.Instance.LiveChar.Dungeon.dungeon_id);
        // If the row is missing, Init stops here, with waypoints already collected but no monsters
        // tagged.
        if (!Util.AssertIf(dTable != null, string.Empty))
            return;

        Transform monsterInfo = this.transform.FindChild("Monster");
        // box_count monsters become battle triggers and the next child is the boss. With 3,
        // Monster_1 to Monster_3 fight and Monster_4 is the boss, so at least box_count + 1
        // children are needed or an error is logged and Init stops.
        int nCount = (int)dTable.box_count;

        if (nCount >= monsterInfo.childCount)
        {
            Util.LogError("if (count >= monster.childCount)");
            return;
        }

        int nForCount = 0;
        // nForCount is declared outside the loop so that it ends equal to nCount and names the
        // boss child.
        for (; nForCount < nCount; nForCount++)
        {
            string name = "Monster_";
            name += (nForCount + 1);
            Transform temp = monsterInfo.FindChild(name);
            EsDungeonCollideEvent Event = temp.GetComponent<EsDungeonCollideEvent>();
            if (Event == null)
            {
                Util.LogError("EsDungeonCollideEvent");
            }
            else
            {
                Event.CollideType = EsDungeonCollideEvent.eColliderType.MONSTER_BATTALE;
                Event.m_kSctSectorInfo = this;
            }
        }

        string bossName = "Monster_";
        bossName += (nForCount + 1);
        Transform boss = monsterInfo.FindChild(bossName);
        EsDungeonCollideEvent bossEvent = boss.GetComponent<EsDungeonCollideEvent>();
        if (bossEvent == null)
        {
            Util.LogError("EsDungeonCollideEvent");
        }
        else
        {
            // The boss joins the waypoint list after the numbered points, so it is the last
            // position.
            wayPointList.Add(bossEvent.transform);
            bossEvent.CollideType = EsDungeonCollideEvent.eColliderType.BOSS;
            bossEvent.m_kSctSectorInfo = this;
        }
    }

    void OnEnable()
    {
        // After the first enable the cached array is reused, so later changes to lightMap1 or
        // lightMap2 are not picked up.
        if (lightmapDatas != null)
        {
            LightmapSettings.lightmaps = lightmapDatas;
            return;
        }

        // Always two slots. A slot whose texture field is unset keeps an empty LightmapData.
        lightmapDatas = new LightmapData[2];
        lightmapDatas[0] = new LightmapData();
        lightmapDatas[1] = new LightmapData();
        if (lightMap1 != null)
        {
            lightmapDatas[0].lightmapFar = lightMap1;
        }

        if (lightMap2 != null)
        {
            lightmapDatas[1].lightmapFar = lightMap2;
        }

        LightmapSettings.lightmaps = lightmapDatas;
    }

    private void InitTestMode()
    {
        Transform monsterInfo = this.transform.FindChild("Monster");
        if(monsterInfo == null)
        {
            return;
        }

        int nForCount = 0;
        // Every child but the last number is a battle trigger. With 4 children, Monster_1 to
        // Monster_3 fight and Monster_4 is the boss.
        for (; nForCount < monsterInfo.childCount - 1; nForCount++)
        {
            string name = "Monster_";
            name += (nForCount + 1);
            Transform temp = monsterInfo.FindChild(name);
            EsDungeonCollideEvent Event = temp.GetComponent<EsDungeonCollideEvent>();
            if (Event == null)
            {
                Util.LogError("EsDungeonCollideEvent");
            }
            else
            {
                Event.CollideType = EsDungeonCollideEvent.eColliderType.MONSTER_BATTALE;
                Event.m_kSctSectorInfo = this;
            }
        }

        string bossName = "Monster_";
        bossName += (nForCount + 1);
        Transform boss = monsterInfo.FindChild(bossName);
        EsDungeonCollideEvent bossEvent = boss.GetComponent<EsDungeonCollideEvent>();
        if (bossEvent == null)
        {
            Util.LogError("EsDungeonCollideEvent");
        }
        else
        {
            wayPointList.Add(bossEvent.transform);
            bossEvent.CollideType = EsDungeonCollideEvent.eColliderType.BOSS;
            bossEvent.m_kSctSectorInfo = this;
        }
    }

    /// <summary>
    /// Either manager may be null. Each one that is set receives the same type and object.
    /// </summary>
    public void StartColideEvent(EsDungeonCollideEvent.eColliderType e, GameObject Obj)
    {
        colliderType = e;
        collideObj = Obj;

        if (dungeonMgr != null)
        {
            dungeonMgr.MoveStop(e, Obj);
        }

        if (testDungeon != null)
        {
            testDungeon.MoveStop(e, Obj);
        }

    }

    public void ChestBoomEffect()
    {
        // Expects the stored collision object to have children named Chest, Chest_boom and
        // fx_chest_broken. It hides the chest and shows the other two.
        GameObject chest = (collideObj.transform.FindChild("Chest").gameObject);
        if(chest == null)
        {
            Util.LogError("Error");
        }
        chest.SetActive(false);

        GameObject boom = (collideObj.transform.FindChild("Chest_boom").gameObject);
        if (boom == null)
        {
            Util.LogError("Error");
        }

        boom.SetActive(true);
        
        GameObject chest_broken = (collideObj.transform.FindChild("fx_chest_broken").gameObject);
        if (chest_broken == null)
        {
            Util.LogError("Error");
        }
        chest_broken.SetActive(true);
    }

}
