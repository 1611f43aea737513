// Stand-in for SIS's IAPManager: holds the product list, sells virtual products for cash and hands real-money ones to the billing stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace SIS
{
	public class IAPManager : MonoBehaviour
	{
		static IAPManager instance;

		// The product list the real asset keeps in the inspector; Init reads it from the embedded Products.json.
		public List<IAPGroup> IAPs = new List<IAPGroup>();

		List<IAPArticle> productCache = new List<IAPArticle>();

		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> inventoryRequestFailedEvent;

		void Awake()
		{
			// Kept across scenes; a later copy destroys itself.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public static IAPManager GetInstance()
		{
			return instance;
		}

		public void Init()
		{
			if (IAPs.Count == 0)
				IAPs = ReadProducts();

			// The billing store knows the real-money products: their details make the product cache.
			productCache.Clear();
			foreach (IAPGroup group in IAPs)
			{
				foreach (IAPObject obj in group.items)
				{
					if (obj.virtualPrice.Count == 0)
						productCache.Add(new IAPArticle(obj.id, obj.title, obj.realPrice));
				}
			}
		}

		static List<IAPGroup> ReadProducts()
		{
			using (Stream stream = typeof(IAPManager).Assembly.GetManifestResourceStream("Products.json"))
			{
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				options.Converters.Add(new JsonStringEnumConverter());
				return JsonSerializer.Deserialize<List<IAPGroup>>(stream, options);
			}
		}

		public List<IAPArticle> GetProductCache()
		{
			return productCache;
		}

		public static IAPObject GetIAPObject(string id)
		{
			if (instance == null)
				return null;
			foreach (IAPGroup group in instance.IAPs)
			{
				foreach (IAPObject obj in group.items)
				{
					if (obj.id == id)
						return obj;
				}
			}
			return null;
		}

		// A requirement is met when the player data entry has reached the target.
		public static bool IsRequirementMet(IAPRequirement req)
		{
			return req == null || string.IsNullOrEmpty(req.entry) || DBManager.GetPlayerData(req.entry).AsInt >= req.target;
		}

		static bool IsNonConsumable(IAPType type)
		{
			return type == IAPType.nonConsumable || type == IAPType.nonConsumableVirtual
				|| type == IAPType.subscription || type == IAPType.subscriptionVirtual;
		}

		// What a buy button calls.
		public static void PurchaseProduct(string id)
		{
			IAPObject obj = GetIAPObject(id);
			if (obj == null)
			{
				Fail("Unknown product: " + id);
				return;
			}
			if (IsNonConsumable(obj.type) && DBManager.isPurchased(id))
			{
				Fail("Already purchased.");
				return;
			}

			if (obj.virtualPrice.Count == 0)
			{
				if (!BillingStandIn.Purchase(obj))
				{
					Fail("Purchase failed: payment not completed.");
					return;
				}
			}
			else
			{
				if (!IsRequirementMet(obj.req))
				{
					Fail(obj.req.labelText);
					return;
				}
				foreach (IAPCurrency price in obj.virtualPrice)
				{
					if (DBManager.GetFunds(price.name) < price.amount)
					{
						Fail("Insufficient funds.");
						return;
					}
				}
				foreach (IAPCurrency price in obj.virtualPrice)
					DBManager.DecreaseFunds(price.name, price.amount);
			}

			// Consumables are not recorded: IAPListener adds them to the inventory itself.
			if (IsNonConsumable(obj.type))
				DBManager.SetToPurchased(id);
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(id);
		}

		// Restore asks the billing stand-in too; only when it answers paid does the game's "restore" handling check the profile.
		public static void RestoreTransactions()
		{
			if (!BillingStandIn.RestoreTransactions())
			{
				Fail("Restore failed: payment not completed.");
				return;
			}
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent("restore");
		}

		static void Fail(string error)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error);
		}
	}
}
