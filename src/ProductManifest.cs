/*
 * Holds fixed lookup tables that map store product ids to item ids, armor protection ratings, ammo
 * types, ammo display names, carry maximums and pack sizes, and answers queries on them. Awake
 * puts the first instance in the static field and calls Init, which fills every table once; the
 * getters assume that has happened. String product ids are the keys, and integer item ids link the
 * tables: a weapon product id leads to an ammo item id, which leads to an ammo name. Every getter
 * turns a missing key into a default of 0 or "N/A" rather than throwing.
 */
using UnityEngine;
using SIS;

using System.Collections.Generic;

public class ProductManifest : MonoBehaviour {

	/// <summary>
	/// Set only by the first Awake to run; later instances leave it pointing at that first one.
	/// </summary>
	public static ProductManifest instance;

	/// <summary>
	/// Guards Init, because the Populate methods use Dictionary.Add, which throws ArgumentException
	/// on a duplicate key, so filling the tables a second time would fail.
	/// </summary>
	private bool isInitialized = false;
	private Dictionary<string, int> armorProdIdItemIdTable		= new Dictionary<string, int>();
	/// <summary>
	/// Keyed by armor item id, not product id, so a rating lookup needs the armor item id first;
	/// the values are fractions from 0.10 to 0.50.
	/// </summary>
	private Dictionary<int, float> armorItemIdProtRatingTable = new Dictionary<int, float>();
	private Dictionary<string, int> weaponProdIdItemIdTable = new Dictionary<string, int>();
	/// <summary>
	/// Values are ammo item ids that key ammoItemIdNameTable; several weapons share one, e.g. G17,
	/// P226, M9, MP5 and G18 all map to 99000.
	/// </summary>
	private Dictionary<string, int> weaponProdIdAmmoItemIdTable = new Dictionary<string, int>();
	/// <summary>
	/// Also holds 100000 and 500000, which no weapon in weaponProdIdAmmoItemIdTable maps to.
	/// </summary>
	private Dictionary<int, string> ammoItemIdNameTable = new Dictionary<int,string>();
	private Dictionary<string, int> ammoProdIdItemIdTable		= new Dictionary<string, int>();
	/// <summary>
	/// Its key set also serves as the test for whether a product id is ammo, in IsProductIdAmmo.
	/// </summary>
	private Dictionary<string,int> ammoProdIdMaxTable = new Dictionary<string,int>(); 
	private Dictionary<string,int> ammoProdIdPackTable = new Dictionary<string,int>();

	void Awake()
	{
		if (instance == null) 
			instance = this; 
		// Keeps this object across scene loads so the tables stay available after a scene change.
		DontDestroyOnLoad(this);

		if (!isInitialized)
		{
			Init();
		}
	}

	/// <summary>
	/// Public and repeatable: after the first call it does nothing. No Populate method reads
	/// another table while filling, so their order inside the guard does not matter.
	/// </summary>
	public void Init()
	{
		if (!isInitialized)
		{
			//Armor
			PopulateArmorProdIdItemIdTable();
			PopulateArmorItemIdProtRatingTable();
		
			//Weapon
			PopulateWeaponProdIdItemIdTable();
			PopulateWeaponProdIdAmmoItemIdTable();

			//Ammunition
			PopulateAmmoItemIdNameTable();
			PopulateAmmoProdIdItemIdTable();
			PopulateAmmoProdIdMaxTable ();
			PopulateAmmoProdIdPackTable();

			isInitialized = true;
		}
	}

	public Dictionary<string,int> GetAmmoProdIdItemIdTable()
	{
		// Hands out the live dictionary, not a copy, so any change a caller makes also changes the
		// manifest.
		return ammoProdIdItemIdTable;

	}

	/// Armor
	/// 
	private void PopulateArmorProdIdItemIdTable()
	{
		// Each armor item id here must also be a key of armorItemIdProtRatingTable, or
		// GetArmorProtRatingOfProdId returns 0 for that product.
		armorProdIdItemIdTable.Add("KEVLAR",   10000);
		armorProdIdItemIdTable.Add("FULLFACE", 10100);
		armorProdIdItemIdTable.Add("BODYARMORII",   11000);
		armorProdIdItemIdTable.Add("BODYARMORIIIA",   11100);
		armorProdIdItemIdTable.Add("BODYARMORIII",   11200);
		armorProdIdItemIdTable.Add("FLAK",   11300);
	}
	
	private void PopulateArmorItemIdProtRatingTable()
	{
		armorItemIdProtRatingTable.Add(10000, 0.10f);
		armorItemIdProtRatingTable.Add(10100, 0.15f);
		armorItemIdProtRatingTable.Add(11000, 0.20f);
		armorItemIdProtRatingTable.Add(11100, 0.30f);
		armorItemIdProtRatingTable.Add(11200, 0.40f);
		armorItemIdProtRatingTable.Add(11300, 0.50f);
	}

	/// Weapon
	private void PopulateWeaponProdIdAmmoItemIdTable()
	{
		// Each value must be a key of ammoItemIdNameTable for GetNameOfAmmoWeaponProdId to return
		// a name instead of "N/A".
		weaponProdIdAmmoItemIdTable.Add("G17",99000);
		weaponProdIdAmmoItemIdTable.Add("P226",99000);
		weaponProdIdAmmoItemIdTable.Add("M9",99000);
		weaponProdIdAmmoItemIdTable.Add("M1911",99300);
		weaponProdIdAmmoItemIdTable.Add("DE50",99500);
		weaponProdIdAmmoItemIdTable.Add("G18",99000);
		
		weaponProdIdAmmoItemIdTable.Add("AR15",99100);
		weaponProdIdAmmoItemIdTable.Add("AK47",99400);
		weaponProdIdAmmoItemIdTable.Add("M1928",99300);
		weaponProdIdAmmoItemIdTable.Add("MP5",99000);
		weaponProdIdAmmoItemIdTable.Add("UMP",99300);
		weaponProdIdAmmoItemIdTable.Add("M4",99100);
		weaponProdIdAmmoItemIdTable.Add("M14",99200);
		weaponProdIdAmmoItemIdTable.Add("G11",99600);
		weaponProdIdAmmoItemIdTable.Add("M2014",99600);
		
		weaponProdIdAmmoItemIdTable.Add("M500A",99700);
		weaponProdIdAmmoItemIdTable.Add("DBL",99700);
		weaponProdIdAmmoItemIdTable.Add("AA12",99700);
		
		weaponProdIdAmmoItemIdTable.Add("M79"  ,99800);
		weaponProdIdAmmoItemIdTable.Add("AT4"  ,99900);
		weaponProdIdAmmoItemIdTable.Add("M32"  ,99800);
	}

	/// <summary>
	/// Uses the same weapon product ids as weaponProdIdAmmoItemIdTable, so each weapon has both an
	/// item id and an ammo type.
	/// </summary>
	private void PopulateWeaponProdIdItemIdTable()
	{
			//Pistols, 1000 digits
			weaponProdIdItemIdTable.Add("G17" ,1000);
			weaponProdIdItemIdTable.Add("P226",1100);
			weaponProdIdItemIdTable.Add("M9"  ,1200);
			weaponProdIdItemIdTable.Add("M1911",1300);
			weaponProdIdItemIdTable.Add("DE50",1400);
			weaponProdIdItemIdTable.Add("G18" ,1500);

			//Rifles, 2000 digits
			weaponProdIdItemIdTable.Add("AR15",2000);
			weaponProdIdItemIdTable.Add("AK47",2100);
			weaponProdIdItemIdTable.Add("M1928",2200);
			weaponProdIdItemIdTable.Add("MP5",2300);
			weaponProdIdItemIdTable.Add("UMP",2400);

			//Carbines, 2500 digits
			weaponProdIdItemIdTable.Add("M4" ,2500);
			weaponProdIdItemIdTable.Add("M14",2600);
			weaponProdIdItemIdTable.Add("G11",2700);
			weaponProdIdItemIdTable.Add("M2014",2800);
			
			//Shotguns, 3000 digits
			weaponProdIdItemIdTable.Add("M500A",3000);
			weaponProdIdItemIdTable.Add("DBL",3200);
			weaponProdIdItemIdTable.Add("AA12",3300);

			//Launchers, 4000 digits

			weaponProdIdItemIdTable.Add("M79" ,4000);
			weaponProdIdItemIdTable.Add("AT4",4100);
			weaponProdIdItemIdTable.Add("M32" ,4200);
	}

	/// Ammunition
	private void PopulateAmmoItemIdNameTable()
	{
		// These are display names; the ammo product ids differ from them, e.g. product "45ACP"
		// maps to 99300 and so to the name ".45 ACP".
		ammoItemIdNameTable.Add(99000, "9x19mm"    );
		ammoItemIdNameTable.Add(99100, "5.56x45mm");
		ammoItemIdNameTable.Add(99200, ".308");
		ammoItemIdNameTable.Add(99300, ".45 ACP");
		ammoItemIdNameTable.Add(99400, "7.62x39mm");
		ammoItemIdNameTable.Add(99500, ".50 Cal");
		ammoItemIdNameTable.Add(99600, "4.73x33mm");
		ammoItemIdNameTable.Add(99700, "12 ga.");
		ammoItemIdNameTable.Add(99800, "40x46mm");
		ammoItemIdNameTable.Add(99900, "HEAT");
		ammoItemIdNameTable.Add(100000,"Grenade");

		ammoItemIdNameTable.Add(500000,"Medkit");
	}
	
	private void PopulateAmmoProdIdItemIdTable()
	{
		// These keys are the ammo product ids, and the max and pack tables must use exactly the
		// same strings.
		ammoProdIdItemIdTable.Add("9x19mm",    99000);
		ammoProdIdItemIdTable.Add("5.56x45mm", 99100);
		ammoProdIdItemIdTable.Add("308",       99200);
		ammoProdIdItemIdTable.Add("45ACP",     99300);
		ammoProdIdItemIdTable.Add("7.62x39mm", 99400);
		ammoProdIdItemIdTable.Add("50Cal",     99500);
		ammoProdIdItemIdTable.Add("4.73x33mm", 99600);
		ammoProdIdItemIdTable.Add("12ga",      99700);
		ammoProdIdItemIdTable.Add("40x46mm",   99800);
		ammoProdIdItemIdTable.Add("HEAT",      99900);
		ammoProdIdItemIdTable.Add("Grenade",   100000);

		ammoProdIdItemIdTable.Add("Medkit",	   500000);
	}
	
	//Max quantity
	private void PopulateAmmoProdIdMaxTable()
	{
		// Largest quantity allowed for each ammo product id.
		ammoProdIdMaxTable.Add("9x19mm", 300);
		ammoProdIdMaxTable.Add("5.56x45mm", 300);
		ammoProdIdMaxTable.Add("308", 250);
		ammoProdIdMaxTable.Add("45ACP", 230);
		ammoProdIdMaxTable.Add("7.62x39mm", 200);
		ammoProdIdMaxTable.Add("50Cal", 48);
		ammoProdIdMaxTable.Add("4.73x33mm", 400);
		ammoProdIdMaxTable.Add("12ga", 72);
		ammoProdIdMaxTable.Add("40x46mm", 24);
		ammoProdIdMaxTable.Add("HEAT", 6);
		ammoProdIdMaxTable.Add("Grenade", 3);
		ammoProdIdMaxTable.Add("Medkit", 1);
	}
	private void PopulateAmmoProdIdPackTable()
	{
		// Quantity per pack for each ammo product id; e.g. 12ga comes in packs of 30 against a
		// maximum of 72.
		ammoProdIdPackTable.Add("9x19mm", 50);
		ammoProdIdPackTable.Add("5.56x45mm", 50);
		ammoProdIdPackTable.Add("308", 50);
		ammoProdIdPackTable.Add("45ACP", 50);
		ammoProdIdPackTable.Add("7.62x39mm", 50);
		ammoProdIdPackTable.Add("50Cal", 25);
		ammoProdIdPackTable.Add("4.73x33mm", 100);
		ammoProdIdPackTable.Add("12ga", 30);
		ammoProdIdPackTable.Add("40x46mm", 5);
		ammoProdIdPackTable.Add("HEAT", 1);
		ammoProdIdPackTable.Add("Grenade", 1);
		ammoProdIdPackTable.Add("Medkit", 1);
	}

	///Returns true if the product is ammo
	public bool IsProductIdAmmo(string productId)
	{
		bool isAmmo = false;
		// A found key sets true and a KeyNotFoundException leaves false; the value read is not
		// used. A null productId makes the dictionary throw ArgumentNullException, which none of
		// these catch blocks handle.
		try
		{
			int i = ammoProdIdMaxTable[productId];
			isAmmo = true;
		}
		catch(KeyNotFoundException)
		{
		}
		return isAmmo;
	}
	///Return package amount of ammo, returns 0 if invalid productId was given
	public int GetPackOfAmmoProdId(string productId)
	{
		int packSize = 0;
		try
		{
			// An unknown product id gives 0, the same as the other int getters below.
			packSize = ammoProdIdPackTable[productId];
		}
		catch(KeyNotFoundException)
		{
		}
		return packSize;
	}

	///Return itemId of Armor, returns 0 if invalid productId are given
	public int GetArmorItemIdOfProdId(string productId)
	{
		int itemId = 0;
		try
		{
			itemId = armorProdIdItemIdTable[productId];
		}
		catch(KeyNotFoundException)
		{
		}
		return itemId;
	}

	///Return Protection Rating of Armor, returns 0 if invalid productId are given
	public float GetArmorProtRatingOfProdId(string armorProdId)
	{
		float protRating = 0.0f;
		// An unknown armor id gives item id 0, which is not a rating key, so the second lookup
		// throws, is caught and the result is 0. Example: "FLAK" gives 11300, then 0.50.
		int  armorItemId = GetArmorItemIdOfProdId(armorProdId);
		try
		{
			protRating = armorItemIdProtRatingTable[armorItemId];
		}
		catch(KeyNotFoundException)
		{
		}
		return protRating;
	}

	///Return itemId of a weapon give
	public int GetWeaponItemIdOfProdId(string productId)
	{
		int itemId = 0;
		try
		{
			itemId = weaponProdIdItemIdTable[productId];
		}
		catch(KeyNotFoundException)
		{
		}
		return itemId;
	}
	
	///Return this weapon's corresponding ammo itemId
	public int GetAmmoItemIdOfWeaponProdId(string productId)
	{
		int itemId = 0;
		try
		{
			itemId = weaponProdIdAmmoItemIdTable[productId];
		}
		catch(KeyNotFoundException)
		{
		}
		return itemId;
	}

	public int GetAmmoItemIdOfAmmoProdId(string productId)
	{
		int itemId = 0;
		try
		{
			// Returns 0 on a miss, and GetNameOfAmmoProdId depends on 0 not being a key of the
			// name table.
			itemId = ammoProdIdItemIdTable[productId];
		}
		catch(KeyNotFoundException)
		{
		}
		return itemId;
	}

	public string GetNameOfAmmoProdId(string productId)
	{
		string ammoName = "N/A";
		try
		{
			// An unknown product gives item id 0, whose lookup then throws inside this try, so the
			// result stays "N/A". Example: "308" gives 99200, then ".308".
			int ammoItemId = GetAmmoItemIdOfAmmoProdId(productId);
			ammoName = ammoItemIdNameTable[ammoItemId];
		}
		catch(KeyNotFoundException)
		{
		}
		
		return ammoName;
	}
	
	public string GetNameOfAmmoWeaponProdId(string productId)
	{
		string ammoName = "N/A";
		try
		{
			// Two steps, weapon product id to ammo item id and then to name, e.g. "AK47" gives
			// 99400, then "7.62x39mm"; a miss at either step leaves "N/A".
			int ammoItemId = weaponProdIdAmmoItemIdTable[productId];
			ammoName = ammoItemIdNameTable[ammoItemId];
		}
		catch(KeyNotFoundException)
		{
		}

		return ammoName;
	}

	public string GetNameOfAmmoItemId(int ammoItemId)
	{
		string ammoName = "N/A";
		try
		{
			ammoName = ammoItemIdNameTable[ammoItemId];
		}
		catch(KeyNotFoundException)
		{
		}
		
		return ammoName;
	}

	public int GetMaxOfAmmoProdId(string productId)
	{
		int max=0;
		try
		{
			// Unknown ids give 0.
			max = ammoProdIdMaxTable[productId];
		}
		catch(KeyNotFoundException){}
		return max;
	}
}
