// Stand-in for Sound Manager Pro's SoundManager: SFX and music volumes, clips the host registers, and the sources it plays.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	static float volumeSFX = 1f;
	static float volumeMusic = 1f;
	static readonly Dictionary<string, AudioClip> groups = new Dictionary<string, AudioClip>();
	// Persistent object holding the sounds played without an object of their own.
	static GameObject holder;

	// The music connection playing now (the last one asked for).
	public static string currentConnection;

	// For the host: the clip the game's sound group of that name holds.
	public static void Register(string group, AudioClip clip)
	{
		groups[group] = clip;
	}

	public static void SetVolume(float volume)
	{
		volumeSFX = volume;
	}

	public static void SetVolumeMusic(float volume)
	{
		volumeMusic = volume;
	}

	public static float GetVolumeSFX()
	{
		return volumeSFX;
	}

	public static float GetVolumeMusic()
	{
		return volumeMusic;
	}

	public static AudioClip LoadFromGroup(string group)
	{
		AudioClip clip;
		groups.TryGetValue(group, out clip);
		return clip;
	}

	public static void PlayConnection(string connectionName)
	{
		currentConnection = connectionName;
		Debug.Log("SoundManager: music " + connectionName);
	}

	public static AudioSource PlaySFX(AudioClip clip)
	{
		return Play(null, clip, clip != null ? clip.name : null, volumeSFX);
	}

	public static AudioSource PlaySFX(string clipName)
	{
		return Play(null, FindClip(clipName), clipName, volumeSFX);
	}

	public static AudioSource PlaySFX(GameObject go, AudioClip clip)
	{
		return Play(go, clip, clip != null ? clip.name : null, volumeSFX);
	}

	public static AudioSource PlaySFX(GameObject go, string clipName)
	{
		return Play(go, FindClip(clipName), clipName, volumeSFX);
	}

	// A capped sound has one source per cap id, so a repeat restarts it instead of stacking.
	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID)
	{
		return Play(null, clip, cappedID, volumeSFX);
	}

	public static AudioSource PlayCappedSFX(string clipName, string cappedID)
	{
		return Play(null, FindClip(clipName), cappedID, volumeSFX);
	}

	// Pitch is not modelled.
	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID, float volume, float pitch, Vector3 location)
	{
		AudioSource source = Play(null, clip, cappedID, volume);
		if (source != null)
			source.transform.position = location;
		return source;
	}

	public static AudioSource PlayCappedSFX(string clipName, string cappedID, float volume, float pitch, Vector3 location)
	{
		return PlayCappedSFX(FindClip(clipName), cappedID, volume, pitch, location);
	}

	public static void StopSFXObject(GameObject go)
	{
		if (go == null)
			return;
		foreach (AudioSource source in go.GetComponents<AudioSource>())
			source.Stop();
	}

	// A registered clip of that name.
	static AudioClip FindClip(string clipName)
	{
		foreach (AudioClip clip in groups.Values)
			if (clip != null && clip.name == clipName)
				return clip;
		return null;
	}

	// On go, the source already holding the clip (or a new one); without go, the held sound named key.
	static AudioSource Play(GameObject go, AudioClip clip, string key, float volume)
	{
		if (clip == null)
		{
			Debug.LogWarning("SoundManager: no clip " + key);
			return null;
		}
		AudioSource source = go != null ? SourceOn(go, clip) : HeldSource(key);
		source.clip = clip;
		source.volume = volume;
		source.Play();
		Debug.Log("SoundManager: play " + clip.name);
		return source;
	}

	static AudioSource SourceOn(GameObject go, AudioClip clip)
	{
		foreach (AudioSource source in go.GetComponents<AudioSource>())
			if (source.clip == clip)
				return source;
		return go.AddComponent<AudioSource>();
	}

	static AudioSource HeldSource(string key)
	{
		if (holder == null)
		{
			holder = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(holder);
		}
		Transform child = holder.transform.Find(key);
		if (child == null)
		{
			GameObject go = new GameObject(key);
			go.transform.parent = holder.transform;
			return go.AddComponent<AudioSource>();
		}
		return child.GetComponent<AudioSource>();
	}
}
