// The mission's combat graphs: the HUD's weapon buttons and the player's graph (fire, reload, switch,
// sidearm, melee, grenade) with the animator states WeaponsLoadout waits on; the enemies' and the
// hostage's graphs (hit, head shot, shooting back); the projectiles' flight and explosion; their sounds.
using System;
using System.Collections;
using UnityEngine;
using HutongGames.PlayMaker;

public static partial class Scenes
{
	static void Combat(SceneManager scene)
	{
		foreach (string clip in new[] { "pump", "out_of_ammo", "reload", "reloadLauncher", "grenade", "explosionGlobal", "headshot", "headShot", "enemyHit", "enemyDie", "helpMe" })
			SoundManager.Register(clip, new AudioClip(clip));
		foreach (string entry in weaponStats)
			SoundManager.Register(entry.Split(':')[0], new AudioClip(entry.Split(':')[0]));

		// Rounds that hit nothing else land on the ground.
		Collision ground = new Collision(Add<BoxCollider>(Obj("Ground")));
		PlayerGraph(scene.player, scene.weaponsLoadout, ground);
		HostageGraph(scene.hostage.GetComponent<VIP>());
		foreach (Grenade g in Engine.FindObject("GrenadeSpawner").GetComponentsInChildren<Grenade>())
			Explodes(g.grenadeFSM, g.PlayExplosion, g.CreateExplosionFX, g.CheckAreaEffectDamage, g.Destroy);
		foreach (LauncherGrenade g in Engine.FindObject("LauncherGrenadeSpawner").GetComponentsInChildren<LauncherGrenade>())
			Explodes(g.launcherGrenadeFSM, g.PlayExplosion, g.CreateExplosionFX, g.CheckAreaEffectDamage, g.Destroy);
		foreach (Rocket r in Engine.FindObject("RocketSpawner").GetComponentsInChildren<Rocket>())
			Explodes(r.rocketFSM, r.PlayExplosion, r.CreateExplosionFX, r.CheckAreaEffectDamage, r.Destroy);
	}

	// The player's graph, on the events the HUD's buttons send. A shot lasts the weapon's time between
	// shots; a hit on an enemy or its head reported within it (the aim's raycast) counts once.
	static void PlayerGraph(Player player, WeaponsLoadout loadout, Collision ground)
	{
		PlayMakerFSM fsm = player.movementFSM;
		Animator animator = loadout.animator;
		Transform hand = Engine.FindObject("SpawnPointHand").transform;
		GameObject hud = Engine.FindObject("HUD");
		foreach (string action in new[] { "Fire", "Reload", "Switch", "Sidearm", "Melee", "Grenade" })
		{
			string fsmEvent = "to" + action;
			Button("Button" + action, () => fsm.SendEvent(fsmEvent), hud);
		}
		bool isFiring = false;
		Func<bool> isBusy = () => isFiring || loadout.GetIsReloadInProgress() || loadout.GetIsRunningCoAction();

		fsm.On("toFire", () => {
			if (isBusy())
				return;
			if (loadout.GetActiveAmmo() <= 0)
			{
				loadout.PlayOutOfAmmoSound();
				return;
			}
			isFiring = true;
			loadout.GetActiveDamagePerProj();
			loadout.DecrementActiveAmmo();
			loadout.ShowMuzzleFlash();
			loadout.PlayFiringSound();
			Vector3 forward = player.transform.forward;
			if (loadout.GetActiveIsLauncher())
				Launch(loadout.SpawnProjectile(hand.position), forward * 20f, 1f, 0f, go => Engine.Send(go, "OnCollisionEnter", ground));
			else
				for (int i = 0; i < loadout.GetActivePPS(); i++)
					loadout.CreateBulletImpact(hand.position + player.transform.rotation * loadout.GetRandomAimVector() * 10f, -forward);
			if (loadout.GetActiveIsRecoilSingle())
				fsm.StartCoroutine(Animate(animator, 0, 0.2f, "Rifle_Shoot_Single"));
			if (loadout.GetActiveIsPump())
				loadout.ShotgunPump();
			fsm.StartCoroutine(ShotEnd(loadout.GetActiveRof(), () => isFiring = false));
		});
		fsm.On("toReload", () => {
			if (!isBusy() && loadout.GetActiveAmmo() < loadout.GetActiveCapacity() && loadout.GetActiveAmmoInv() > 0)
				fsm.StartCoroutine(Reload(loadout));
		});
		// The rifle-position graph plays the switch, as it does for a pick-up's switch.
		fsm.On("toSwitch", () => {
			if (isBusy() || !loadout.IsOkToSwitch())
				return;
			loadout.settingRiflePositionFSM.SendEvent("toSwitch");
			loadout.SwitchWeapon();
		});
		loadout.settingRiflePositionFSM.On("toSwitch", () => fsm.StartCoroutine(Animate(animator, 1, 0.3f, loadout.GetActiveIsPistol() ? "Pistol_UnEquip" : "Rifle_UnEquip", "Rifle_Equip")));
		fsm.On("toSidearm", () => {
			if (isBusy() || loadout.GetActiveIsPistol())
				return;
			animator.SetTrigger("IsSwitchPistol");
			loadout.DrawSidearm();
			fsm.StartCoroutine(Animate(animator, 1, 0.2f, "Rifle_UnEquip", "Pistol_Equip"));
		});
		fsm.On("toMelee", () => {
			if (isBusy())
				return;
			loadout.SetAnimatorMeleeTrigger();
			loadout.MeleeAttack();
			fsm.StartCoroutine(Animate(animator, 0, 0.5f, loadout.GetActiveIsPistol() ? "Pistol_Melee" : "Rifle_Melee"));
		});
		// Thrown 15 m ahead; the fuse ends 1.5 s after it lands.
		fsm.On("toGrenade", () => {
			if (isBusy() || !loadout.IsGrenadesRemaining())
				return;
			loadout.GrenadeToss();
			fsm.StartCoroutine(Animate(animator, 0, 0.5f, "Grenade_Toss"));
			Launch(loadout.SpawnGrenade(hand.position), player.transform.forward * 20f, 0.75f, 1.5f, go => go.GetComponent<PlayMakerFSM>().SendEvent("toExplode"));
		});
	}

	static IEnumerator ShotEnd(float seconds, Action done)
	{
		yield return new WaitForSeconds(seconds);
		EnemiesManager.instance.CheckIsEnemyHit();
		done();
	}

	// A magazine at once after the animation, or shell by shell while there is room and stock.
	static IEnumerator Reload(WeaponsLoadout loadout)
	{
		loadout.SetIsReloadInProgress(true);
		loadout.PlayReloadSound("reload");
		if (loadout.GetActiveIsMultiShell())
		{
			while (loadout.GetActiveAmmo() < loadout.GetActiveCapacity() && loadout.GetActiveAmmoInv() > 0)
			{
				loadout.PlayMultiShellReload();
				yield return new WaitForSeconds(0.5f);
				loadout.IncrementActiveAmmo();
			}
		}
		else
		{
			loadout.animator.SetTrigger(loadout.GetActiveIsPistol() ? "IsReloadPistol" : "IsReloadRifle");
			yield return new WaitForSeconds(1.5f);
			loadout.ReloadActiveWeapon();
		}
		loadout.StopReloadSound();
		loadout.SetIsReloadInProgress(false);
	}

	// The animator in each state for that long, then back to the layer's idle state.
	static IEnumerator Animate(Animator animator, int layer, float seconds, params string[] states)
	{
		foreach (string state in states)
		{
			animator.SetStateName(layer, state);
			yield return new WaitForSeconds(seconds);
		}
		animator.SetStateName(layer, "");
	}

	// A projectile moved by the physics engine along velocity for the flight, at rest for the rest, then ended.
	static void Launch(GameObject projectile, Vector3 velocity, float flight, float rest, Action<GameObject> end)
	{
		if (projectile != null)
			projectile.GetComponent<PlayMakerFSM>().StartCoroutine(Fly(projectile, velocity, flight, rest, end));
	}

	static IEnumerator Fly(GameObject projectile, Vector3 velocity, float flight, float rest, Action<GameObject> end)
	{
		projectile.rigidbody.velocity = velocity;
		for (float t = 0f; t < flight; t += Time.deltaTime)
		{
			projectile.transform.position += projectile.rigidbody.velocity * Time.deltaTime;
			yield return null;
		}
		projectile.rigidbody.velocity = Vector3.zero;
		yield return new WaitForSeconds(rest);
		end(projectile);
	}

	static void Explodes(PlayMakerFSM fsm, Action sound, Action fx, Action<Vector3> damage, Action despawn)
	{
		fsm.On("toExplode", () => {
			sound();
			fx();
			damage(fsm.transform.position);
			despawn();
			fsm.Finish();
		});
	}

	// A hit takes the player's damage a projectile until the enemy's hit points are spent; a head shot
	// kills. Shooting back shows the flash and hits the player once in his evasiveness.
	static void EnemyGraph(Enemy enemy)
	{
		PlayMakerFSM fsm = enemy.enemyAIFSM;
		FsmFloat damage = fsm.FsmVariables.GetFsmFloat("damageTaken");
		Add<Renderer>(enemy.muzzleFlash);
		MuzzleFlash flash = Add<MuzzleFlash>(enemy.muzzleFlash);
		fsm.On("toGetHit", () => {
			damage.Value += enemy.Hit();
			if (damage.Value >= enemy.GetMaxHitPoints())
				fsm.SendEvent("toDie");
		});
		fsm.On("toGetHeadShot", () => {
			enemy.HeadShot();
			fsm.SendEvent("toDie");
		});
		fsm.On("toDie", () => damage.Value = 0f);
		fsm.On("toShoot", () => {
			enemy.ShowMuzzleFlash();
			flash.ShowMuzzleFlash();
			enemy.PlaySound("AK47");
			if (UnityEngine.Random.Range(0, Player.instance.GetPlayerEvasiveness()) == 0)
			{
				Player.instance.FSMtoGetHitTransition();
				if (Player.instance.Hit(1f) <= 0f)
					Player.instance.movementFSM.SendEvent("toDie");
			}
		});
	}

	static void HostageGraph(VIP vip)
	{
		PlayMakerFSM fsm = Add<PlayMakerFSM>(vip.gameObject);
		FsmFloat damage = fsm.FsmVariables.GetFsmFloat("damageTaken");
		fsm.On("toGetHit", () => {
			vip.Hit();
			damage.Value += EnemiesManager.instance.GetCurrentPlayerDamagePP();
			if (damage.Value >= vip.GetMaxHitPoints())
				fsm.SendEvent("toDie");
		});
		fsm.On("toDie", () => {
			vip.ProcessKilled();
			fsm.Finish();
		});
	}
}
