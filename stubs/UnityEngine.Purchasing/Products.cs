// Stand-in for Unity IAP (not the real library): products, as the store lists them.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }
	}

	public class ProductMetadata
	{
		// The store has no prices to localize: always empty.
		public string localizedPriceString { get { return ""; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
		}

		public bool availableToPurchase { get { return true; } }

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }
	}

	public class ProductCollection
	{
		readonly List<Product> products = new List<Product>();

		internal ProductCollection(IEnumerable<ProductDefinition> definitions)
		{
			foreach (ProductDefinition definition in definitions)
				products.Add(new Product(definition));
		}

		internal int Count { get { return products.Count; } }

		// By the game's id or the store's id; null when there is no such product.
		public Product WithID(string id)
		{
			return products.Find(p => p.definition.id == id) ?? products.Find(p => p.definition.storeSpecificId == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}
}
