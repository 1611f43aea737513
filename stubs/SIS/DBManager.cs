// Stand-in for SIS's DBManager (with the game's inventory and ammo additions): the player profile in one JSON file.
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

namespace SIS
{
	public static class DBManager
	{
		// The folder of profile.json; the host sets it (tests use a fresh temp folder), then calls Load().
		public static string folder = "profile";

		const string fileName = "profile.json";
		const string playerKey = "player";
		const string purchasesKey = "purchases";
		const string inventoryKey = "inventory";
		const string ammoKey = "ammo";
		const string fundsKey = "funds";

		static JSONClass data;

		public static string FilePath
		{
			get { return Path.Combine(folder, fileName); }
		}

		// (Re-)reads the profile from the folder; a missing file gives an empty profile.
		public static void Load()
		{
			data = null;
			if (File.Exists(FilePath))
				data = JSONNode.Parse(File.ReadAllText(FilePath)) as JSONClass;
			if (data is null)
				data = new JSONClass();
			foreach (string key in new string[] { playerKey, purchasesKey, inventoryKey, ammoKey, fundsKey })
			{
				if (!(data[key] is JSONClass))
					data[key] = new JSONClass();
			}
		}

		static JSONClass Section(string key)
		{
			if (data is null)
				Load();
			return (JSONClass)data[key];
		}

		static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, data.ToString());
		}

		static void Set(string section, string key, JSONNode value)
		{
			Section(section)[key] = value;
			Save();
		}

		static List<string> GetAll(string section)
		{
			List<string> all = new List<string>();
			foreach (KeyValuePair<string, JSONNode> kvp in Section(section))
				all.Add(kvp.Key + ":" + kvp.Value.Value);
			return all;
		}

		// Player data
		public static JSONNode GetPlayerData(string key)
		{
			return Section(playerKey)[key];
		}

		public static void SetPlayerData(string key, JSONNode value)
		{
			Set(playerKey, key, value);
		}

		public static void RemovePlayerData(string key)
		{
			if (Section(playerKey).Remove(key) != null)
				Save();
		}

		// Inventory: "itemId" -> "productId"
		public static JSONNode GetInventoryData(string itemId)
		{
			return Section(inventoryKey)[itemId];
		}

		public static void SetInventoryData(string itemId, JSONNode productId)
		{
			Set(inventoryKey, itemId, productId);
		}

		// "itemId:productId" strings
		public static List<string> GetAllInventory()
		{
			return GetAll(inventoryKey);
		}

		// Ammo: "itemId" -> count
		public static JSONNode GetAmmoData(string itemId)
		{
			return Section(ammoKey)[itemId];
		}

		public static void SetAmmoData(string itemId, JSONNode count)
		{
			Set(ammoKey, itemId, count);
		}

		// "itemId:count" strings
		public static List<string> GetAllAmmo()
		{
			return GetAll(ammoKey);
		}

		// Funds per currency name ("cash")
		public static int GetFunds(string currency)
		{
			return Section(fundsKey)[currency].AsInt;
		}

		public static void IncreaseFunds(string currency, int amount)
		{
			Set(fundsKey, currency, new JSONData(GetFunds(currency) + amount));
		}

		public static void DecreaseFunds(string currency, int amount)
		{
			Set(fundsKey, currency, new JSONData(GetFunds(currency) - amount));
		}

		// Purchases: product ids bought (non-consumables)
		public static bool isPurchased(string productId)
		{
			return Section(purchasesKey)[productId].AsBool;
		}

		public static void SetToPurchased(string productId)
		{
			Set(purchasesKey, productId, new JSONData(true));
		}
	}
}
