/*
 * Drives camera scripts with EngineHost time and checks where each settles: the follow camera
 * against a blocking wall, the dungeon camera from its anchor, the marble and hero cameras above a
 * target, a ray that must find side walls only, and a 16:9 viewport.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void FollowCameraTrailsTheHeroAndAWallPullsItIn()
	{
		EngineHost.Reset();
		Transform hero = new GameObject("Hero").transform;
		CFollowCamera follow = Add<CFollowCamera>("Cam");
		follow.hero = hero;
		follow.heroObj = hero;
		follow.cam = follow.gameObject.AddComponent<Camera>();
		EngineHost.Seconds(5f);
		Assert.InRange(follow.transform.position.z, -10f, -9.9f);
		// Settles near z -10 and at height 20 / 1.2, about 16.67.
		Assert.Equal(20f / 1.2f, follow.transform.position.y, 2);

		BoxCollider wall = Add<BoxCollider>("Wall");
		// A 10 by 10 box at z -5, between camera and hero, pulls the camera in to between z -5 and
		// -4.
		wall.transform.position = new Vector3(0, 18, -5);
		wall.size = new Vector3(10, 10, 1);
		EngineHost.Seconds(3f);
		Assert.InRange(follow.transform.position.z, -5f, -4f);
	}

	[Fact]
	public void DungeonCameraStartsAtTheAnchorAndSpringsAfterTheHero()
	{
		EngineHost.Reset();
		GameObject hero = new GameObject("Hero");
		hero.tag = "Player";
		GameObject anchor = new GameObject("Dungeon_cam_Pos1");
		anchor.transform.parent = hero.transform;
		anchor.transform.localPosition = new Vector3(0, 5, -10);
		GameObject model = new GameObject("_Model");
		model.transform.parent = hero.transform;
		new GameObject("HEAD").transform.parent = model.transform;
		CameraControlTemp cam = Add<CameraControlTemp>("Cam");
		// Init places the camera on the Dungeon_cam_Pos1 child of the Player-tagged hero; after
		// the hero moves 10 forward the camera is still catching up three frames later and reaches
		// z 0 within 3 s.
		cam.Init();
		Assert.True(new Vector3(0, 5, -10) == cam.transform.position);

		hero.transform.position = new Vector3(0, 0, 10);
		EngineHost.Frames(3);
		Assert.InRange(cam.transform.position.z, -9.9f, -0.1f);
		EngineHost.Seconds(3f);
		Assert.Equal(0f, cam.transform.position.z, 2);
	}

	[Fact]
	public void MarbleAndHeroCamerasEaseToTheSpotAboveAndBehindTheirTarget()
	{
		EngineHost.Reset();
		MarbleCamera cam = Add<MarbleCamera>("Cam");
		cam.target = new GameObject("Ball").transform;
		cam.target.position = new Vector3(4, 0, 0);
		heroCamera hero = Add<heroCamera>("HeroCam");
		hero.target = cam.target;
		EngineHost.Seconds(4f);
		// Both settle at the target plus (0, 10, -5).
		Assert.True(Vector3.Distance(new Vector3(4, 10, -5), cam.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(new Vector3(4, 10, -5), hero.transform.position) < 0.01f);
	}

	[Fact]
	public void CameraRaySeesAWallBesideItButNotTheFloorBelow()
	{
		EngineHost.Reset();
		CameraRay ray = Add<CameraRay>("Eye");
		ray.traceDistance = 3;
		Add<BoxCollider>("Floor").transform.position = new Vector3(0, -2, 0);
		EngineHost.Frame();
		Assert.False(ray.hitSomething);
		Add<BoxCollider>("Wall").transform.position = new Vector3(2, 0, 0);
		EngineHost.Frame();
		Assert.True(ray.hitSomething);
	}

	[Fact]
	public void ViewportIsPillarboxedToSixteenByNine()
	{
		EngineHost.Reset();
		// 2560 by 1080: 16:9 at height 1080 is 1920 wide, 1920 / 2560 = 0.75, and the bars take (1
		// - 0.75) / 2 = 0.125 on each side.
		Screen.width = 2560;
		Screen.height = 1080;
		GameObject go = new GameObject("Cam");
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<CameraViewportModifier>();
		Assert.Equal(0.125f, cam.rect.x, 3);
		Assert.Equal(0.75f, cam.rect.width, 3);
	}
}
