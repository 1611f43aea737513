/*
 * Singleton facade that plays sound effects by name through SoundManager. Every static method
 * returns early, with null where it returns a source, while no instance exists, so sounds
 * requested before Awake are dropped. If SoundManager.LoadFromGroup finds a clip for the name,
 * that clip is played. Otherwise the name itself is handed to SoundManager. Sounds played on or at
 * a GameObject get linear rolloff and no Doppler shift. Init only sets a flag, and the volume
 * setters pass straight through.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	
	public static AudioManager instance;
	
	private bool isInitialized;

	/// <summary>
	/// Same pattern as the other managers: the first instance persists across scenes, and later
	/// copies destroy themselves.
	/// </summary>
	void Awake () {
		if ((instance == null))
		{
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	public void Init(){
		
		if(!isInitialized)
		{
			isInitialized = true;
		}
	}

	public void SetVolumeSoundFX(float volumeLevel){
		
		SoundManager.SetVolume(volumeLevel);
	}

	public void SetVolumeMusic(float volumeLevel){
		
		SoundManager.SetVolumeMusic(volumeLevel);
	}

	public static void PlaySoundConnection(string soundName)
	{
		if(instance == null){
			
			return;
			
		}else{

			// Unlike the other play methods, this skips the group lookup and passes the name
			// straight to PlayConnection.
			SoundManager.PlayConnection(soundName);
		}
	}

	//Global
	public static AudioSource PlaySound(string soundName){
		
		if(instance == null){
			
			return null;
			
		}else{

			// A clip found in a sound group wins, and PlaySFX is asked to resolve the name itself
			// only when LoadFromGroup gives null.
			AudioClip aClip = SoundManager.LoadFromGroup(soundName);
			if(aClip != null){
				return SoundManager.PlaySFX(aClip);
			}

			return SoundManager.PlaySFX(soundName);
		}
	}

	public static void PlaySoundOnGameObject(string soundName, GameObject targetGameObject){
		
		if(instance == null){
			
			return;
			
		}else{

			AudioClip aClip = SoundManager.LoadFromGroup(soundName);
			if(aClip != null){
				AudioSource aSource = SoundManager.PlaySFX(targetGameObject, aClip);
				if(aSource != null){
					// Rolloff and Doppler are changed only when SoundManager returned a source,
					// and a null source is ignored.
					aSource.rolloffMode = AudioRolloffMode.Linear;
					aSource.dopplerLevel = 0.0f;
				}
			}else{
				AudioSource aSource = SoundManager.PlaySFX(targetGameObject, soundName);
				if(aSource != null){
					aSource.rolloffMode = AudioRolloffMode.Linear;
					aSource.dopplerLevel = 0.0f;
				}
			}
		}
	}	

	public static AudioSource PlayCappedSoundAtGameObjectLocation(string soundName, GameObject targetGameObject){
		
		AudioSource aSource = null;
		if(instance == null){
			
			return null;
			
		}else{

			AudioClip aClip = SoundManager.LoadFromGroup(soundName);
			if(aClip != null){
				// Both branches key the cap by soundName and use the current SFX volume and the
				// target's position at the time of the call, so the sound does not follow the
				// object.
				aSource = SoundManager.PlayCappedSFX(aClip, soundName, SoundManager.GetVolumeSFX(), 1f, targetGameObject.transform.position);
				if(aSource != null){
					aSource.rolloffMode = AudioRolloffMode.Linear;
					aSource.dopplerLevel = 0.0f;
				}
			}else{
				aSource = SoundManager.PlayCappedSFX(soundName, soundName, SoundManager.GetVolumeSFX(), 1f, targetGameObject.transform.position);
				if(aSource != null){
					aSource.rolloffMode = AudioRolloffMode.Linear;
					aSource.dopplerLevel = 0.0f;
				}
			}
		}
		
		// Null when no instance exists or when SoundManager returned no source.
		return aSource;
	}
	
	public static AudioSource PlayCappedSound(string soundName){
		
		if(instance == null){
			
			return null;
			
		}else{

			AudioClip aClip = SoundManager.LoadFromGroup(soundName);
			if(aClip != null){
				return SoundManager.PlayCappedSFX(aClip, soundName);
			}

			return SoundManager.PlayCappedSFX(soundName, soundName);
		}
	}
	
	public static void StopSound(string soundName){
		
		if(instance == null){
			
			return;
			
		}
	}
	
	public static void StopSoundOnGameObject(GameObject targetGameObject){
		
		if(instance == null){
			
			return;
			
		}
		
		SoundManager.StopSFXObject(targetGameObject);
	}	

	public static void StopSoundOfTransform(string soundName, Transform targetTransform){
		
		if(instance == null){
			
			return;

		}
	}
	
	public static void PlaySoundAtGameObjectTransform(string soundName, Transform targetTransform){
		
		if(instance == null){
			
			return;
			
		}
	}

	public static void PlaySoundAtGameObjectFollowTransform(string soundName, Transform targetTransform){
		
		if(instance == null){
			
			return;
			
		}
	}
	
	public static void PlaySoundAtLocation(string soundName, Vector3 targetLocation){
		
		if(instance == null){
			
			return;
			
		}
	}
}
