using UnityEngine;

public class HeroPos : MonoBehaviour
{
    public Transform StartPoint; //스타트 지점 위치.
    GameObject hero; //히어로 오브젝트

    void Start()
    {
        // Finds the object by the name "Hero". If none exists, nothing moves. StartPoint must be
        // assigned.
        hero = GameObject.Find("Hero"); //히어로를 찾는다.

        if (hero) //히어로가 존재한다면
        { 
            Debug.Log("I Found it !!!");
            hero.transform.position = StartPoint.transform.position; //히어로의 위치를 스타트 위치로 지정
            hero.transform.rotation = StartPoint.transform.rotation; //히어로의 회전 값을 스타트 지점으로 지정.
        }

    }

	// Update is called once per frame
	void Update () {

    }

}
