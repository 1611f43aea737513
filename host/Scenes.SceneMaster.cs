// The mission scene: SceneManager with every manager it starts, the player rig with its gear, the HUD,
// the map generators, landscape, enemies, objectives, spawners and the prefabs the objectives load.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Apex.WorldGeometry;
using TeltaVex;

public static partial class Scenes
{
	// Every weapon product: magazine capacity, projectiles a shot, damage a projectile, accuracy (the aim's
	// spread), shots a second, and its kind: a automatic, u pump, m reloaded shell by shell, l launcher.
	static readonly string[] weaponStats = {
		"G17:17:1:1:0.04:4:", "P226:15:1:1:0.04:4:", "M9:15:1:1:0.04:4:", "M1911:7:1:1.5:0.03:3:", "DE50:7:1:2:0.05:2:", "G18:33:1:1:0.06:15:a",
		"AR15:30:1:1:0.03:3:", "AK47:30:1:1:0.05:10:a", "M1928:50:1:1:0.06:12:a", "MP5:30:1:1:0.04:13:a", "UMP:25:1:1:0.04:10:a",
		"M4:30:1:1:0.03:12:a", "M14:20:1:2:0.01:2:", "G11:45:1:1:0.02:10:a", "M2014:30:1:1.5:0.02:10:a",
		"M500A:7:8:0.5:0.08:1:um", "DBL:2:8:0.5:0.08:2:m", "AA12:20:8:0.5:0.08:5:a",
		"M79:1:1:0:0.02:1:l", "AT4:1:1:0:0.01:1:l", "M32:6:1:0:0.02:1.5:lm",
	};
	static readonly string[] armorProducts = { "KEVLAR", "FULLFACE", "BODYARMORII", "BODYARMORIIIA", "BODYARMORIII", "FLAK" };

	static void SceneMaster()
	{
		GameObject explosion = Prefab("Explosion");
		QuestPrefabs(explosion);
		VoiceClips();

		SceneManager scene = Add<SceneManager>(Obj("SceneManager"));
		scene.isGenerateMap = true;
		scene.player = MissionPlayer(scene);

		Add<InventoryManager>(Obj("InventoryManager"));
		Add<MissionManager>(Obj("MissionManager"));
		Add<ObjectivesManager>(Obj("ObjectivesManager"));
		Add<GameTimer>(Obj("GameTimer"));
		Add<EnemiesManager>(Obj("EnemiesManager"));
		Hud(scene);

		// The map: one generator a terrain, switched on by SceneManager, and the ground's grid.
		scene.generatorBase = Generator("GeneratorBase", new Vector3(-20, 0, -20), new Vector3(20, 0, 20));
		scene.generatorVillage = Generator("GeneratorVillage", new Vector3(-30, 0, 10), new Vector3(25, 0, -15));
		scene.generatorIsland = Generator("GeneratorIsland", new Vector3(-10, 0, -35), new Vector3(15, 0, 35));
		GridComponent grid = Add<GridComponent>(Obj("Grid"));
		grid.origin = new Vector3(-50, 0, -50);
		grid.sizeX = 100;
		grid.sizeZ = 100;
		Add<AstarPath>(Obj("AstarPath"));
		// Its own root: PlayerLocator keeps its object across scene loads.
		Add<PlayerLocator>(Obj("PlayerLocator")).gridComponent = grid;
		Landscape(scene.player.movementFSM);

		InfilManager infil = Add<InfilManager>(Obj("InfilManager"));
		Points(infil.gameObject, "InfiltrationPoint", null, typeof(InfiltrationPoint), new Vector3(-40, 0, -40), new Vector3(40, 0, -40), new Vector3(0, 0, 40));
		ExfilManager exfil = Add<ExfilManager>(Obj("ExfilManager"));
		Points(exfil.gameObject, "ExtractionPoint", null, typeof(ExtractionPoint), new Vector3(-40, 0, 40), new Vector3(40, 0, 40), new Vector3(0, 0, -45));

		// Enemies, the boss last, and the hostage.
		GameObject blood = Prefab("BloodSplatter");
		Material black = new Material { name = "BlackArmor" };
		for (int i = 1; i <= 18; i++)
			MissionEnemy(i < 10 ? "Enemy0" + i : "Enemy" + i, new Vector3(-40 + (i % 6) * 16, 0, -30 + (i / 6) * 20), false, blood, black);
		scene.boss = MissionEnemy("Boss", new Vector3(0, 0, 30), true, blood, black).gameObject;
		GameObject hostage = Obj("Hostage");
		Add<VIP>(hostage).character = Obj("Character", hostage);
		hostage.transform.position = new Vector3(30, 0, 0);
		scene.hostage = hostage;
		MissionTargets(scene);

		// Objectives that SceneManager switches on for their mission type.
		scene.eliminationObjective = Add<EliminationObjective>(Obj("EliminationObjective"));
		scene.eliminationObjective.gameObject.SetActive(false);
		scene.defenseScenario = Add<DefenseScenario>(Obj("DefenseScenario"));
		Points(scene.defenseScenario.gameObject, "StartingPointEnemy", "startingPointEnemy", null, new Vector3(-10, 0, 0), new Vector3(10, 0, 0));
		Points(scene.defenseScenario.gameObject, "SpawnPointEnemy", "spawnPointEnemy", null, new Vector3(-45, 0, 0), new Vector3(45, 0, 0));

		Spawners(explosion);
		FXManager fx = Add<FXManager>(Obj("FXManager"));
		fx.launcherExhaustGameObject = Obj("LauncherExhaust", fx.gameObject);
		Add<ParticleSystem>(fx.launcherExhaustGameObject);
		fx.launcherExhaustGameObject.SetActive(false);

		// The game roots, one a GameName, switched on by GameManager.
		string[] names = Enum.GetNames(typeof(GameName));
		GameObject[] roots = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			roots[i] = Obj(names[i]);
			roots[i].SetActive(false);
		}
		Add<GameManager>(Obj("GameManager")).gameRoots = roots;
		Add<OffScreenIndicator>(Obj("OffScreenIndicator"));
		Combat(scene);
	}

	// A named placeholder outside the scene, as an asset the scripts point at.
	static GameObject Prefab(string name)
	{
		GameObject go = Obj(name);
		Engine.MakePrefab(go);
		return go;
	}

	// The Resources prefabs ObjectivesManager loads for the entrance and exit of each mission type.
	static void QuestPrefabs(GameObject explosion)
	{
		Engine.RegisterResource("Prefabs/Quest/NullCube", Prefab("NullCube"));

		GameObject target = Obj("TargetObjective", null, "TargetObjective");
		Add<DefenseObjective>(target);
		Add<BoxCollider>(target).isTrigger = true;
		Engine.MakePrefab(target);
		Engine.RegisterResource("Prefabs/Quest/TargetObjective", target);

		GameObject destroy = Obj("Destroy", null, "DestroyObjective");
		DestroyObjective objective = Add<DestroyObjective>(destroy);
		objective.explosionPrefab = explosion;
		objective.destroyedFX = Obj("DestroyedFX", destroy);
		objective.destroyedFX.SetActive(false);
		objective.AIFSM = Add<PlayMakerFSM>(destroy);
		Add<FsmGraph>(destroy).attach = copy => copy.GetComponent<PlayMakerFSM>().On("toDestroy", copy.GetComponent<DestroyObjective>().Destroy);
		Add<BoxCollider>(destroy);
		Engine.MakePrefab(destroy);
		Engine.RegisterResource("Prefabs/Quest/Destroy", destroy);

		GameObject key = Obj("Key");
		Add<KeyObjective>(key);
		Add<BoxCollider>(key).isTrigger = true;
		Engine.MakePrefab(key);
		Engine.RegisterResource("Prefabs/Quest/Key", key);

		GameObject lockObject = Obj("Lock");
		Add<LockObjective>(lockObject);
		Add<BoxCollider>(lockObject).isTrigger = true;
		Engine.MakePrefab(lockObject);
		Engine.RegisterResource("Prefabs/Quest/Lock", lockObject);
	}

	// The voice-over's clips, as Sound Manager groups of the same name (missions last up to 15 minutes).
	static void VoiceClips()
	{
		List<string> clips = new List<string> { "Extraction", "MissionSuccess", "MissionFailure", "MissionFailure_TimeUp" };
		foreach (string type in Enum.GetNames(typeof(MissionType)))
			clips.Add("Briefing_" + type);
		foreach (string resistance in Enum.GetNames(typeof(Resistance)))
			clips.Add("Resistance_" + resistance);
		for (int minutes = 0; minutes <= 15; minutes++)
		{
			clips.Add("Minutes_" + minutes);
			clips.Add("MinutesRemaining_" + minutes);
		}
		foreach (string clip in clips)
			SoundManager.Register(clip, new AudioClip(clip));
	}

	// The player under its rig: its movement graph, body, exfil objective (off until the mission type
	// needs it), loadout with carried weapons and armour for every product, and the camera.
	static Player MissionPlayer(SceneManager scene)
	{
		Player player = PlayerRig();
		GameObject go = player.gameObject;
		player.movementFSM = Add<PlayMakerFSM>(go);
		player.movementFSM.On("toDie", player.Die);
		Add<CapsuleCollider>(go);
		Add<Rigidbody>(go).constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		Add<ExfilObjective>(go).enabled = false;

		WeaponsLoadout loadout = Add<WeaponsLoadout>(go);
		loadout.animator = Add<Animator>(go);
		loadout.carryWeapons = scene.carryWeapons = Add<CarryWeapons>(Obj("CarryWeapons", go));
		loadout.carryArmor = scene.carryArmor = Add<CarryArmor>(Obj("CarryArmor", go));
		loadout.settingRiflePositionFSM = Add<PlayMakerFSM>(Obj("SettingRiflePosition", go));
		loadout.launcherExhaustSpawnPoint = Obj("LauncherExhaustSpawnPoint", go).transform;
		loadout.defaultImpactPrefab = Prefab("Impact");
		scene.weaponsLoadout = loadout;
		Obj("SpawnPointHand", go, "SpawnPointHand");

		// In hand (carried) and slung or holstered (unequipped, shown by WeaponSpawner).
		GameObject unequipped = Obj("UnequippedWeapons", go);
		foreach (string entry in weaponStats)
		{
			Weapon carried = MissionWeapon(entry, loadout.carryWeapons.gameObject);
			carried.muzzleFlash = Obj("MuzzleFlash", carried.gameObject);
			MissionWeapon(entry, unequipped).gameObject.tag = "Equippable";
		}
		foreach (string id in armorProducts)
		{
			Armor armor = Add<Armor>(Obj(id, loadout.carryArmor.gameObject));
			armor.productId = armor.armorName = id;
			armor.itemId = ProductManifest.instance.GetArmorItemIdOfProdId(id);
			armor.protectionLevel = ProductManifest.instance.GetArmorProtRatingOfProdId(id);
		}

		GameObject camera = Obj("Camera", go.transform.parent.gameObject);
		Add<AntiClippingRaycaster>(camera).cameraOffset = Obj("CameraOffset", camera);
		return player;
	}

	// A weapon of the product (an entry of weaponStats) under parent; its firing sound is named after it.
	static Weapon MissionWeapon(string entry, GameObject parent)
	{
		string[] parts = entry.Split(':');
		Weapon weapon = Add<Weapon>(Obj(parts[0], parent));
		weapon.productId = weapon.weaponName = weapon.firingSoundName = parts[0];
		weapon.itemId = ProductManifest.instance.GetWeaponItemIdOfProdId(parts[0]);
		weapon.magCapacity = int.Parse(parts[1]);
		weapon.projectilesPerShot = int.Parse(parts[2]);
		weapon.damagePerProjectile = float.Parse(parts[3], CultureInfo.InvariantCulture);
		weapon.accuracy = float.Parse(parts[4], CultureInfo.InvariantCulture);
		weapon.rateOfFire = float.Parse(parts[5], CultureInfo.InvariantCulture);
		weapon.isPistol = weapon.isRecoilPistol = weapon.itemId < 2000;
		weapon.isAutomatic = parts[6].Contains('a');
		weapon.isPump = parts[6].Contains('u');
		weapon.isMultiShell = parts[6].Contains('m');
		weapon.isLauncher = weapon.isRecoilLauncher = parts[6].Contains('l');
		weapon.isRecoilAutomatic = weapon.isAutomatic && !weapon.isPistol;
		weapon.isRecoilSingle = !weapon.isAutomatic && !weapon.isPistol && !weapon.isLauncher;
		return weapon;
	}

	// The HUD UIManager drives, the abort and medkit buttons, and the mini map (off until the drone).
	static void Hud(SceneManager scene)
	{
		GameObject hud = Obj("HUD");
		UIManager ui = Add<UIManager>(hud);
		ui.labelMissionType = Label("LabelMissionType", hud);
		ui.labelGameMessage = Label("LabelGameMessage", hud);
		ui.labelTimer = Label("LabelTimer", hud);
		ui.labelGrenadeCount = Label("LabelGrenadeCount", hud);
		ui.labelAmmo = Label("LabelAmmo", hud);
		ui.labelInvAmmo = Label("LabelInvAmmo", hud);
		ui.labelInvAmmoName = Label("LabelInvAmmoName", hud);
		ui.spriteWeapon = Add<UISprite>(Obj("SpriteWeapon", hud));
		ui.sliderLife = Add<UISlider>(Obj("SliderLife", hud));
		ui.buttonMedkit = Button("ButtonMedkit", scene.player.Heal, hud).gameObject;
		ui.buttonAbort = Button("ButtonAbort", scene.AbortMission, hud).gameObject;
		ui.panelGameOver = Obj("PanelGameOver", hud);
		Label("LabelGameOver", ui.panelGameOver, "MISSION OVER");

		scene.miniMap = Obj("MiniMap");
		Add<NJGMap>(scene.miniMap);
		scene.miniMap.SetActive(false);
	}

	static RuntimeGeneratorBehaviour Generator(string name, Vector3 entrance, Vector3 exit)
	{
		RuntimeGeneratorBehaviour generator = Add<RuntimeGeneratorBehaviour>(Obj(name));
		generator.entrancePosition = entrance;
		generator.exitPosition = exit;
		generator.gameObject.SetActive(false);
		return generator;
	}

	// The sceneries with their tagged parts, the island's triggers (off) and the skies.
	static void Landscape(PlayMakerFSM playerFsm)
	{
		LandscapeManager landscape = Add<LandscapeManager>(Obj("LandscapeManager"));
		landscape.baseScenery = Scenery("BaseScenery", "Base");
		landscape.villageScenery = Scenery("VillageScenery", "Village");
		landscape.islandScenery = Scenery("IslandScenery", "Island");
		landscape.verticalTrigger = Obj("VerticalTrigger");
		Add<VerticalTrigger>(landscape.verticalTrigger);
		Add<BoxCollider>(landscape.verticalTrigger).isTrigger = true;
		landscape.verticalTrigger.SetActive(false);
		landscape.deathTrigger = Obj("DeathTrigger");
		Add<DeathTrigger>(landscape.deathTrigger).playerFsm = playerFsm;
		Add<BoxCollider>(landscape.deathTrigger).isTrigger = true;
		landscape.deathTrigger.SetActive(false);
		foreach (string sky in new[] { "sky_city", "sky", "sky_blue", "sky_cloudy", "sky_desert" })
			Obj(sky, null, "Sky");
	}

	static GameObject Scenery(string name, string tag)
	{
		GameObject scenery = Obj(name);
		for (int i = 1; i <= 2; i++)
			Obj(tag + "Building" + i, scenery, tag);
		return scenery;
	}

	// Numbered points under parent; the infil and exfil points with their script and a trigger.
	static void Points(GameObject parent, string name, string tag, Type script, params Vector3[] positions)
	{
		for (int i = 0; i < positions.Length; i++)
		{
			GameObject point = Obj(name + (i + 1), parent, tag);
			point.transform.position = positions[i];
			if (script != null)
			{
				point.AddComponent(script);
				Add<BoxCollider>(point).isTrigger = true;
			}
		}
	}

	// An enemy tagged "Enemy": its AI graph (on "toDie" it reports the kill with its rifle and
	// finishes), and its character (named as the defense objective's trigger expects) with its gear.
	static Enemy MissionEnemy(string name, Vector3 position, bool isBoss, GameObject blood, Material black)
	{
		GameObject go = Obj(name, null, "Enemy");
		Enemy enemy = Add<Enemy>(go);
		enemy.isBoss = isBoss;
		enemy.bloodSplatter = blood;
		enemy.materials = new[] { black };
		enemy.enemyAIFSM = Add<PlayMakerFSM>(go);
		enemy.character = Obj("TalibanNew", go);
		Add<CapsuleCollider>(enemy.character);
		enemy.head = Obj("Head", enemy.character);
		Add<HeadShot>(enemy.head).enemyAIFSM = enemy.enemyAIFSM;
		enemy.headwrap = Obj("Headwrap", enemy.character);
		enemy.helmet = Obj("Helmet", enemy.character);
		Add<Renderer>(enemy.helmet);
		enemy.vest = Obj("Vest", enemy.character);
		Add<Renderer>(enemy.vest);
		enemy.muzzleFlash = Obj("MuzzleFlash", enemy.character);
		enemy.muzzleFlash.SetActive(false);
		GameObject rifle = Obj("Rifle", enemy.character);
		enemy.enemyAIFSM.On("toDie", () => {
			enemy.ProcessKilled(rifle);
			enemy.enemyAIFSM.Finish();
		});
		EnemyNavigation(enemy);
		EnemyGraph(enemy);
		// Placed once its parts are made (a child keeps its world position when parented).
		go.transform.position = position;
		return enemy;
	}

	// The pools: weapons to drop (one a product, more rifles for the enemies' AK47s), grenades,
	// launcher grenades and rockets.
	static void Spawners(GameObject explosion)
	{
		GameObject weapons = Add<WeaponSpawner>(Obj("WeaponSpawner")).gameObject;
		foreach (string entry in weaponStats)
			MissionWeapon(entry, weapons);
		for (int i = 0; i < 3; i++)
			MissionWeapon(Array.Find(weaponStats, e => e.StartsWith("AK47:")), weapons);

		GameObject grenades = Add<GrenadeSpawner>(Obj("GrenadeSpawner")).gameObject;
		for (int i = 1; i <= 3; i++)
		{
			Grenade g = Add<Grenade>(Obj("Grenade" + i, grenades));
			g.grenadeFSM = Add<PlayMakerFSM>(g.gameObject);
			g.explosionPrefab = explosion;
			Add<Rigidbody>(g.gameObject);
		}
		GameObject launcherGrenades = Add<LauncherGrenadeSpawner>(Obj("LauncherGrenadeSpawner")).gameObject;
		for (int i = 1; i <= 3; i++)
		{
			LauncherGrenade g = Add<LauncherGrenade>(Obj("LauncherGrenade" + i, launcherGrenades));
			g.launcherGrenadeFSM = Add<PlayMakerFSM>(g.gameObject);
			g.explosionPrefab = explosion;
			Add<Rigidbody>(g.gameObject);
		}
		GameObject rockets = Add<RocketSpawner>(Obj("RocketSpawner")).gameObject;
		for (int i = 1; i <= 2; i++)
		{
			Rocket r = Add<Rocket>(Obj("Rocket" + i, rockets));
			r.rocketFSM = Add<PlayMakerFSM>(r.gameObject);
			r.explosionPrefab = explosion;
			// Flies straight; the top-down game turns gravity on.
			Add<Rigidbody>(r.gameObject).useGravity = false;
		}
	}
}
