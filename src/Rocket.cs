/*
 * Handles a rocket's gameplay side: a collision only sends "toExplode" to the attached PlayMaker
 * state machine, while public methods play the explosion sound, spawn the explosion effect, apply
 * area damage within killRadius to enemies, objectives and the player, and hand the rocket back to
 * RocketSpawner.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	public PlayMakerFSM rocketFSM;
	public GameObject explosionPrefab;
	public float killRadius = 11.0f;
	// Use this for initialization
	void Start () {
		if (TeltaVex.MasterGameManager.instance.GetGameType()==TeltaVex.GameType.ShooterTopDown)
		{
			gameObject.rigidbody.useGravity = true;
		}
	}

	public void PlayExplosion()
	{
		AudioManager.PlaySound("explosionGlobal");
	}

	public void CreateExplosionFX()
	{
		GameObject obj = CFX_SpawnSystem.GetNextObject(explosionPrefab,true);
		obj.transform.position = gameObject.transform.position;
	}
	public void CheckAreaEffectDamage(Vector3 explosionPosition)
	{
		EnemiesManager.instance.CheckAreaEffectDamage(explosionPosition, killRadius);
		ObjectivesManager.instance.CheckAreaEffectDamage(explosionPosition,killRadius);
		Player.instance.CheckAreaEffectDamage(explosionPosition,killRadius);
	}

	void OnCollisionEnter(Collision collision)
	{
		Debug.Log ("Collided with collider "+collision.collider.name);
		rocketFSM.SendEvent("toExplode");
	}

	public void Destroy()
	{
		// Clears velocity before handing the object back, so it keeps no leftover motion.
		rigidbody.velocity=Vector3.zero;
		RocketSpawner.instance.DeSpawn(gameObject);
	}
}
