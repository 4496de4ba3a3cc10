// Stand-in for NGUI (Tasharen's UI library): UIEventTrigger and UIButton, running their EventDelegate lists on the UI events sent to their object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); } finally { current = null; }
	}

	void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
	void OnClick() { Fire(onClick); }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}
