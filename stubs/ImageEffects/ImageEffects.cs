// Stand-in for Unity's Standard Assets image effects (ImageEffectBase, ImageEffects, MotionBlur, VortexEffect, ScreenOverlay, BloomAndLensFlares): no renderer here, they keep their settings.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;

	protected Material material
	{
		get { if (m_Material == null) m_Material = new Material(shader); return m_Material; }
	}
}

public class ImageEffects
{
	// The distortion pass needs a GPU: nothing is drawn here.
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
	}
}

public class MotionBlur : ImageEffectBase
{
}

public class VortexEffect : ImageEffectBase
{
	public float angle = 50f;
}

public class ScreenOverlay : MonoBehaviour
{
}

public class BloomAndLensFlares : MonoBehaviour
{
}
