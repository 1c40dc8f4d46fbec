// Stand-in for Unity IAP's product, event and reason types.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition(string id)
		{
			this.id = id;
			storeSpecificId = id;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		/// <summary>Null until a purchase completes.</summary>
		public string receipt { get; private set; }

		internal Product(string id, string receipt)
		{
			definition = new ProductDefinition(id);
			this.receipt = receipt;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	/// <summary>
	/// This enum has no members here. Unity IAP names the reasons initialization can fail.
	/// </summary>
	public enum InitializationFailureReason { }
}
