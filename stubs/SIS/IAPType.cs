// Stand-in for SIS's IAPType: the kinds of product, real-money and virtual (bought with in-game currency).
namespace SIS
{
	public enum IAPType
	{
		consumable,
		nonConsumable,
		subscription,
		consumableVirtual,
		nonConsumableVirtual,
		subscriptionVirtual
	}
}
