using UnityEngine;

/// <summary>
/// Third-person camera that follows the hero's yaw and moves in toward the hero when a wall lies
/// between the hero's head and the camera.
/// </summary>
public class CFollowCamera : MonoBehaviour {

    public Transform hero;
    public Camera cam;
    public Transform heroObj;

    Quaternion QuatRot;

    //카메라 각도, 타겟 각도의 각도
    float xAngl, yAngl;
    Vector3 angls;

    //캐릭터과 카메라 거리
    private float curDist, desDist, finalDist;

    //카메라 충돌 레이어
    public LayerMask collisionLayers = -1;

    //카메라 위치 조정 변수
    public float heroHeight = 20;

    //캐릭터와 카메라 거리
    public float heroDistance = 5f;

    ///최대 최소 거리
    public float minDistance = 10;
    public float maxDistance = 50;

    //마우스 속도 변수
    public float xSpeed = 200;
    public float ySpeed = 200;

    //카메라 회전 각도 변수
    public int minAngleY = -15;
    public int maxAngleY = 15;

    // Use this for initialization
    void Start()
    {
        // The hero's rotation is captured once here. CameraRePosion restores it every frame, and
        // then ThirdPerson overwrites its yaw.
        QuatRot = hero.localRotation;

        //카메라 각도 구하기
        angls = cam.transform.eulerAngles;
        xAngl = angls.x;
        yAngl = angls.y;

        //처음 거리 초기화
        curDist = heroDistance;
        desDist = heroDistance;
        finalDist = heroDistance;

        //카메라 근접 평면
        cam.nearClipPlane = 0.5f;
    }

    // Init Axis
    public void InitAxis_Distance()
    {
        // Restores the field defaults and turns both the model and the camera to face world -Z.
        heroHeight = 20;
        minDistance = 10;
        heroObj.transform.forward = -Vector3.forward;
        cam.transform.eulerAngles = new Vector3(cam.transform.eulerAngles.x, 180, cam.transform.eulerAngles.z);
    }
    
    // Update is called once per frame
    void LateUpdate()
    {
        // 카메라 위치 조정
        CameraRePosion ();

        //3인칭 보기
        ThirdPerson();
    }

    //카메라 재지정
    void CameraRePosion()
    {
        // The angles go back to their Start values every frame, so yAngl never builds up between
        // frames.
        xAngl = angls.x; 
        yAngl = angls.y;

        //캐릭터 회전 값
        hero.localRotation = QuatRot;
    }

    // 시점3 - 어깨너머
    void ThirdPerson()
    {
        desDist -= Time.deltaTime * Mathf.Abs(desDist);
        //최대 최소 거리 지정
        desDist = Mathf.Clamp(desDist, minDistance, maxDistance);
        finalDist = desDist;

        // Eases the yaw toward the hero's yaw. At 60 fps this covers about 4/60, or 0.067, of the
        // gap each frame.
        xAngl = Mathf.LerpAngle(this.transform.eulerAngles.y, hero.eulerAngles.y, Time.deltaTime * 4f);

        //각도 높이 조절
        yAngl = ClampAngle(yAngl, minAngleY, maxAngleY);

        //쿼터니언을 사용해 카메라 각도 구하기
        Quaternion rotation = Quaternion.Euler(yAngl, xAngl, 0);

        //캐릭터 높이 리턴 
        Vector3 posOffset = new Vector3(0f, -heroHeight/ 1.2f, 0f);

        //카메라 포지션 구하기
        Vector3 position = hero.position - (rotation * Vector3.forward * desDist + posOffset);

        //캐릭터 머리 선정 
        Vector3 CharPos = new Vector3(heroObj.transform.position.x, heroObj.transform.position.y + heroHeight, heroObj.transform.position.z);
            
        // 플레이어와 카메라 사이에 장애물이 감지 되었는지 확인
        RaycastHit wallHit;
        bool hitWarll = false;
        // Casts from the head point to the wanted camera spot. A hit shortens the distance to the
        // hit point.
        if (Physics.Linecast(CharPos, position - Vector3.up + Vector3.forward, out wallHit, collisionLayers.value))
        {
            finalDist = Vector3.Distance(CharPos, wallHit.point);
            hitWarll = true;
        }
            
        // 오브젝트가 감지 되었는지 체크 후 다이렉트로 가까운 지점으로 이동 또는 돌아옴
        if (!hitWarll || finalDist > curDist)
        {
            curDist = Mathf.Lerp(curDist, finalDist, Time.deltaTime);
        }
        else
        {
            curDist = finalDist;
        }
            
        // 레이포인트에 따른 포지션 조정
        position = hero.position - (rotation * Vector3.forward * curDist + posOffset);
            
        transform.rotation = rotation;
        transform.position = position;

        // The hero's yaw follows the camera only after the camera has been placed.
        hero.rotation = Quaternion.Euler(0,xAngl,0);

    }

    //각도 조절
    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps only once: 730 becomes 370, then clamps to max.
        if (angle < -360F) { angle += 360F; }
        if (angle > 360F) { angle -= 360F; }
        return Mathf.Clamp(angle, min, max);
    }
}
