using UnityEngine;

// Base of the cells that the scroll lists show.
public class cUIScrollListBase : MonoBehaviour
{
}
