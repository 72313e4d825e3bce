// Stand-in of Unity IAP (UnityEngine.Purchasing): products, their definitions, metadata and the store's collection.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly string storeSpecificId;
        public readonly ProductType type;

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    /// <summary>What the store tells of a product. The stand-in store holds no price list: a product is titled by its id, with no price.</summary>
    public class ProductMetadata
    {
        public readonly string localizedTitle;
        public readonly string localizedDescription = string.Empty;
        public readonly string isoCurrencyCode = string.Empty;
        public readonly decimal localizedPrice;
        public readonly string localizedPriceString = string.Empty;

        public ProductMetadata(string title)
        {
            localizedTitle = title;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        public bool availableToPurchase { get { return true; } }
        /// <summary>Set by the store when a purchase of this product is paid.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all { get { return products.ToArray(); } }

        /// <summary>The product registered under this id, or null.</summary>
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }
}
