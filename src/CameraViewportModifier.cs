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
		// In this case, we are using a pillarbox to preserve the original intended aspect ratio.
		Resolution res = Screen.currentResolution;

		float windowAspect = (float) res.width / res.height;
		// On a 2560x1080 screen, 1.778 / 2.370 = 0.75 of the width, leaving 0.125 bars on each
		// side.
		float viewportScale = GameViewAspect / windowAspect;
		
		float viewportY = (1f - viewportScale) / 2f;
		
		camera.rect = new Rect(viewportY, 0f, viewportScale, 1f);
	}
}
