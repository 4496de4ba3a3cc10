using UnityEngine;

public class GhostZone : MonoBehaviour
{

    public GameObject girl;
    public float MoveSpeed = 10;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    { //트리거 시에 이동함.
        if (col.gameObject.tag == "Character")
        {// 캐릭터와 충돌시
            Debug.Log("Entered");
            // Moves the girl only once per entry, by one frame's step: 10 × 1/60, about 0.17
            // units.
            girl.transform.Translate(Vector3.forward * Time.smoothDeltaTime * MoveSpeed);
        }
    }

}
