/*
 * Wraps Unity IAP as a single listener object: Awake starts initialization with five consumable
 * DNA packs, and the store answers later through OnInitialized or OnInitializeFailed. BuyProductID
 * sets an in-progress flag and hands the product to the store controller. The result comes back
 * through ProcessPurchase, which grants the DNA, or through OnPurchaseFailed. Either callback
 * clears the flag, records the product id in lastCompliteProduct or lastFailedProduct, and then
 * raises the matching static event. Other scenes read that id through the singleton instance to
 * decide what to do.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

    [AddComponentMenu ("Unity IAP/Demo")]
    public class MyIAPDemo : Singleton<MyIAPDemo>, IStoreListener
    {
        /// <summary>
        /// Set only in OnInitialized, together with m_StoreExtensionProvider; until both are set,
        /// IsInitialized is false and every store call returns early.
        /// </summary>
        private IStoreController m_Controller;
        private IExtensionProvider m_StoreExtensionProvider;

		/// <summary>
		/// Static, so subscribers need no instance reference; it fires at the end of
		/// ProcessPurchase, after lastCompliteProduct already holds the product id.
		/// </summary>
		public static Action onPurchaseComplite;
		/// <summary>
		/// Fired by OnPurchaseFailed after lastFailedProduct has been set.
		/// </summary>
		public static Action onPurchaseFail;

		protected MyIAPDemo()
		{
		}

        //Check variable when bying is already go
		private bool m_PurchaseInProgress = false;
		/// <summary>
		/// Read-only view of the flag that BuyProductID sets and both purchase callbacks clear;
		/// StartSceneManager polls it to hold its countdown while a purchase is open.
		/// </summary>
		public bool M_PurchaseInProgress
		{
			get 
			{
				return m_PurchaseInProgress;
			}
		}
		//---------------------------------------------
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_Controller = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

            // The Apple extension is requested only on iOS and macOS players; on those, deferred
            // purchases reach OnDeferred, which only logs the id.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RegisterPurchaseDeferredListener(OnDeferred);
            }

            Debug.Log("Available items:");
            // Logs one line per product; products with availableToPurchase false are skipped.
            foreach (var item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    Debug.Log(string.Join(" - ",
                        new[]
                        {
                            item.metadata.localizedTitle,
                            item.metadata.localizedDescription,
                            item.metadata.isoCurrencyCode,
                            item.metadata.localizedPrice.ToString(),
                            item.metadata.localizedPriceString,
                            item.transactionID,
                            item.receipt
                        }));
                }
            }
        }

        #region Process Virtual Add-Ons purchase
        /// <summary>
        /// Called by Unity IAP for each successful transaction, including ones delivered without a
        /// BuyProductID call in this run. The product id is compared ordinally against the
        /// SettingStruct ids, and the first match picks the branch.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);

			//For Analytics
			bool isPurchaseComplite = false;
			// Only a purchase started through BuyProductID has the flag set, so analytics records
			// success only for those; other transactions are still granted below.
			if (m_PurchaseInProgress) {
				isPurchaseComplite = true;
			}
			//-----------------------------------------------


            // Unlock the appropriate content here.
            m_PurchaseInProgress = false;

			if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDHpExp, StringComparison.Ordinal))
            {
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDNoAds, StringComparison.Ordinal))
            {
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDPack1, StringComparison.Ordinal))
			{
				// The DNA amount is read from StatCalculator when the purchase is granted and
				// added to the profile's free DNA.
				DataManager.Instance.Profile.freeDNA += StatCalculator.Instance.GetDNAInAppPacks().pack1;
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDPack2, StringComparison.Ordinal))
			{
				DataManager.Instance.Profile.freeDNA += StatCalculator.Instance.GetDNAInAppPacks().pack2;
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDPack3, StringComparison.Ordinal))
			{
				DataManager.Instance.Profile.freeDNA += StatCalculator.Instance.GetDNAInAppPacks().pack3;
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDPack4, StringComparison.Ordinal))
			{
				DataManager.Instance.Profile.freeDNA += StatCalculator.Instance.GetDNAInAppPacks().pack4;
			}
			else if (String.Equals(e.purchasedProduct.definition.id, SettingStruct.InAppIDPack5, StringComparison.Ordinal))
			{
				DataManager.Instance.Profile.freeDNA += StatCalculator.Instance.GetDNAInAppPacks().pack5;
				// Pack 5 is the only product that also turns ads off; StartSceneManager and
				// SceneInappManager read the same saved flag.
				DisabledAds();
			}
            else
            {
                // An unmatched id is only logged; execution still reaches the event and the return
                // below.
                Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", e.purchasedProduct.definition.id));
            }

			//Analytics
			if (isPurchaseComplite) {
				Analytics.PurchaseInAppSuccesful (e.purchasedProduct.definition.id);
			}
			// Stored before the event fires, so handlers such as StartSceneManager's can compare
			// it with SettingStruct.InAppIDPack5.
			lastCompliteProduct = e.purchasedProduct.definition.id;
			if (onPurchaseComplite != null) {
				onPurchaseComplite.Invoke ();
			}
            // Complete tells Unity IAP the transaction is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }

		/// <summary>
		/// Hides the banner at once and saves a bool under SettingStruct.noAdsIsDisabledblabla, so
		/// the no-ads state survives a restart.
		/// </summary>
		void DisabledAds()
		{
			AlraTec.Ad.Banner.DisableAd();
			PlayerPrefsX.SetBool(SettingStruct.noAdsIsDisabledblabla, true);
		}
        #endregion

       	/// <summary>
       	/// Empty until the first failure; each call to OnPurchaseFailed overwrites it.
       	/// </summary>
       	public string lastFailedProduct = String.Empty;
       	public string lastCompliteProduct = String.Empty;

        /// <summary>
        /// Clears the in-progress flag so BuyProductID accepts a new purchase. It reports the
        /// failure to analytics whatever the reason r is, then raises onPurchaseFail.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
			m_PurchaseInProgress = false;
			Analytics.PurchaseInAppFail (item.definition.id);
			lastFailedProduct = item.definition.id;
			if (onPurchaseFail != null) {
				onPurchaseFail.Invoke ();
			}
        }

        /// <summary>
        /// Only logs. m_Controller stays null, so IsInitialized stays false and every buy or
        /// restore call returns early; a reason not listed in the switch logs just the first line.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Billing failed to initialize!");
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    // Ask the user if billing is disabled in device settings.
                    Debug.Log("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    // Developer configuration error; check product metadata.
                    Debug.Log("No products available for purchase!");
                    break;
            }
        }



		void Awake()
		{
			// InitializePurchasing also returns early once the store is initialized, so calling it
			// again does nothing.
			if (this.m_Controller == null)
			{
				this.InitializePurchasing();
			}
		}
    //---------------------------

    #region Methods for Initial
    public void InitializePurchasing()
		{
			if (IsInitialized())
			{
				return;
			}
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

			// Each pack is registered as a consumable under one shared id, mapped to a separate id
			// for each of the Apple, Google Play, Amazon and Windows stores.
			builder.AddProduct(SettingStruct.InAppIDPack1, ProductType.Consumable, new IDs
			{
				{SettingStruct.InAppIDPackAppleID1, AppleAppStore.Name},
				{SettingStruct.InAppIDPackGoogleID1, GooglePlay.Name},
				{SettingStruct.InAppIDPackAmazonID1, AmazonApps.Name},
				{SettingStruct.InAppIDPackWindowsID1, WindowsStore.Name}
			});
			builder.AddProduct(SettingStruct.InAppIDPack2, ProductType.Consumable, new IDs
			{
				{SettingStruct.InAppIDPackAppleID2, AppleAppStore.Name},
				{SettingStruct.InAppIDPackGoogleID2, GooglePlay.Name},
				{SettingStruct.InAppIDPackAmazonID2, AmazonApps.Name},
				{SettingStruct.InAppIDPackWindowsID2, WindowsStore.Name}
			});
			builder.AddProduct(SettingStruct.InAppIDPack3, ProductType.Consumable, new IDs
			{
				{SettingStruct.InAppIDPackAppleID3, AppleAppStore.Name},
				{SettingStruct.InAppIDPackGoogleID3, GooglePlay.Name},
				{SettingStruct.InAppIDPackAmazonID3, AmazonApps.Name},
				{SettingStruct.InAppIDPackWindowsID3, WindowsStore.Name}
			});
			builder.AddProduct(SettingStruct.InAppIDPack4, ProductType.Consumable, new IDs
			{
				{SettingStruct.InAppIDPackAppleID4, AppleAppStore.Name},
				{SettingStruct.InAppIDPackGoogleID4, GooglePlay.Name},
				{SettingStruct.InAppIDPackAmazonID4, AmazonApps.Name},
				{SettingStruct.InAppIDPackWindowsID4, WindowsStore.Name}
			});
			builder.AddProduct(SettingStruct.InAppIDPack5, ProductType.Consumable, new IDs
			{
				{SettingStruct.InAppIDPackAppleID5, AppleAppStore.Name},
				{SettingStruct.InAppIDPackGoogleID5, GooglePlay.Name},
				{SettingStruct.InAppIDPackAmazonID5, AmazonApps.Name},
				{SettingStruct.InAppIDPackWindowsID5, WindowsStore.Name}
			});


			// Initialization is asynchronous: the result arrives later on this object through
			// OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}
    #endregion

    #region Events IAP handler
    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    #endregion

    #region Buy and Prches product

		public bool IsInitialized()
		{
			return m_Controller != null && m_StoreExtensionProvider != null;
		}

		/// <summary>
		/// Get product
		/// </summary>
		/// <param name="productId">some IAP's, which we set in Unity UI </param>
		public Product GetProductById(String productId)
		{
			// Returns null before initialization; after it, the result of WithID is passed
			// straight through, including for an unknown id.
			if (IsInitialized())
			{
				return m_Controller.products.WithID(productId);
			}
            return null;
		}

		/// <summary>
		/// The guards run in order: empty id, purchase already running, not initialized, then
		/// product missing or unavailable. The first returns silently, the others log; none of them
		/// changes any state.
		/// </summary>
		public void BuyProductID(String productId)
		{
			if (string.IsNullOrEmpty(productId))
			{
				return;
			}
			if (m_PurchaseInProgress)
			{
				Debug.Log("BuyProductID: FAIL. Other bying progress");
				return;
			}
			if (IsInitialized())
			{
				Product product = m_Controller.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					// The flag is set before InitiatePurchase, so a second tap is rejected until
					// ProcessPurchase or OnPurchaseFailed clears it.
					m_PurchaseInProgress = true;
					m_Controller.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
    #endregion

		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
		{
			if (!IsInitialized())
			{
				Debug.Log("RestorePurchases FAIL. Not initialized.");
				return;
			}
			// Same platform check as OnInitialized; every other platform only logs the current
			// platform and stops.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log("RestorePurchases started ...");
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback receives a success bool that is only logged.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: "+ result +". If no further messages, no purchases available to restore.");
                });
			}
			else
			{
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}
    }
