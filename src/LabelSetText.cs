using UnityEngine;

public class LabelSetText : MonoBehaviour
{

	public TextAsset m_textAsset;	
	
	// Use this for initialization
	void Start ()
    {
        // Runs once at start; needs a UILabel here and an assigned m_textAsset.
        GetComponent<UILabel>().text = m_textAsset.text;
	}
}
