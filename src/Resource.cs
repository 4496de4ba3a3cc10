// Loads assets by Resources path (src/Resources/) through the engine's Resources.Load; null when missing.
using UnityEngine;

public class Resource
{
	public static readonly Resource Data = new Resource();

	public Object Load(string path)
	{
		return Resources.Load(path);
	}
}
