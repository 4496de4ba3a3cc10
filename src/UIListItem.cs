using UnityEngine;

// One row of a UIDraggablePanel2 list: the row's object and the list entry it shows.
public class UIListItem
{
	public GameObject target;
	public object index;
}
