/*
 * Plays Elimination missions through HUD button clicks, timed engine runs and direct calls, and
 * checks combat from the player's side: shot, hit, kill and head-shot counts reaching the HUD and
 * the saved debrief values, armour and medkits, reloads, weapon pickups and drops, grenades,
 * launcher rounds and enemy fire effects. Each mission starts on its own fresh profile with player
 * data written before the mission loads, and the loadout is always read through the scene
 * manager's instance, so it is the one of the mission currently loaded.
 */
using System.Linq;
using SIS;
using SimpleJSON;
using TeltaVex;
using UnityEngine;
using Xunit;

public class CombatTests
{
	static WeaponsLoadout Loadout { get { return SceneManager.instance.weaponsLoadout; } }

	static string Label(string name)
	{
		return Engine.FindObject(name).GetComponent<UILabel>().text;
	}

	static Enemy Enemy(string name)
	{
		return Engine.FindObject(name).GetComponent<Enemy>();
	}

	/// <summary>
	/// Advances one engine step after the click so whatever the click started has a frame to happen
	/// before the next assertion.
	/// </summary>
	static void Click(string name)
	{
		Commands.Click(Engine.FindObject(name));
		Engine.Step();
	}

	// An Elimination mission at reputation 16 (enemies of 2 hit points) with the gear and ammo given.
	static void StartMission(string primary = null, string secondary = null, params (string itemId, int quantity)[] ammo)
	{
		// Every call makes a new profile, so gear, reputation and ammo written by one test never
		// carry into another.
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetPlayerData("PlayerReputation", new JSONData(16));
		if (primary != null)
			DBManager.SetPlayerData("WeaponPrimary", new JSONData(primary));
		if (secondary != null)
			DBManager.SetPlayerData("WeaponSecondary", new JSONData(secondary));
		foreach ((string itemId, int quantity) in ammo)
			DBManager.SetAmmoData(itemId, new JSONData(quantity));
		TestHost.LoadMission(MissionType.Elimination, TerrainType.Base, Resistance.Light);
		// Past the draw of the weapon in hand.
		Engine.Run(0.2f);
	}

	[Fact]
	public void ShotsHitsKillsPickUpAndSwitchesReachTheHudAndTheDebrief()
	{
		StartMission();
		Assert.Equal("P226", Loadout.GetActiveWeapon().productId);
		Assert.Null(Loadout.GetPrimaryWeapon());
		// With no primary given, the sidearm is the weapon in hand, shown as magazine over size,
		// stock and ammo name.
		Assert.Equal(new[] { "15/15", "135", "9x19mm" }, new[] { Label("LabelAmmo"), Label("LabelInvAmmo"), Label("LabelInvAmmoName") });
		Enemy target = Enemy("Enemy04");

		// Two pellets' worth of hits in one shot count one hit, and spend the enemy's 2 hit points.
		Click("ButtonFire");
		Assert.True(Loadout.GetActiveWeapon().muzzleFlash.activeSelf);
		// Two hit events after a single shot: the first leaves the enemy alive, the second takes
		// its last hit point.
		target.enemyAIFSM.SendEvent("toGetHit");
		Assert.True(target.IsAlive());
		target.enemyAIFSM.SendEvent("toGetHit");
		Engine.Run(0.3f);
		Assert.False(target.IsAlive());
		Click("ButtonFire");
		// The second shot's hit is a head shot on another enemy, which must leave an active blood
		// splatter behind.
		Engine.FindObject("Enemy03/TalibanNew/Head").GetComponent<HeadShot>().ProcessHeadShot();
		Engine.Run(0.3f);
		Assert.Contains(Engine.SceneObjects, go => go.name == "BloodSplatter(Clone)" && go.activeSelf);
		Click("ButtonFire");
		Engine.Run(0.3f);
		// Three shots from 15 leave 12; hits stay at 2 although the first shot sent two hit
		// events, since hits count per shot.
		Assert.Equal("12/15", Label("LabelAmmo"));
		Assert.Equal(3, Player.instance.GetShotsFired());
		Assert.Equal(2, EnemiesManager.instance.GetHits());
		Assert.Equal(2, EnemiesManager.instance.GetKills());

		// The dead enemy's rifle, picked up with the sidearm in hand, becomes the primary and is switched to.
		GameObject dropped = Engine.FindObject("WeaponSpawner/AK47");
		Assert.True(dropped.activeSelf);
		Assert.Equal(target.transform.position, dropped.transform.position);
		// Read before the pickup, so the ammo label can be compared with the magazine the enemy's
		// rifle dropped with.
		int rounds = dropped.GetComponent<Weapon>().GetMagAmmo();
		Loadout.PickupWeapon(dropped);
		Engine.Run(0.8f);
		Assert.False(dropped.activeSelf);
		Assert.Equal("AK47", Loadout.GetActiveWeapon().productId);
		Assert.Equal(rounds + "/30", Label("LabelAmmo"));
		Assert.Equal("AK47", Engine.FindObject("SpriteWeapon").GetComponent<UISprite>().spriteName);
		// The sidearm put away on switching to the rifle shows among the unequipped weapons.
		Assert.True(Engine.FindObject("UnequippedWeapons/P226").activeSelf);

		Click("ButtonSidearm");
		Engine.Run(0.5f);
		Assert.Equal("P226", Loadout.GetActiveWeapon().productId);
		Click("ButtonSwitch");
		Engine.Run(0.8f);
		Assert.Equal("AK47", Loadout.GetActiveWeapon().productId);
		// No weapon change is still running once the switch back to the rifle has had its 0.8
		// seconds.
		Assert.False(Loadout.GetIsRunningCoAction());

		Click("ButtonAbort");
		Engine.Run(0.1f);
		DBManager.Load();
		// After the abort and a reload of the stored data: 3 shots, 2 hits, 2 kills and 1 head
		// shot, the one on the second enemy.
		Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { "LastShots", "LastHits", "LastKills", "LastHeadShots" }.Select(k => DBManager.GetPlayerData(k).AsInt));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void ArmourTakesHalfToAllOfItsRatingOffAHitAndAMedkitHealsToFullOnce()
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetPlayerData("Head", new JSONData("KEVLAR"));
		DBManager.SetPlayerData("Torso", new JSONData("FLAK"));
		DBManager.SetAmmoData("500000", new JSONData(1));
		TestHost.LoadMission(MissionType.Elimination, TerrainType.Base, Resistance.Light);
		Player player = Player.instance;

		// At full health the medkit is refused with a message and none is spent.
		Click("ButtonMedkit");
		Assert.Equal("You have full health", Label("LabelGameMessage"));
		Assert.Equal(1, InventoryManager.instance.GetQuantityOfAmmoProductId("Medkit"));

		// 0.1 + 0.5 of armour takes 30% to 60% off a hit of 2.
		float left = player.Hit(2f);
		// Worked: a hit of 2 with 30% off costs 1.4, leaving 3.6 of 5; with 60% off it costs 0.8,
		// leaving 4.2.
		Assert.InRange(left, 3.6f, 4.2f);
		// The life slider shows health over the maximum of 5, compared to 4 decimal places.
		Assert.Equal(left / 5f, Engine.FindObject("SliderLife").GetComponent<UISlider>().value, 4);

		// The second medkit heals to 5, spends the last one and hides its button.
		Click("ButtonMedkit");
		Assert.Equal(5f, player.GetCurrHitPoints());
		Assert.Equal(1f, Engine.FindObject("SliderLife").GetComponent<UISlider>().value);
		Assert.Equal(0, InventoryManager.instance.GetQuantityOfAmmoProductId("Medkit"));
		Assert.False(Engine.FindObject("ButtonMedkit").activeSelf);
	}

	/// <summary>
	/// The stock set here counts the first magazine: 20 leaves 5 after it, which tops 5 rounds up
	/// to 10 and leaves 0; 150 leaves 135, which tops up to 15 and leaves 125.
	/// </summary>
	[Theory]
	[InlineData(20, "10/15", "0")]
	[InlineData(150, "15/15", "125")]
	public void ReloadTopsTheMagazineUpWithWhatStockHolds(int stock, string magazine, string left)
	{
		StartMission(ammo: ("99000", stock));
		for (int i = 0; i < 10; i++)
		{
			Click("ButtonFire");
			Engine.Run(0.3f);
		}
		Assert.Equal("5/15", Label("LabelAmmo"));

		Click("ButtonReload");
		Assert.True(Loadout.GetIsReloadInProgress());
		// 1.6 seconds is enough for the reload to finish and the labels to update.
		Engine.Run(1.6f);
		Assert.Equal(magazine, Label("LabelAmmo"));
		Assert.Equal(left, Label("LabelInvAmmo"));
		Assert.False(Loadout.GetIsReloadInProgress());
	}

	/// <summary>
	/// Rows: with no rifle the new one becomes primary; with a primary only it fills the secondary
	/// slot; with both slots full it replaces the rifle in hand, here the primary, and drops that
	/// rifle.
	/// </summary>
	[Theory]
	[InlineData(null, null, "AK47", null, null)]
	[InlineData("M4", null, "M4", "AK47", null)]
	[InlineData("M4", "AR15", "AK47", "AR15", "M4")]
	public void APickUpFillsTheFreeSlotOrReplacesTheRifleInHandDroppingItWithItsMagazine(string primary, string secondary, string newPrimary, string newSecondary, string dropped)
	{
		StartMission(primary, secondary, ("99100", 100));

		// Equipped with 12 rounds in its magazine, which the label must show as 12 of 30.
		Loadout.EquipNewWeapon("AK47", 12);
		Engine.Run(0.8f);

		Assert.Equal("AK47", Loadout.GetActiveWeapon().productId);
		Assert.Equal("12/30", Label("LabelAmmo"));
		Assert.Equal(newPrimary, Loadout.GetPrimaryWeapon().productId);
		Assert.Equal(newSecondary, Loadout.GetSecondaryWeapon()?.productId);
		Weapon[] drops = Engine.FindObject("WeaponSpawner").GetComponentsInChildren<Weapon>();
		Assert.Equal(dropped, drops.SingleOrDefault()?.productId);
		// A dropped rifle keeps a full 30-round magazine, not what was loaded when it was in hand.
		if (dropped != null)
			Assert.Equal(30, drops[0].GetMagAmmo());
	}

	[Fact]
	public void AThrownGrenadeKillsTheEnemiesInReachOnlyAndTheTossShieldsThePlayer()
	{
		StartMission(ammo: ("100000", 2));
		Vector3 player = Player.instance.transform.position;
		// The grenade lands 15 m ahead and reaches 7 m.
		Enemy near = Enemy("Enemy01");
		// Worked: with the landing 15 m ahead, the enemy at 20 m is 5 m from it, inside 7 m, and
		// the one at 24 m is 9 m away, outside it.
		near.transform.position = player + new Vector3(0, 0, 20);
		Enemy far = Enemy("Enemy02");
		far.transform.position = player + new Vector3(0, 0, 24);

		Click("ButtonGrenade");
		Assert.Equal("1", Label("LabelGrenadeCount"));
		// While the toss runs the player is invulnerable, so a hit of 1 still leaves all 5 hit
		// points.
		Assert.True(Player.instance.isInvulnerable);
		Assert.Equal(5f, Player.instance.Hit(1f));
		// 2.5 seconds covers the explosion and the end of the shield.
		Engine.Run(2.5f);

		Assert.False(near.IsAlive());
		Assert.True(far.IsAlive());
		Assert.Equal(1, EnemiesManager.instance.GetKills());
		Assert.False(Player.instance.isInvulnerable);
		Assert.True(Player.instance.IsAlive());
	}

	[Fact]
	public void ATossWithNoGrenadesLeftGrantsNone()
	{
		StartMission();
		Loadout.GrenadeToss();
		// With no grenades in stock the quantity query gives -1 and nothing is granted by the
		// toss.
		Assert.Equal(-1, InventoryManager.instance.GetQuantityOfAmmoProductId("Grenade"));
		Assert.False(Loadout.IsGrenadesRemaining());
	}

	[Fact]
	public void AnEnemyShootingBackFlashesEachShotAndPlaysItsSoundAtItsCharacter()
	{
		StartMission();
		Enemy enemy = Enemy("Enemy01");
		for (int i = 0; i < 2; i++)
		{
			// Each shot event lights the muzzle flash at once, and half a second later it is out
			// again.
			enemy.enemyAIFSM.SendEvent("toShoot");
			Assert.True(enemy.muzzleFlash.activeSelf);
			Engine.Run(0.5f);
			Assert.False(enemy.muzzleFlash.activeSelf);
		}

		// A clip known by its own name, outside the sound groups, plays too.
		SoundManager.Register("enemyRifle", new AudioClip("AK47single"));
		// The sound is placed at the enemy's character, so the source's position must equal the
		// character's.
		AudioSource source = AudioManager.PlayCappedSoundAtGameObjectLocation("AK47single", enemy.GetCharacter());
		Assert.Equal("AK47single", source.clip.name);
		Assert.Equal(enemy.GetCharacter().transform.position, source.transform.position);
	}

	[Fact]
	public void ALauncherRoundHittingSomethingAtOnceExplodesAtThePlayerAndKillsHim()
	{
		StartMission("M79", null, ("99800", 5));
		Enemy beside = Enemy("Enemy01");
		beside.transform.position = Player.instance.transform.position + new Vector3(3, 0, 0);

		Click("ButtonFire");
		// The click has launched a round, but no shot is counted yet.
		Assert.Equal(0, Player.instance.GetShotsFired());
		// The collision is sent straight away, while the round is still at the player, so the
		// blast takes the enemy 3 m to the side and the player with it, ending the game.
		Engine.Send(Engine.FindObject("LauncherGrenade1"), "OnCollisionEnter");
		Engine.Run(0.1f);

		Assert.False(beside.IsAlive());
		Assert.False(Player.instance.IsAlive());
		Assert.True(SceneManager.instance.IsGameOver());
	}

	[Fact]
	public void AKilledEnemyIsCountedAndDropsItsRifleOnce()
	{
		StartMission();
		Enemy enemy = Enemy("Enemy01");

		// Every death path is sent to one enemy; the kill, the head shot and the rifle drop must
		// each be counted once.
		enemy.enemyAIFSM.SendEvent("toGetHeadShot");
		enemy.enemyAIFSM.SendEvent("toDie");
		EnemiesManager.instance.CheckAreaEffectDamage(enemy.transform.position, 7f);
		enemy.ProcessKilled(Engine.FindObject("Enemy01/TalibanNew/Rifle"));
		enemy.HeadShot();

		Assert.Equal(1, EnemiesManager.instance.GetKills());
		Assert.Equal(1, EnemiesManager.instance.GetHeadShots());
		Assert.Single(Engine.FindObject("WeaponSpawner").GetComponentsInChildren<Weapon>());
	}
}
