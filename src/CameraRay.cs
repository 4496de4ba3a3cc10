using UnityEngine;

/// <summary>
/// Casts five world-axis rays of traceDistance from this object each frame, with no ray downward.
/// </summary>
public class CameraRay : MonoBehaviour {

    public Transform camPos;
    public bool hitSomething;

    public float traceDistance; //원점으로부터 광선이 뻗어나가는 거리

	// Use this for initialization
	void Start () {
        // Nothing in this class sets this back to false after Start, so one hit keeps it true.
        hitSomething = false;
	}
	
	// Update is called once per frame
	void Update () {
        RaycastHit hit;

        //캐릭터의 왼쪽 방향으로 추적거리만큼 광선을 뻗은경우에
        if (Physics.Raycast(transform.position, Vector3.left, out hit, traceDistance))
        {

            //광선을 유니티 Editor에서 표시함.
            Debug.DrawRay(transform.position, Vector3.left * traceDistance, Color.green);

            //광선에 Collider 충돌 판정이 일어난 경우.
            if (hit.collider)
            {
                hitSomething = true;
                Debug.Log("Ray Casted left!!");
            }
        }

        //캐릭터의 오른쪽 방향으로 추적거리만큼 광선을 뻗은경우에
        if (Physics.Raycast(transform.position, Vector3.right, out hit, traceDistance))
        {
            //광선을 유니티 Editor에서 표시함.
            Debug.DrawRay(transform.position, Vector3.right * traceDistance, Color.green);

            //광선에 Collider 충돌 판정이 일어난 경우.
            if (hit.collider)
            {
                hitSomething = true;
                Debug.Log("Ray Casted right!!");
            }
        }

        //캐릭터의 윗 방향으로 추적거리만큼 광선을 뻗은경우에
        if (Physics.Raycast(transform.position, Vector3.up, out hit, traceDistance))
        {
            //광선을 유니티 Editor에서 표시함.
            Debug.DrawRay(transform.position, Vector3.up * traceDistance, Color.green);

            //광선에 Collider 충돌 판정이 일어난 경우.
            if (hit.collider)
            {
                hitSomething = true;
                Debug.Log("Ray Casted up!!");
            }
        }

        //캐릭터의 앞 방향으로 추적거리만큼 광선을 뻗은경우에
        if (Physics.Raycast(transform.position, Vector3.forward, out hit, traceDistance))
        {
            //광선을 유니티 Editor에서 표시함.
            Debug.DrawRay(transform.position, Vector3.forward * traceDistance, Color.green);

            //광선에 Collider 충돌 판정이 일어난 경우.
            if (hit.collider)
            {
                hitSomething = true;
                Debug.Log("Ray Casted forward!!");
            }
        }

        //캐릭터의 뒤 방향으로 추적거리만큼 광선을 뻗은경우에
        if (Physics.Raycast(transform.position, Vector3.back, out hit, traceDistance))
        {
            //광선을 유니티 Editor에서 표시함.
            Debug.DrawRay(transform.position, Vector3.back * traceDistance, Color.green);

            //광선에 Collider 충돌 판정이 일어난 경우.
            if (hit.collider)
            {
                hitSomething = true;
                Debug.Log("Ray Casted back!!");
            }
        }
	}
}
