using UnityEngine;

/// <summary>
/// Moves back and forth between two points. It turns at once toward WayPoint0 but slowly toward
/// WayPoint1.
/// </summary>
public class EnemyMove : MonoBehaviour
{

    public GameObject WayPoint0; //웨이포인트 0번
    public GameObject WayPoint1; //웨이포인트 1번

    bool IsWayPoint; //웨이포인트를 이동할 값

    public float MoveSpeed = 3; //이동 속도
    public float RotationSpeed = 0.1f; //회전 수정 값
    public float MaxDelay = 50; //공격 멈출 확률
    public int Health = 10; //맞출 수 있는 횟수

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        WayPointMove(); //웨이포인트 이동.

    }

    void WayPointMove()
    {
        animation.Play("StunLoop_01");
        if (!IsWayPoint) //웨이포인트가 아닐 시
        {
       
            // A Slerp factor of 1 gives the full look rotation at once.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(WayPoint0.transform.position - transform.position), 1f); //회전 보정
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * MoveSpeed); //움직이는 보정
            // Switches target within 10 units, so the point never has to be reached exactly.
            if (Vector3.Distance(transform.position, WayPoint0.transform.position) <= 10) //**o폴더 위치와 타겟 대상의 위치가 10이 되었으면
            {
                IsWayPoint = true; //웨이포인트로 이동한다.
            }
        }
        else
        {
           
            // The factor is about 0.1/60, or 0.0017, per frame at 60 fps. The enemy keeps moving
            // forward while it turns, so the path curves.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(WayPoint1.transform.position - transform.position), Time.smoothDeltaTime * RotationSpeed); //회전 보정 - 웨이포인트 각도로 전환
            transform.Translate(Vector3.forward * Time.smoothDeltaTime * MoveSpeed); //움직이는 보정 - 웨이포인트 위치로 보정
            if (Vector3.Distance(transform.position, WayPoint1.transform.position) <= 10) //**o폴더 위치와 타켓 대상의 위치가 10이 되었으면
            {
                IsWayPoint = false; //웨이포인트에서 벗어난다.
            }
        }
    }
}
