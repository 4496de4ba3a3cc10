/*
 * Holds bone name strings and a root bone name, with no logic.
 */
using UnityEngine;
public class CharacterPartsInfo : MonoBehaviour
{
		public string[] bones;
		public string root_bone_name;
	
}
