using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks the hero along the sector's waypoints in order, removing each one from the front of the
/// list as it is taken.
/// </summary>
public class HeroControl : MonoBehaviour {

    public List<Transform> WayPointList;

    public Transform hero { get; set; }
    public Transform AniModel { get; set; }
    public bool IsLoop { get; set; }

    public bool m_bMove;

    private EsSectorInfo SectorInfo;

    //이전 지점
    private Transform prevPos;

    //다음 지점
    private Transform nextPos;

    //움직일 거리
    private float moveDist;

    //다음 지점  방향
    private Quaternion rot;
    private float movePosY;
    public float walkSpeed = 14f;
    public float runSpeed = 0.1f;

    public void Init(EsSectorInfo sector)
    {
        hero = this.transform;
        AniModel = this.transform.FindChild("_Model");

        SectorInfo = sector;
        // The list from GetWayPoint is shrunk by RemoveAt here. It needs at least one entry.
        WayPointList = SectorInfo.GetWayPoint();
        prevPos = SectorInfo.StartPoint().transform;
        nextPos = WayPointList[0];
        WayPointList.RemoveAt(0);

        this.transform.position = prevPos.position;
        this.transform.localRotation = prevPos.localRotation;

        // Each leg's heading is fixed when the leg begins.
        rot = GetNextTargetRot();
        moveDist = Vector3.Distance(prevPos.position, nextPos.position);

        IsLoop = false;
    }
	
    public void MoveStart()
    {
        m_bMove = true;
        AniModel.animation.CrossFade("Run_Forward");
    }

    public void MoveEnd()
    {
        m_bMove = false;
        AniModel.animation.Blend("Idle_01", 0.4f);
    }

    public void Kick()
    {
        m_bMove = false;
        AniModel.animation.CrossFade("ItemPunch_01");
    }

    public void UpdateWayPoint()
    {
        //웨이포인트가 없다면 웨이포인트 지점을 다시 설정함
        if(IsLoop && WayPointList.Count == 0)
        {

            SectorInfo.InitWayPoint();
            WayPointList = SectorInfo.GetWayPoint();
            prevPos = nextPos;
            nextPos = SectorInfo.StartPoint().transform;
            rot = GetNextTargetRot();
            moveDist = Vector3.Distance(prevPos.position, nextPos.position);

            return;
        }

        // Without loop mode an empty list ends the walk: the last leg's heading is kept.
        if(WayPointList.Count == 0)
            return;

        prevPos = nextPos;
        nextPos = WayPointList[0];
        WayPointList.RemoveAt(0);

        rot = GetNextTargetRot();
        moveDist = Vector3.Distance(prevPos.position, nextPos.position);
    }

    // 다음 지점의 로테이션 값을 구함
    private Quaternion GetNextTargetRot()
    {
        // 각각 을 0으로 해서 세팅하는 이유 : Look의 연산 시 Y값을 제외 시켜줘서
        // 예를 들어 (10,20,0) 방향에서 (20,50,0)으로 갈 때
        // Look이 Z 축 기준으로 회전을 해버림 - 기대한 결과는 (0,0,0)에서 (20,0,0)으로 바라본다지만 
        // 실제 결과로써는 (0,0,0)에서 (20,0,10)으로 바라봄,, 즉 Z축을 돌아버림
        // hero.transform.position.y 를 해주게 된다면 이동시 Y축 방향으로 회전을 해버림
        Vector3 targetPos = nextPos.position;
        Vector3 prevTargetPos = prevPos.position;
        targetPos.y = 0;
        prevTargetPos.y = 0;

        // 방향을 쿼터니언으로 계산
        return Quaternion.LookRotation(targetPos - prevTargetPos);
    }

	// Update is called once per frame
	void Update ()
    {
        if (m_bMove)
        {
            Move();
        }

	}

    private void Move()
    {
        // The target keeps the hero's own height, so movement is only horizontal.
        Vector3 targetPos = new Vector3(nextPos.position.x, this.transform.position.y, nextPos.position.z);
        Vector3 prevTargetPos = this.transform.position;

        //이동
        Vector3 newPos;

        // The step per frame is runSpeed times deltaTime: 0.1 at 60 fps is about 0.0017 units.
        float speed = runSpeed; // 플레이어 속도

        this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, Time.deltaTime * speed);

        newPos = this.transform.position;
        prevTargetPos.y = 0;
        newPos.y = 0;

        //남은 거리
        moveDist = (Vector3.Distance(this.transform.position, targetPos));
       

        //각도 변경(a에서 b쿼터니언으로 돌림) - i는 회전 속도, 현재방향, 가고 싶은방향, 속도
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, 7 * Time.deltaTime);
 

        // MoveTowards stops on the target, so this 3-unit radius only decides how early the next
        // leg begins.
        if (moveDist < 3f)
        {
            UpdateWayPoint();
        }
    }

    void LateUpdate()
    {
        if (m_bMove)
        {
        }
    }
    
}
