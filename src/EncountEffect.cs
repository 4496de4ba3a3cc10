/*
 * While enabled, spins the scene's vortex effect and slides this object back along local z every
 * frame. Enabling switches on vortex and motion blur, resets the angle and position and starts the
 * audio; disabling reverses all of it. Awake caches the effects before OnEnable uses them.
 */
using UnityEngine;

public class EncountEffect : MonoBehaviour {
	public float AngleTime = 0.3f;
	public float transTime = 0.1f;
	public float Maxangle = 200;
	
	MotionBlur motionBlur;
	VortexEffect vortexEffect;
	Vector3 startPosition;
	AudioSource audioSource;
	// Use this for initialization
	void Awake () {
		motionBlur = FindObjectOfType (typeof(MotionBlur)) as MotionBlur;		
		vortexEffect = FindObjectOfType (typeof(VortexEffect)) as VortexEffect;		
		startPosition = transform.localPosition;
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// Lerp clamps t to 1, so 0.016 s × 0.3 × 200 adds 0.96 degrees this frame.
		vortexEffect.angle += Mathf.Lerp(0, Maxangle, Time.deltaTime * AngleTime);
		transform.localPosition -= new Vector3(0,0,transTime);
	}
	
	void OnEnable(){
		vortexEffect.enabled = true;
		motionBlur.enabled = true;
		vortexEffect.angle = 0;
		transform.localPosition = startPosition;
		audioSource.Play();
	}
	
	void OnDisable(){
		vortexEffect.enabled = false;				
		motionBlur.enabled = false;		
		vortexEffect.angle = 0;
		transform.localPosition = startPosition;
		audioSource.Stop();
	}
}
