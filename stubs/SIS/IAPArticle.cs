// Stand-in for SIS's product-cache entry: a product's details as the billing store reports them.
namespace SIS
{
	public class IAPArticle
	{
		public string id;
		public string title;
		public string price;

		public IAPArticle(string id, string title, string price)
		{
			this.id = id;
			this.title = title;
			this.price = price;
		}
	}
}
