using UnityEngine;

public class CameraViewportModifier : MonoBehaviour
{
	// Change this to your target aspect ratio
	public const int GameViewWidth = 1280;
	public const int GameViewHeight = 720;

	public const float GameViewAspect = 16f / 9f;
	
	void Awake()
	{		
		// Update the Camera viewport to compensate for letterboxing / pillarboxing.
		// A pillarbox on wider screens preserves the original intended aspect ratio.

		float windowAspect = (float) Screen.width / Screen.height;
		// On a 2560x1080 screen, 1.778 / 2.370 = 0.75 of the width, leaving 0.125 bars on each
		// side.
		float viewportScale = GameViewAspect / windowAspect;
		
		float viewportX = (1f - viewportScale) / 2f;
		
		camera.rect = new Rect(viewportX, 0f, viewportScale, 1f);
		// A screen narrower than 16:9 is letterboxed instead: 4:3 keeps 0.75 of the height.
		if (viewportScale > 1f)
			camera.rect = new Rect(0f, (1f - 1f / viewportScale) / 2f, 1f, 1f / viewportScale);
	}
}
