using UnityEngine;

/// <summary>
/// Camera that springs back to an anchor on the hero and looks at a smoothed point ahead.
/// </summary>
public class CameraControlTemp : MonoBehaviour {
    public bool isBack;

    Transform cam; //카메라의 트랜스폼 컴포넌트.
    public float maxCamDist = 25f; //최대 카메라 길이
    public float camSpeed = 50f; //카메라 속도
    Vector3 velocity = Vector3.zero; //카메라 이동 시 필요한 3차원 벡터

    LayerMask mask;

    Transform hero; //히어로의 트랜스폼 컴포넌트
    Transform startCamPos; //카메라 시작 위치.   

    GameObject lookAt; //카메라가 바라보는 오브젝트

	// Use this for initialization
	public void Init () 
    {
       isBack = true;

        GameObject player = GameObject.FindGameObjectWithTag("Player"); //히어로를 찾음.
        if (player == null)
        {
            Debug.Log("������ ��ã�Ҵ�.");
            return;
        }
        hero = player.transform;

        mask = (1 << hero.gameObject.layer); //히어로의 레이어를 마스크에 적용.
        mask = (mask | 1 << LayerMask.NameToLayer("Ignore Raycast")); //레이캐스트를 무시하도록 설정 - 이벤트감지 레이에서만 적용되는걸로 보임.
        mask = ~mask; //대상을 반대로 설정. 즉 히어로와 Ignore Raycast를 제외한 대상과 충돌이 일어남.
        cam = transform; //카메라의 트랜스폼 컴포넌트.
        startCamPos = hero.FindChild("Dungeon_cam_Pos1"); //시작 카메라 포스는 히어로의 카메라 포스1
        prevPos = startCamPos.position; //이전 카메라 포스는 시작카메라 포스와 동일하게 시작.

        cam.position = startCamPos.position; //카메라의 포지션은 처음 포지션의 포지션값으로
        cam.rotation = startCamPos.rotation; //카메라의 로테이션은 처음 포지션의 로테이션값으로
        
        lookAt = new GameObject("LookAt"); //카메라가 바라보는 위치 
        Util.ChangeParent(hero.gameObject, lookAt); //히어로의 부모를 lookAt으로 설정.

        Transform t = hero.transform.FindChild("_Model/HEAD"); //머리 위치 선정
        float originLength = Vector3.Distance(t.position, cam.position); //히어로의 머리위치와 카메라의 포지션을 구함.
        Vector3 dir = cam.TransformDirection(Vector3.forward);
        // The look point lies along the camera's forward at 1.1 times the head distance. A head 10
        // units away gives a point 11 units ahead.
        lookAt.transform.position = cam.position + dir * originLength * 1.1f; //바라보는 위치.
        isInit = true;

	}

    public bool isInit = false;
    
	// Update is called once per frame
	void LateUpdate () 
    {
        // Stays idle until Init has found the Player-tagged hero.
        if (!isInit)
        {
            return;
        }

        var distance = Vector3.Distance(cam.position, startCamPos.position); //카메라의 포지션과 스타트 위치의 거리를 구함.
        var ratio = distance / maxCamDist; //해당 거리를 카메라의 거리값에 나누어 비율을 구함. 
        // This is the SmoothDamp smooth time, and it shrinks as the camera strays farther. At
        // distance 12.5 of 25, at 60 fps, it is 50/60/0.5, about 1.67 s.
        var adjust = Time.deltaTime * camSpeed / ratio;
        float power = 0;

        if (!float.IsNaN(velocity.x) && !float.IsNaN(velocity.y) && !float.IsNaN(velocity.z))
        {
            power = velocity.magnitude;
            if (power != 0f)
            {
                // The floor at 1 stops a tiny velocity from cutting the smooth time toward zero. A
                // power of 15 halves it.
                if (power < 1f) // 하한
                {
                    power = 1f;
                }

                adjust *= power / 30f; // magnitude값 적당히 스케일 처리

            }
            
            // Zero distance with zero deltaTime gives 0/0. A zero smooth time is used instead.
            if (float.IsNaN(adjust))
            {
                adjust = 0;
            }

            cam.position = Vector3.SmoothDamp(cam.position, startCamPos.position, ref velocity, adjust);
            // The factor reaches 1 at 30 fps or lower, and the look point then snaps.
            prevLookAt = Vector3.Lerp(prevLookAt, lookAt.transform.position, 30f * Time.deltaTime);

            cam.LookAt(prevLookAt);
        }

        else
        {
            // A NaN velocity is cleared so the next frame can move the camera again.
            velocity = Vector3.zero;
            Util.Log("Is Error NaN -------------------!!!");
        }

    }

    Vector3 prevLookAt;
    Vector3 prevPos;
    
}
