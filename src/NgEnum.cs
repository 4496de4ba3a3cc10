/*
 * Holds axis and transform-channel enums plus matching string and int tables of texture sizes from
 * 32 to 4096.
 */
using UnityEngine;

public class NgEnum {
	public enum AXIS
	{
		X,
		Y,
		Z
	}
	
	public enum TRANSFORM
	{
		POSITION,
		ROTATION,
		SCALE
	}
	
	public static string[] m_TextureSizeStrings = new string[]{"32","64","128","256","512","1024","2048","4096"};
	public static int[] m_TextureSizeIntters = new int[]{32,64,128,256,512,1024,2048,4096};
}
