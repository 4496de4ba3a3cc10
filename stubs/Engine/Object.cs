// Stand-in for the Unity engine (UnityEngine): no engine can be had here.
namespace UnityEngine
{
	public class Object
	{
		public string name;
	}
}
