// Stand-in of Unity IAP (UnityEngine.Purchasing): the purchasing module, the builder of the product list, store ids and store configuration.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        internal readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        /// <summary>
        /// Gives a new module on each call, unlike Unity IAP, which hands back one shared instance,
        /// so settings made on one call's module are not seen by the next.
        /// </summary>
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }

        /// <summary>The store this device buys from, as Unity picks it from the platform.</summary>
        internal string StoreName
        {
            get
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    return AppleAppStore.Name;
                }
                return Application.platform == RuntimePlatform.Android ? GooglePlay.Name : null;
            }
        }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    internal class GooglePlayConfiguration : IGooglePlayConfiguration
    {
        internal string publicKey;

        public void SetPublicKey(string key)
        {
            publicKey = key;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder(StandardPurchasingModule module)
        {
            this.module = module;
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder(module);
        }

        /// <summary>
        /// Any T other than the Google Play configuration (or a type it implements) throws
        /// InvalidCastException in this stub; the public key is only kept, never used.
        /// </summary>
        public T Configure<T>()
        {
            return (T)(object)module.googlePlay;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs == null ? null : storeIDs.ForStore(module.StoreName);
            products.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }
    }

    /// <summary>A product's id in each store: { { "id", StoreName }, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }

        internal string ForStore(string store)
        {
            string id;
            return store != null && byStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonApps";
    }

    public static class WindowsStore
    {
        public const string Name = "WinRT";
    }
}
