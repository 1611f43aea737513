using UnityEngine;

/// <summary>
/// A launched grenade that explodes on any contact, with an 8-unit radius.
/// </summary>
public class LauncherGrenade : MonoBehaviour {
	
	public PlayMakerFSM launcherGrenadeFSM; // The thrown launcherGrenade state machine
	public GameObject explosionPrefab; // the Rapid FX explosion prefab
	/// <summary>
	/// Compared against squared distances, so 8 becomes 64.
	/// </summary>
	public float killRadius = 8f; // Applying 8 meters, squared will be 64.
	
	/// <summary>
	/// The sound that simulates the launcherGrenade exploding.
	/// </summary>
	public void PlayExplosion()
	{
		AudioManager.PlaySound("grenade");
	}
	
	/// <summary>
	/// Creates the explosion FX.
	/// </summary>
	public void CreateExplosionFX()
	{
		// Instantiate explosion from the Rapid_Explosion_Emitter (prefab), then position it
		GameObject gFX = CFX_SpawnSystem.GetNextObject(explosionPrefab, true);
		gFX.transform.position = gameObject.transform.position;
	}
	
	/// <summary>
	/// Checks the area effect damage.
	/// </summary>
	/// <param name="explosionPosition">Explosion position.</param>
	public void CheckAreaEffectDamage(Vector3 explosionPosition)
	{
		// The player check swaps in its own radius and ignores this value.
		EnemiesManager.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
		ObjectivesManager.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
		Player.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
	}

	/// <summary>
	/// To replicate the explosion when it hits anything, we use this function, instead of checking onEnter in FSM.
	/// </summary>
	private void OnCollisionEnter()
	{
		// Any collision sends the explode event, including one that happens right after launch.
		launcherGrenadeFSM.SendEvent("toExplode");
	}
	
	// used by FSM
	public void Destroy()
	{
		// force velocity to  zero when recalling
		rigidbody.velocity = Vector3.zero;
		
		// Velocity is cleared before the pool takes it back so a reused round does not fly with
		// stale speed.
		LauncherGrenadeSpawner.instance.DeSpawn(gameObject);
	}
}
