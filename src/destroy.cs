using UnityEngine;

public class destroy : MonoBehaviour {
    UILabel sprite;
    // Use this for initialization
    void Start () {
        sprite = GetComponent<UILabel>();
    }
	
	// Update is called once per frame
	void Update () {
        if (sprite.alpha<=0){
            DestroyObject(gameObject);
        }
	
	}
}
