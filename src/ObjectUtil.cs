/*
 * GameObject hierarchy helpers plus a deep copy through binary serialization.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class ObjectUtil {
		
	public static string GetParentsInfo( GameObject targetObject )
	{
		// Walks up to the root, prepending each parent, so a leaf under Root/Arm gives
		// Root/Arm/Leaf.
		string path = targetObject.name;
		while( targetObject.transform.parent != null ) {
			targetObject = targetObject.transform.parent.gameObject;
			path = targetObject.name + "/" + path;
		}
		return path;
	}
		
	public static void SetLayer( GameObject gameObject, int layer )
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform) {
			SetLayer( child.gameObject, layer );
		}
	}
	
	public static GameObject FindChildObject(GameObject go, string name)
	{
		// Depth first in child order: each child is checked and then searched before its next
		// sibling, so a grandchild of the first child wins over a direct second child.
		foreach (Transform trans in go.transform)
		{
			if (trans.name.Equals(name))
				return trans.gameObject;
			
			GameObject findObj = FindChildObject(trans.gameObject, name);
			if (findObj != null) 
				return findObj;
		}
		return null;
	}

	public static T CopyData<T>(object src)
	{
		MemoryStream memStream = new MemoryStream();			
		IFormatter formatter = new BinaryFormatter();
		// src and everything it references must be serializable or Serialize throws; the result is
		// a new object graph.
		formatter.Serialize(memStream, src);
		memStream.Seek(0, SeekOrigin.Begin);
		return (T)formatter.Deserialize(memStream);										
	}
}
