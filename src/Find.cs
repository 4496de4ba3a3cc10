// Finds a named descendant of an object (depth-first, the object itself excluded) or one of its components.
using UnityEngine;

public static class Find
{
	public static GameObject FindChildObject(GameObject parent, string name)
	{
		return parent == null ? null : ObjectUtil.FindChildObject(parent, name);
	}

	public static UILabel FindChildComponentLabel(GameObject parent, string name)
	{
		return FindChildComponent<UILabel>(parent, name);
	}

	public static UISprite FindChildComponentSprite(GameObject parent, string name)
	{
		return FindChildComponent<UISprite>(parent, name);
	}

	static T FindChildComponent<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = FindChildObject(parent, name);
		return go == null ? null : go.GetComponent<T>();
	}
}
