// Stand-in for the platform billing service behind SIS: takes no payment, logs what was asked and answers unpaid unless `paid` is set.
using UnityEngine;

namespace SIS
{
	public static class BillingStandIn
	{
		// Only a test sets this: true makes every real-money purchase go through.
		public static bool paid = false;

		public static bool Purchase(IAPObject product)
		{
			Debug.Log("Billing: purchase " + product.id + " for " + product.realPrice + (paid ? ": paid" : ": payment not completed"));
			return paid;
		}

		public static bool RestoreTransactions()
		{
			Debug.Log("Billing: restore transactions" + (paid ? ": paid" : ": payment not completed"));
			return paid;
		}
	}
}
