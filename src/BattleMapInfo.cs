/*
 * Builds a two-slot lightmap array from the assigned textures and installs it as the scene's
 * lightmaps when Init is called.
 */
using UnityEngine;

public class BattleMapInfo : MonoBehaviour 
{

	public Texture2D lightMap1;
	public Texture2D lightMap2;
	

	public void Init ()
	{
		LightmapData[] lightmaps = new LightmapData[2];
		lightmaps[0] = new LightmapData();
		lightmaps[1] = new LightmapData();
		if (lightMap1 != null)
		{
			lightmaps[0].lightmapFar = lightMap1;
		}
		if (lightMap2 != null)
		{	
			lightmaps[1].lightmapFar = lightMap2;
		}

		// Replaces the whole array, and a null texture leaves its slot without a far map.
		LightmapSettings.lightmaps = lightmaps; 
		
	}
}
