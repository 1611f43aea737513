// Stand-in for SIS's ShopManager: builds the store's items from IAPManager's product list and shows purchase messages.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public class ShopManager : MonoBehaviour
	{
		public static ShopManager instance;

		// The label purchase messages go to; the host may set it, else ShowMessage adds one.
		public UILabel message;

		public static event Action<string> itemSelectedEvent;
		public static event Action<string> itemDeselectedEvent;

		Dictionary<string, IAPItem> items = new Dictionary<string, IAPItem>();

		void Awake()
		{
			instance = this;
		}

		public static ShopManager GetInstance()
		{
			return instance;
		}

		// One child object per product, named by its id: an IAPItem with a "title" label and a
		// "buyButton" (UIButton, with a "price" label) that buys the product.
		public void Init()
		{
			IAPManager iapManager = IAPManager.GetInstance();
			if (iapManager == null)
			{
				Debug.LogError("ShopManager: no IAPManager to take the products from.");
				return;
			}
			foreach (IAPGroup group in iapManager.IAPs)
			{
				foreach (IAPObject obj in group.items)
				{
					if (items.ContainsKey(obj.id))
						continue;

					GameObject itemObject = new GameObject(obj.id);
					itemObject.transform.parent = transform;
					IAPItem item = itemObject.AddComponent<IAPItem>();
					item.title = AddLabel(itemObject, "title");

					item.buyButton = new GameObject("buyButton");
					item.buyButton.transform.parent = itemObject.transform;
					string id = obj.id;
					item.buyButton.AddComponent<UIButton>().onClick = () => IAPManager.PurchaseProduct(id);
					item.price = AddLabel(item.buyButton, "price");

					item.Init(obj);
					items[obj.id] = item;
				}
			}
		}

		static UILabel AddLabel(GameObject parent, string name)
		{
			GameObject labelObject = new GameObject(name);
			labelObject.transform.parent = parent.transform;
			return labelObject.AddComponent<UILabel>();
		}

		public static IAPItem GetIAPItem(string id)
		{
			IAPItem item;
			if (instance == null || !instance.items.TryGetValue(id, out item))
				return null;
			return item;
		}

		// Titles and prices as the billing store reports them.
		public static void OverwriteWithFetch(List<IAPArticle> products)
		{
			foreach (IAPArticle product in products)
			{
				IAPItem item = GetIAPItem(product.id);
				if (item == null)
					continue;
				item.title.text = product.title;
				item.price.text = product.price;
			}
		}

		public static void ShowMessage(string text)
		{
			Debug.Log("Shop: " + text);
			if (instance == null)
				return;
			if (instance.message == null)
				instance.message = AddLabel(instance.gameObject, "message");
			instance.message.text = text;
		}

		// Opens every locked item whose requirement the profile now meets.
		public static void UnlockItems()
		{
			if (instance == null)
				return;
			foreach (IAPItem item in instance.items.Values)
			{
				if (item.locked && IAPManager.IsRequirementMet(item.requirement))
					item.Unlock();
			}
		}
	}
}
