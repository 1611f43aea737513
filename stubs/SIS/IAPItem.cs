// Stand-in for SIS's IAPItem: one product's entry in the shop, with its title, price and buy button.
using UnityEngine;

namespace SIS
{
	public class IAPItem : MonoBehaviour
	{
		public string id;
		public IAPType type;
		public UILabel title;
		public UILabel price;
		public GameObject buyButton;
		public IAPRequirement requirement;

		// A locked item (requirement not met) and a bought non-consumable have no active buy button.
		public bool locked;
		public bool purchased;

		public void Init(IAPObject obj)
		{
			id = obj.id;
			type = obj.type;
			requirement = obj.req;
			title.text = obj.title;
			price.text = obj.virtualPrice.Count > 0 ? obj.virtualPrice[0].amount + " " + obj.virtualPrice[0].name : obj.realPrice;

			if (IAPManager.IsRequirementMet(requirement))
				Unlock();
			else
				Lock();
			if ((type == IAPType.nonConsumable || type == IAPType.nonConsumableVirtual
				|| type == IAPType.subscription || type == IAPType.subscriptionVirtual) && DBManager.isPurchased(id))
				Purchased(true);
		}

		public void Purchased(bool state)
		{
			purchased = state;
			buyButton.SetActive(!purchased && !locked);
		}

		public void Lock()
		{
			locked = true;
			buyButton.SetActive(false);
		}

		public void Unlock()
		{
			locked = false;
			buyButton.SetActive(!purchased);
		}
	}
}
