// Stand-in for NGUI (Tasharen's UI library): NGUITools helpers (Destroy, PlaySound, RandomRange, AddChild).
using UnityEngine;

public static class NGUITools
{
	// Plays the clip once on the scene's AudioListener object (NGUI's behaviour); null when there is none.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (listener == null || !listener.enabled || !listener.gameObject.activeInHierarchy) return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}

	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = (obj as Transform).gameObject;
		if (obj is GameObject) (obj as GameObject).transform.parent = null;
		Object.Destroy(obj);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
