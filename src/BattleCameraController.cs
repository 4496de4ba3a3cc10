using UnityEngine;

// The battle camera; FxManager takes its blur, overlay and bloom effects from it.
public class BattleCameraController : MonoBehaviour
{
}
