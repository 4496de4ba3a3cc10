/*
 * On Awake, copies each clip's name from SoundList into SoundNameList, keeping the same index
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationSound : MonoBehaviour
{
	public List<AudioClip> SoundList;
	private List<string> SoundNameList;

	private void Awake()
	{
		SoundNameList = new List<string>();
	
		SoundNameList.Clear();	
		for(int cv=0; cv<SoundList.Count; ++cv)
		{
			SoundNameList.Add(SoundList[cv].name);
		}

	}
	
}
