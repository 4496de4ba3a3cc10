/*
 * Exercises the effect helpers: FxManager's labelled effects, blood spray, camera post effects,
 * and components that destroy or disable themselves after a time. Tests advance EngineHost by
 * frames or seconds and then check what still exists. Destroyed objects are checked with Unity's
 * overloaded ==, because the C# reference to a destroyed object is not null.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	static FxManager Fx { get { return Singleton<FxManager>.Instance; } }

	[Fact]
	public void TimedEffectIsRemovedAfterItsDuration()
	{
		EngineHost.Reset();
		// Label "hit" on prefab BLOOD with a 1 s lifetime: it is found after one frame and gone
		// once 1 s passes.
		GameObject fx = Fx.CreateFX("hit", "BLOOD", 1f);
		EngineHost.Frame();
		Assert.Equal(fx, Fx.FindFX("hit"));
		EngineHost.Seconds(1f);
		Assert.True(fx == null);
		Assert.Null(Fx.FindFX("hit"));
	}

	[Fact]
	public void ReusedLabelReplacesTheEarlierEffect()
	{
		EngineHost.Reset();
		GameObject first = Fx.CreateFX("hit", "BLOOD");
		// Creating under a label already in use destroys the earlier object, so the label leads
		// only to the second.
		GameObject second = Fx.CreateFX("hit", "BLOOD");
		EngineHost.Frame();
		Assert.True(first == null);
		Assert.Equal(second, Fx.FindFX("hit"));
	}

	[Fact]
	public void RemoveSameFxTakesEveryLabelHoldingTheName()
	{
		EngineHost.Reset();
		GameObject parent = new GameObject("Hero");
		GameObject big = Fx.CreateFX(parent, "bighit", "BLOOD_TOP");
		Fx.CreateFX("hit", "BLOOD");
		Fx.CreateFX("spark", "BLOOD_LEFT");
		// RemoveSameFX removes every label containing the text, so "bighit" goes along with "hit",
		// while "spark" stays.
		Fx.RemoveSameFX("hit");
		EngineHost.Frame();
		Assert.True(big == null);
		Assert.Null(Fx.FindFX("hit"));
		Assert.NotNull(Fx.FindFX("spark"));
	}

	[Fact]
	public void FxManagerTakesItsEffectsFromTheBattleCamera()
	{
		EngineHost.Reset();
		// Init takes the camera's post effects from the controller; EnableBlur(false) turns off
		// the MotionBlur component itself.
		GameObject cam = new GameObject("Cam", typeof(MotionBlur), typeof(ScreenOverlay), typeof(BloomAndLensFlares));
		Fx.Init(cam.AddComponent<BattleCameraController>());
		Fx.EnableBlur(false);
		Fx.EnableScreenOverlay(false);
		Assert.False(cam.GetComponent<MotionBlur>().enabled || Fx.IsEnableScreenOverlay());
	}

	[Fact]
	public void BloodSprayLoadsStoppedSpraysAndShowsBleedingAtAPoint()
	{
		EngineHost.Reset();
		BloodSprayEffect blood = new BloodSprayEffect();
		blood.Load();
		EngineHost.Frame();
		ParticleSystem left = GameObject.Find("BLOOD_LEFT(Clone)").GetComponent<ParticleSystem>();
		// Load creates the side sprays stopped and no BLOOD object; ShowBleeding then creates one
		// at the given point.
		Assert.False(left.isPlaying);
		Assert.Null(GameObject.Find("BLOOD(Clone)"));

		blood.ShowBleeding(new Vector3(1, 2, 3));
		GameObject bleeding = GameObject.Find("BLOOD(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), bleeding.transform.position);
		// Only SetFxFlag sets FxManager's flag, and to CameraShake alone: the spray stays off.
		Fx.SetFxFlag();
		blood.Show(GESTURE_DIR.LEFT, Vector3.one);
		Assert.False(left.isPlaying);

		// The frame lets Free's destruction of the sprays and the bleeding object take effect
		// before the checks.
		blood.Free();
		EngineHost.Frame();
		Assert.False(blood.IsLoad());
		Assert.True(left == null && bleeding == null);
	}

	[Fact]
	public void EffectsRemoveThemselvesWhenDone()
	{
		EngineHost.Reset();
		GameObject burst = new GameObject("Burst", typeof(ParticleSystem));
		burst.GetComponent<ParticleSystem>().duration = 0.5f;
		burst.AddComponent<EffectSelfDestruct>();
		GameObject spark = new GameObject("Spark", typeof(DestroyEffect));
		ParticleSystem ps = new GameObject("Fx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ps.transform.parent = spark.transform;
		ps.loop = false;
		ps.duration = ps.startLifetime = 0.5f;
		GameObject pool = new GameObject("Pool", typeof(FinshDestroy));
		GameObject item = new GameObject("Item");
		item.transform.parent = pool.transform;
		EngineHost.Seconds(0.3f);
		Assert.True(burst && spark && pool);
		Object.Destroy(item);
		// At 0.6 s the 0.5 s burst and the now-empty pool are gone. The DestroyEffect parent stays
		// until its non-looping child, with a 0.5 s duration and a 0.5 s lifetime, is over, and is
		// gone by 1.1 s.
		EngineHost.Seconds(0.3f);
		Assert.True(burst == null && pool == null);
		Assert.True(spark);
		EngineHost.Seconds(0.5f);
		Assert.True(spark == null);
	}

	[Fact]
	public void BattleBlurTwistsThenTurnsItselfOff()
	{
		EngineHost.Reset();
		BattleBlur blur = new GameObject("Cam").AddComponent<BattleBlur>();
		EngineHost.Frames(10);
		// Ten frames give 4 + 200 × 10 / 30 ≈ 70.67; five frames later the blur has disabled
		// itself with the angle back at 0.
		Assert.Equal(4f + 200f * 10 / 30, blur.angle, 2);
		EngineHost.Frames(5);
		Assert.False(blur.enabled);
		Assert.Equal(0f, blur.angle);
	}

	[Fact]
	public void EncounterStartsVortexBlurAndSoundThenStopsThem()
	{
		EngineHost.Reset();
		GameObject cam = new GameObject("Cam");
		MotionBlur blur = cam.AddComponent<MotionBlur>();
		VortexEffect vortex = cam.AddComponent<VortexEffect>();
		blur.enabled = vortex.enabled = false;
		GameObject go = new GameObject("Encount");
		go.SetActive(false);
		AudioSource audio = go.AddComponent<AudioSource>();
		// playOnAwake is off, so audio that plays after activation is started by EncountEffect.
		audio.playOnAwake = false;
		audio.clip = Resources.Load<AudioClip>("Sound/Attack_01");
		go.AddComponent<EncountEffect>();
		go.SetActive(true);
		// After activation, six frames leave the vortex angle between 1 and 20 and the object at
		// local z -0.6. Deactivating turns both effects off and puts the object back at the
		// origin.
		EngineHost.Frames(6);
		Assert.True(blur.enabled && vortex.enabled && audio.isPlaying);
		Assert.InRange(vortex.angle, 1f, 20f);
		Assert.Equal(-0.6f, go.transform.localPosition.z, 3);

		go.SetActive(false);
		Assert.False(blur.enabled || vortex.enabled);
		Assert.Equal(Vector3.zero, go.transform.localPosition);
	}

	[Fact]
	public void TweenObjectJumpsToFromAndEasesToTo()
	{
		EngineHost.Reset();
		TweenObject tween = new GameObject("Box").AddComponent<TweenObject>();
		tween.transform.localPosition = new Vector3(5, 5, 5);
		tween.to = new Vector3(10, 0, 0);
		tween.dur = 0.5f;
		tween.Play();
		// Play first moves the box from (5, 5, 5) to the from position, here the zero vector.
		Assert.Equal(Vector3.zero, tween.transform.localPosition);
		EngineHost.Frames(2);
		// Two frames later x is 7.5, three quarters of the way to 10. The final Vector3 ==
		// compares within Unity's small tolerance.
		Assert.Equal(7.5f, tween.transform.localPosition.x, 3);
		EngineHost.Seconds(1f);
		Assert.True(tween.to == tween.transform.localPosition);
	}
}
