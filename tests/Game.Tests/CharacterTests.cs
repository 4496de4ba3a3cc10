/*
 * Tests character animation and input scripts on hand-built GameObjects. Monster builds a
 * character from the Mon_100 prefab under a ProbeAction root and sends InitCharacter; Clips gives
 * a bare object one-second clips, looping those named with Loop. Tests then press keys, click
 * screen points or advance EngineHost time and check which clip plays and where objects move.
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
	// Runs one pending action through CharAction, as the battle characters do.
	class ProbeAction : CharAction
	{
		/// <summary>
		/// Sets the inherited pending action field and runs it at once.
		/// </summary>
		public void Run(ActionInfo a) { action = a; ExcuteAction(); }
	}

	static GameObject Load(string path, string name, Transform parent = null)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(path));
		go.name = name;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static Animation Clips(GameObject go, params string[] names)
	{
		// Reuses an existing Animation so Clips also works on an object that already has one.
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string n in names) anim.AddClip(new AnimationClip { name = n, length = 1f, wrapMode = n.Contains("Loop") ? WrapMode.Loop : WrapMode.Once }, n);
		return anim;
	}

	static ProbeAction Monster()
	{
		GameObject mon = new GameObject("Mon");
		ProbeAction act = mon.AddComponent<ProbeAction>();
		Load("Monster/Mon_100/100", "Model", mon.transform);
		mon.SendMessage("InitCharacter");
		return act;
	}

	[Fact]
	public void PendingActionPlaysOnceAtItsSpeedTimesTheRatesWithItsBlend()
	{
		EngineHost.Reset();
		ProbeAction act = Monster();
		act.SetBaseSpeed(0.5f);
		act.Run(new ActionInfo("attack", 2f));
		// Base speed 0.5 times action speed 2 gives clip speed 1.
		Animation anim = act.GetComponentInChildren<Animation>();
		Assert.Equal(1f, anim["attack"].speed);
		Assert.Equal("attack", act.LastAni);
		anim.Stop();
		// Calling ExcuteAction again after a stop plays nothing, so a pending action runs once.
		act.SendMessage("ExcuteAction");
		Assert.False(anim.isPlaying);
		act.Run(new ActionInfo("attack", "idle"));
		// This action carries no speed of its own and plays at the base 0.5, with idle blended in.
		Assert.Equal(0.5f, anim["attack"].speed);
		Assert.True(anim.IsPlaying("attack") && anim.IsPlaying("idle"));
	}

	[Fact]
	public void FrozenCharacterStartsNoClip()
	{
		EngineHost.Reset();
		ProbeAction act = Monster();
		act.Play("idle");
		// At base speed 0 CrossFade starts nothing and LastAni keeps idle.
		act.SetBaseSpeed(0f);
		act.CrossFade("attack");
		Assert.Equal("idle", act.LastAni);
		Assert.False(act.IsPlaying("attack"));
	}

	[Fact]
	public void PlayerActionWearsTheBodyWithoutItsWalkAtTheOpeningPose()
	{
		EngineHost.Reset();
		TestPlayerAction act = new GameObject("Player").AddComponent<TestPlayerAction>();
		EngineHost.Frame();
		Assert.Null(act.GetComponentInChildren<HeroControl>());
		Assert.True(act.GetComponentInChildren<Rigidbody>().isKinematic);
		// The body is expected with no HeroControl, a kinematic Rigidbody, y -15.4 and an effect
		// sound set.
		Assert.Equal(-15.4f, act.transform.localPosition.y, 3);
		Assert.NotNull(act.EffectSound);
		act.Play("PowerAttack_03");
		Assert.True(act.GetComponentInChildren<Animation>().IsPlaying("PowerAttack_03"));
	}

	[Fact]
	public void OpeningActionsReadTheManagerOfTheirScene()
	{
		EngineHost.Reset();
		GameObject root = new GameObject("Opening");
		new GameObject("Battle_Cam").transform.parent = root.transform;
		GameObject manager = new GameObject("Manager");
		manager.transform.parent = root.transform;
		manager.AddComponent<TestOpeningBattleManager>().playerAni = new AnimationClip { name = "Opening" };
		TestOpeningMonAction mon = new GameObject("Mon").AddComponent<TestOpeningMonAction>();
		TestOpeningPlayerAction player = new GameObject("Player").AddComponent<TestOpeningPlayerAction>();
		EngineHost.Frame();
		player.Play("Idle_01");
		Assert.True(player.IsPlaying("Idle_01"));
		// monindex is a non-public field, so it is read through reflection.
		Assert.Equal(2021, (int)typeof(TestOpeningMonAction).GetField("monindex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(mon));
	}

	[Fact]
	public void SetAnimationPutsTheClipAtTheIndexKeepingTheOthersInOrder()
	{
		EngineHost.Reset();
		Animation anim = Clips(new GameObject("M"), "a", "b", "c", "d");
		// Replacing index 1 of a b c d drops b and keeps d at index 3; index 4 is past the four
		// clips and gives null.
		NgAnimation.SetAnimation(anim, 1, new AnimationClip { name = "x" });
		Assert.Equal("x", NgAnimation.GetAnimationByIndex(anim, 1).name);
		Assert.Equal("d", NgAnimation.GetAnimationByIndex(anim, 3).name);
		Assert.Null(anim["b"]);
		Assert.Null(NgAnimation.GetAnimationByIndex(anim, 4));
	}

	[Fact]
	public void AnimToolsViewerLoadsByButtonAndAMonsterDeathFliesTheCamera()
	{
		EngineHost.Reset();
		GameObject cam = new GameObject("Cam");
		cam.AddComponent<Camera>();
		cam.AddComponent<TweenTransform>().enabled = false;
		CharacterAnimTools tools = new GameObject("Tools").AddComponent<CharacterAnimTools>();
		tools.mainCam = cam.GetComponent<Camera>();
		EngineHost.Frame();
		// Each click gets its own frame; after this sequence model 100 plays Mon_Die_01, and 1.1 s
		// later the camera sits at (0, 4, 20).
		EngineHost.Click(20, 95); EngineHost.Frame();
		EngineHost.Click(900, 25); EngineHost.Frame();
		EngineHost.Click(50, 125); EngineHost.Frame();
		Assert.True(tools.transform.Find("100(Clone)").GetComponent<Animation>().IsPlaying("Mon_Die_01"));
		EngineHost.Seconds(1.1f);
		Assert.Equal(new Vector3(0, 4, 20), cam.transform.position);
		EngineHost.Click(300, 25); EngineHost.Frame();
		EngineHost.Click(50, 155); EngineHost.Frame();
		Assert.NotNull(tools.transform.Find("102(Clone)"));
		EngineHost.Click(200, 215); EngineHost.Frame();
		// Model 99999 is expected to carry three clips.
		Assert.Equal(3, tools.transform.Find("99999(Clone)").GetComponent<Animation>().GetClipCount());
	}

	[Fact]
	public void SkillButtonPressHoldsTheBattleClockUntilACallbackReplacesIt()
	{
		EngineHost.Reset();
		Singleton<StateManager>.Instance.GotoState(StateID.DUNGEON);
		EngineHost.Frames(2);
		Singleton<UIManager>.Instance.ShowUI(UIType.Dungeon);
		DungeonBattleManager ui = Singleton<UIManager>.Instance.GetUIRoot<DungeonBattleManager>(UIType.Dungeon);
		GameObject btn = Load("UI/BattleActionBtn", "Btn");
		BattleActionBtnHandler handler = btn.GetComponentInChildren<BattleActionBtnHandler>();
		btn.SendMessage("OnPress", true);
		// Without a callback a press sets the battle Time flag and release clears it; with one, a
		// press calls it once and leaves the flag clear.
		Assert.True(ui.IsBattleFlag(BattleFlag.Time));
		btn.SendMessage("OnPress", false);
		Assert.False(ui.IsBattleFlag(BattleFlag.Time));
		int pressed = 0;
		handler.SetOnPressEventCallBack(() => pressed++);
		btn.SendMessage("OnPress", true);
		Assert.Equal(1, pressed);
		Assert.False(ui.IsBattleFlag(BattleFlag.Time));
		handler.AnimPlay("Push");
		Assert.True(handler.IsAnimPlaying());
		handler.SetVisibleTimingEffect(true);
		Assert.True(handler.timingAnimation.IsPlaying("Timing"));
	}

	[Fact]
	public void ButtonAttacksThenIdlesAndDropsASelfDestroyingEffect()
	{
		EngineHost.Reset();
		GameObject target = Load("Monster/Mon_100/100", "Target");
		target.transform.localScale = Vector3.one * 2;
		GameObject cam = new GameObject("Cam");
		cam.AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -20f);
		GameObject btn = new GameObject("Btn");
		btn.AddComponent<BoxCollider>();
		Button button = btn.AddComponent<Button>();
		button.objectToAnimate = target.transform;
		button.effectToPlay = Load("Effects/BLOOD", "Slash").transform;
		// (100, 100) misses the target; the screen centre hits it, since the camera at z -20 faces
		// the origin where the target stands.
		EngineHost.Click(100, 100);
		EngineHost.Frame();
		Assert.False(target.animation.IsPlaying("attack"));
		EngineHost.Click(Screen.width / 2, Screen.height / 2);
		EngineHost.Frame();
		Assert.True(target.animation.IsPlaying("attack"));
		EngineHost.Seconds(0.5f);
		GameObject fx = GameObject.Find("Slash(Clone)");
		// Half a second in, the effect copy sits at (-1.5, 1.2, -10); by 0.9 s the target is back
		// to idle.
		Assert.Equal(new Vector3(-1.5f, 1.2f, -10f), fx.transform.position);
		EngineHost.Seconds(0.4f);
		Assert.True(target.animation.IsPlaying("idle"));
		EngineHost.Seconds(5f);
		// Unity's == reports a destroyed object as null, so this checks the effect destroyed
		// itself within the 5 s.
		Assert.True(fx == null);
	}

	[Fact]
	public void KeyAPlaysThePowerAttackOnHeroAndHeroTest()
	{
		EngineHost.Reset();
		Animation hero = Clips(new GameObject("Hero"), "PowerAttack_03");
		hero.gameObject.AddComponent<Hero>();
		Animation test = Clips(new GameObject("Test"), "PowerAttack_03");
		test.gameObject.AddComponent<HeroTest>();
		EngineHost.Frame();
		Assert.False(hero.isPlaying);
		// Nothing plays before the key; A starts PowerAttack_03 on both Hero and HeroTest in the
		// same frame.
		EngineHost.PressKey(KeyCode.A);
		EngineHost.Frame();
		Assert.True(hero.IsPlaying("PowerAttack_03") && test.IsPlaying("PowerAttack_03"));
	}

	[Fact]
	public void EnemyCastsWhileTheMouseIsHeldWithItsSparkLit()
	{
		EngineHost.Reset();
		GameObject ogre = new GameObject("Ogre");
		Animation anim = Clips(ogre, "StunLoop_01", "Skill_01", "Skill_02");
		Enemy enemy = ogre.AddComponent<Enemy>();
		enemy.Spark = ogre.AddComponent<Light>();
		EngineHost.Frame();
		Assert.Equal(WrapMode.Loop, anim["StunLoop_01"].wrapMode);
		// A left click casts Skill_01 and lights the spark at 10 for one frame; a right click,
		// button 1, casts Skill_02.
		EngineHost.Click(10, 10);
		EngineHost.Frame();
		Assert.True(anim.IsPlaying("Skill_01"));
		Assert.Equal(10f, enemy.Spark.intensity);
		EngineHost.Frame();
		Assert.Equal(0f, enemy.Spark.intensity);
		EngineHost.Click(10, 10, 1);
		EngineHost.Frame();
		Assert.True(anim.IsPlaying("Skill_02"));
		Assert.Equal(10f, enemy.Spark.intensity);
	}

	[Fact]
	public void EnemyMoveWalksToWayPoint0ThenTurnsToWayPoint1()
	{
		EngineHost.Reset();
		GameObject wp0 = new GameObject("WP0"), wp1 = new GameObject("WP1");
		wp0.transform.position = new Vector3(0, 0, 30);
		wp1.transform.position = new Vector3(30, 0, 0);
		GameObject go = new GameObject("Patrol");
		Animation anim = Clips(go, "StunLoop_01");
		EnemyMove move = go.AddComponent<EnemyMove>();
		move.WayPoint0 = wp0; move.WayPoint1 = wp1; move.MoveSpeed = 20; move.RotationSpeed = 20;
		// At speed 20 the patroller covers 20 of the 30 units to WP0 in the first second, then
		// turns towards WP1 at x 30.
		EngineHost.Seconds(1f);
		Assert.Equal(20f, go.transform.position.z, 1);
		Assert.True(anim.IsPlaying("StunLoop_01"));
		EngineHost.Seconds(1f);
		Assert.True(go.transform.position.x > 10f);
	}

	[Fact]
	public void OnlyACharacterEnteringTheZoneMovesTheGirl()
	{
		EngineHost.Reset();
		GameObject zone = new GameObject("Zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		GhostZone ghost = zone.AddComponent<GhostZone>();
		zone.AddComponent<GoBattle>();
		ghost.girl = new GameObject("Girl");
		GameObject walker = new GameObject("Walker");
		walker.AddComponent<BoxCollider>();
		walker.AddComponent<Rigidbody>();
		EngineHost.Frame();
		Assert.Equal(Vector3.zero, ghost.girl.transform.position);
		walker.transform.position = new Vector3(0, 0, 5);
		EngineHost.Frame();
		// Untagged, the walker inside the trigger leaves the girl at the origin; stepping back in
		// tagged Character moves her to z 10/30 and logs Start Tower Game.
		walker.tag = "Character";
		walker.transform.position = Vector3.zero;
		EngineHost.Frame();
		Assert.Equal(10f / 30f, ghost.girl.transform.position.z, 3);
		Assert.Contains("Start Tower Game", EngineHost.Logs);
	}

	[Fact]
	public void HeroPosPutsTheHeroOnTheStartPoint()
	{
		EngineHost.Reset();
		GameObject hero = new GameObject("Hero");
		GameObject start = new GameObject("Start");
		start.transform.position = new Vector3(5, 0, -3);
		start.transform.rotation = Quaternion.Euler(0, 90, 0);
		new GameObject("Spawn").AddComponent<HeroPos>().StartPoint = start.transform;
		// The test never hands the hero to HeroPos; only the object name Hero ties them, and the
		// hero is expected on the start point with its 90° yaw.
		EngineHost.Frame();
		Assert.Equal(start.transform.position, hero.transform.position);
		Assert.Equal(90f, hero.transform.eulerAngles.y, 2);
	}
}
