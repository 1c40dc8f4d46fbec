// Stand-in for Unity IAP's set-up types: module, catalog and builder hold nothing a purchase needs.
namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule { }

	public enum FakeStoreUIMode
	{
		Default,
		StandardUser
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ProductCatalog
	{
		public static ProductCatalog LoadDefaultCatalog()
		{
			Debug.Log("IAP stand-in: catalog loaded");
			return new ProductCatalog();
		}
	}

	public class ConfigurationBuilder
	{
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}
	}

	public static class IAPConfigurationHelper
	{
		public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
		{
			// Only logs here. Unity IAP adds the catalog's products to the builder, but in this
			// stub the builder receives no products.
			Debug.Log("IAP stand-in: builder filled from catalog");
		}
	}
}
