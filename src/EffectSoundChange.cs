/*
 * Plays a random sound effect. Each Play overload narrows its input to one name, and
 * PlayEffectSound then picks at random among the clips in ac whose names contain that name,
 * ignoring case.
 */
using UnityEngine;
using System.Collections.Generic;
public class EffectSoundChange : MonoBehaviour {
	public AudioClip[] ac ;
	public void Play(List<string> sounds)
	{
		Play(sounds.ToArray());
	}
	public void Play(string[] sounds)
	{
		if(sounds.Length>0)PlayEffectSound(sounds[Random.Range(0,sounds.Length)]);
	}
	
	public void Play(string sound,float rate)
	{
		// Rate is a fraction. For example, 0.35 gives 35, so the sound plays only when the roll of
		// 0 to 99 is below 35.
		int rt = (int)(rate*100);
		if(Random.Range(0,100)<rt)PlayEffectSound(sound);
	}

	public void PlayEffectSound(string Aname,float volume=1)
	{	
		List<AudioClip> list = new List<AudioClip>();

		if(ac.Length==0)return;

		for(int i=0;i<ac.Length;i++)
		{
			if(ac[i]!=null&&ac[i].name.ToLower().Contains(Aname.ToLower()))
			{
				list.Add(ac[i]);
			}
		}

		if(list.Count>0)
		{
			NGUITools.PlaySound(list[Random.Range(0,list.Count)],volume);
		}else
		{
			Util.LogError("Sound Not Found : "+Aname);
		}
	}
}
