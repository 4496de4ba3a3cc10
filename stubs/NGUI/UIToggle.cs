// Stand-in for NGUI (Tasharen's UI library): UIToggle, a checkbox holding its value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
