// Stand-in for NGUI's NGUITools: adding UI children, playing a UI sound, NGUI's inclusive random range, activation.
using UnityEngine;

public static class NGUITools
{
	static AudioSource mAudioSource;

	// A copy of the prefab under parent, at its origin, unscaled, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null)
			return null;
		if (mAudioSource == null)
		{
			GameObject go = new GameObject("NGUITools audio");
			Object.DontDestroyOnLoad(go);
			mAudioSource = go.AddComponent<AudioSource>();
		}
		mAudioSource.clip = clip;
		mAudioSource.Play();
		return mAudioSource;
	}

	// Includes max, unlike Random.Range(int, int).
	public static int RandomRange(int min, int max)
	{
		if (min == max)
			return min;
		return Random.Range(min, max + 1);
	}

	// Activating also activates the whole hierarchy below, as NGUI does.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
			return;
		go.SetActive(state);
		if (!state)
			return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
			SetActive(t.GetChild(i).gameObject, true);
	}
}
