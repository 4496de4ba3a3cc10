/*
 * Checks SoundManager background music, SoundPack track switching, effect sounds played through
 * the AudioListener's object, and the sounds of the HeroSound prefab. Music sets up the
 * AudioSource that SoundManager plays its music through, and Hero loads the prefab from Resources.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static AudioSource Music()
	{
		GameObject go = new GameObject("Sound");
		AudioSource bg = go.AddComponent<AudioSource>();
		go.AddComponent<SoundManager>().bg = bg;
		return bg;
	}

	static GameObject Hero()
	{
		return (GameObject)Object.Instantiate(Resources.Load("Sound/HeroSound"));
	}

	[Fact]
	public void SoundPackAlternatesItsTracksAndStopsWhenDestroyed()
	{
		EngineHost.Reset();
		AudioSource bg = Music();
		// SoundPack plays without looping, switches to another track after a second and is back on
		// the first after two; destroying it stops the music.
		GameObject pack = new GameObject("Music", typeof(SoundPack));
		EngineHost.Frame();
		string first = bg.clip.name;
		Assert.True(bg.isPlaying);
		Assert.False(bg.loop);
		EngineHost.Seconds(1f);
		Assert.NotEqual(first, bg.clip.name);
		EngineHost.Seconds(1f);
		Assert.Equal(first, bg.clip.name);

		Object.DestroyImmediate(pack);
		Assert.False(bg.isPlaying);
	}

	[Fact]
	public void UnknownTrackIsReportedAndTheCurrentOneKeepsPlaying()
	{
		EngineHost.Reset();
		AudioSource bg = Music();
		SoundManager.PlayBgm("BGM_Main_A");
		// A track that fails to load is logged, and the looping track already playing keeps on.
		SoundManager.PlayBgm("NoSuchTrack");
		Assert.Contains("Error: Load Fail - NoSuchTrack", EngineHost.Logs);
		Assert.Equal("BGM_Main_A", bg.clip.name);
		Assert.True(bg.isPlaying && bg.loop);
	}

	[Fact]
	public void EffectSoundPlaysAClipHoldingTheNameThroughTheListener()
	{
		EngineHost.Reset();
		GameObject listener = new GameObject("Listener", typeof(AudioListener));
		EffectSoundChange sfx = Hero().GetComponent<EffectSoundChange>();
		// An unknown effect name is logged and adds no AudioSource; a known name adds one to the
		// listener's object and plays it.
		sfx.PlayEffectSound("roar");
		Assert.Contains("Error: Sound Not Found : roar", EngineHost.Logs);
		Assert.Null(listener.GetComponent<AudioSource>());
		sfx.PlayEffectSound("ATTACK");
		Assert.True(listener.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void AnimationSoundListsItsClipNamesInOrder()
	{
		EngineHost.Reset();
		AnimationSound sound = Hero().GetComponent<AnimationSound>();
		// SoundNameList is private, so it is read by reflection.
		object names = typeof(AnimationSound).GetField("SoundNameList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sound);
		Assert.Equal(new[] { "Attack_01", "Step" }, (List<string>)names);
	}

	[Fact]
	public void FootStepEventPlaysTheWalkSoundOnce()
	{
		EngineHost.Reset();
		GameObject hero = Hero();
		// Idle frames play no footstep. A single run plays the walk sound once, then it stops;
		// once the run loops, it plays again.
		EngineHost.Seconds(0.3f);
		Assert.False(hero.audio.isPlaying);
		hero.animation.Play("Run_Forward");
		EngineHost.Seconds(0.25f);
		Assert.True(hero.audio.isPlaying);
		EngineHost.Seconds(1.5f);
		Assert.False(hero.audio.isPlaying);
		hero.animation["Run_Forward"].wrapMode = WrapMode.Loop;
		hero.animation.Play("Run_Forward");
		EngineHost.Seconds(2f);
		Assert.True(hero.audio.isPlaying);
	}
}
