/*
 * Destroys its game object once its particle system's duration has passed after Start.
 */
using UnityEngine;

public class EffectSelfDestruct : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		ParticleSystem part = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		Destroy(gameObject,part.duration);
	}
}
