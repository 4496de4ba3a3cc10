using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class Enemy : MonoBehaviour 
{
	public Light Spark; //스파크 라이트
	public Transform hit; //히트 지점
	
	// Use this for initialization
	void Start ()
    {
		Spark.intensity = 0f; //스파크 강도
	    animation["StunLoop_01"].wrapMode = WrapMode.Loop; //애니메이션 랩모든 스턴 루프

	}
	
	// Update is called once per frame
	void Update () 
    {
		// The light is cleared every frame, so it shows only while a mouse button is held.
		Spark.intensity = 0f; 
	    if(Input.GetMouseButton(0))
        {
			animation.Play("Skill_01"); //0번을 누르고 있을 시 스킬 1번 사용.
			Spark.intensity = 10f; //스파크 라이트 강도 10
		}
	
		if(Input.GetMouseButton(1))
        {
			// PlayNow starts the fade at once instead of waiting for the queue.
			animation.CrossFadeQueued("Skill_02",0.5f ,QueueMode.PlayNow); //1번을 누르고 있을 시 스킬 2번 사용
			Spark.intensity = 10f; //스파크 라이트 강도 10
		}   

	}
}
