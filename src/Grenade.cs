using UnityEngine;

public class Grenade : MonoBehaviour {

	/// <summary>
	/// State machine that drives the thrown grenade.
	/// </summary>
	public PlayMakerFSM grenadeFSM; // The thrown grenade state machine
	public GameObject explosionPrefab; // the Rapid FX explosion prefab
	/// <summary>
	/// Compared against squared distances, so 7 becomes 49.
	/// </summary>
	public float killRadius = 7f; // Applying 7 meters, squared will be 49.

	/// <summary>
	/// The sound that simulates the grenade exploding.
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
		// Enemies, objectives and player are each tested against the same centre and radius; the
		// player ignores this radius.
		EnemiesManager.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
		ObjectivesManager.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
		Player.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
	}

	// used by FSM
	public void Destroy()
	{
		// force velocity to  zero when recalling
		rigidbody.velocity = Vector3.zero;

		// Returned to the spawner pool rather than destroyed, so velocity is zeroed first to avoid
		// carrying it into the next throw.
		GrenadeSpawner.instance.DeSpawn(gameObject);
	}
}
