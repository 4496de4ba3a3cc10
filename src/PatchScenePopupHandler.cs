/*
 * Holds references to a patch popup's OK and cancel button objects.
 */
using UnityEngine;

public class PatchScenePopupHandler : MonoBehaviour
{
	public GameObject okBtn;
	public GameObject cancelBtn;
}
