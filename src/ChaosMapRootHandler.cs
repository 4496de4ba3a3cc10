using UnityEngine;

// Root of the chaos map screen: the scrolling panel and the map of tiles inside it.
public class ChaosMapRootHandler : MonoBehaviour
{
	public UIPanel scrollView;
	public ChaosMapHandler mapHandler;
}
