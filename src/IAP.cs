/*
 * Wraps Unity IAP for four consumable diamond packs and keeps the diamond balance in
 * GameController.data. Awake registers the packs and starts initialization. The store then calls
 * OnInitialized, and later ProcessPurchase or OnPurchaseFailed, which update the balance and show
 * a result popup. Store handles and the in-progress flag are static, so Shop calls the static
 * methods without a reference to this component. InitiatePurchase sets the flag and only the two
 * purchase callbacks clear it, so one purchase runs at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using SimpleJSON;

public class IAP : MonoBehaviour, IStoreListener{
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	private static IAppleExtensions m_AppleExtensions;
	private static bool m_PurchaseInProgress;

	public const string	diamonds0ID = "diamonds0";
	public const string	diamonds1ID = "diamonds1";
	public const string	diamonds2ID = "diamonds2";
	public const string	diamonds3ID = "diamonds3";

	public void Awake() {
		// Create a builder, first passing in a suite of Unity provided stores.
		var module = StandardPurchasingModule.Instance();
		// Development mode uses the fake store's standard dialog and Microsoft mock billing, so
		// purchases can be tested without real payment.
		if (GameController.isDevelopmentMode){
			module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		}
		var builder = ConfigurationBuilder.Instance(module);

		if (GameController.isDevelopmentMode){
			builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
		}

		// Each consumable pack uses one store ID for Google Play, both Apple stores and Windows.
		builder.AddProduct(diamonds0ID, ProductType.Consumable, new IDs {
			{"com.seldania.clawmachine.diamonds0", GooglePlay.Name},
			{"com.seldania.clawmachine.diamonds0", AppleAppStore.Name},
			{"com.seldania.clawmachine.diamonds0", MacAppStore.Name},
			{"com.seldania.clawmachine.diamonds0", WinRT.Name}
		}
		);

		builder.AddProduct(diamonds1ID, ProductType.Consumable, new IDs {
			{"com.seldania.clawmachine.diamonds1", GooglePlay.Name},
			{"com.seldania.clawmachine.diamonds1", AppleAppStore.Name},
			{"com.seldania.clawmachine.diamonds1", MacAppStore.Name},
			{"com.seldania.clawmachine.diamonds1", WinRT.Name}
		}
		);

		builder.AddProduct(diamonds2ID, ProductType.Consumable, new IDs {
			{"com.seldania.clawmachine.diamonds2", GooglePlay.Name},
			{"com.seldania.clawmachine.diamonds2", AppleAppStore.Name},
			{"com.seldania.clawmachine.diamonds2", MacAppStore.Name},
			{"com.seldania.clawmachine.diamonds2", WinRT.Name}
		}
		);

		builder.AddProduct(diamonds3ID, ProductType.Consumable, new IDs {
			{"com.seldania.clawmachine.diamonds3", GooglePlay.Name},
			{"com.seldania.clawmachine.diamonds3", AppleAppStore.Name},
			{"com.seldania.clawmachine.diamonds3", MacAppStore.Name},
			{"com.seldania.clawmachine.diamonds3", WinRT.Name}
		}
		);

		UnityPurchasing.Initialize (this, builder);
	}
	
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions){
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

		// On Apple platforms we need to handle deferred purchases caused by Apple's Ask to Buy feature.
		// On non-Apple platforms this will have no effect; OnDeferred will never be called.
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
	}

	/// <summary>
	/// Matches the product ID ordinally. The gains mirror Shop.diamondsNGain, which ShopBuyDiamonds
	/// uses to pick a pack, so change both together. An unmatched ID credits nothing but still
	/// shows Success and completes.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e){
		if (String.Equals(e.purchasedProduct.definition.id, diamonds0ID, StringComparison.Ordinal)){
			var gain = 300;

			CreditBalance (gain);
		}else if (String.Equals(e.purchasedProduct.definition.id, diamonds1ID, StringComparison.Ordinal)){
			var gain = 700;

			CreditBalance (gain);
		}else if (String.Equals(e.purchasedProduct.definition.id, diamonds2ID, StringComparison.Ordinal)){
			var gain = 1600;

			CreditBalance (gain);
		}else if (String.Equals(e.purchasedProduct.definition.id, diamonds3ID, StringComparison.Ordinal)){
			var gain = 5000;

			CreditBalance (gain);
		}   
        ValueEvents.DiamondsUpdateAction ();
        if (ShopBuyDiamonds.isActive){
            // Closes the BuyDiamonds popup if it is open, so Success appears over the shop.
            GameController.Instance.backButton();
        }
        GameController.Instance.InstantiatePopUp ("Shop/Success");
		m_PurchaseInProgress = false;
		// Complete tells Unity IAP the consumable was delivered, so ProcessPurchase is not called
		// again for it.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed (Product item, PurchaseFailureReason r){
        if (ShopBuyDiamonds.isActive){
            GameController.Instance.backButton();
        }

        if (r == PurchaseFailureReason.UserCancelled){
            GameController.Instance.InstantiatePopUp("Shop/Cancelled");
        }else{
            GameController.Instance.InstantiatePopUp("Shop/Failed");
        }
		m_PurchaseInProgress = false;
	}

	public void OnInitializeFailed (InitializationFailureReason error){}

	/// <summary>
	/// Works only on iPhone and macOS players after initialization. Elsewhere it does nothing and
	/// shows no popup.
	/// </summary>
	public static void RestorePurchases() {
		if (!IsInitialized()) {
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer) {
			m_AppleExtensions.RestoreTransactions ((result) => {
				if(result){
					GameController.Instance.InstantiatePopUp ("Shop/PurchasesRestored");
				}else{
					GameController.Instance.InstantiatePopUp ("Shop/PurchasesRestoredFailed");
				}
			});
		} else {
		}
	}
	
	private void OnDeferred(Product item) {
	}

	public static bool IsInitialized(){
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Silently ignores the request if the store is not ready, a purchase is pending, or the
	/// product is unknown or unavailable. A thrown exception is swallowed and leaves the flag
	/// unset.
	/// </summary>
	public static void InitiatePurchase(string productId){
		try{
			if (IsInitialized()){
				if (m_PurchaseInProgress == false){
					Product product = m_StoreController.products.WithID(productId);
					if (product != null && product.availableToPurchase){
						m_StoreController.InitiatePurchase(product);
						m_PurchaseInProgress = true;
					}
				}
			}
		}catch (Exception){}
	}

	/// <summary>
	/// The balance is a string that is parsed on each use. For example, 450 plus a 300 credit is
	/// written back as "750", and then all data is saved.
	/// </summary>
	public static void CreditBalance(int creditValue){
		GameController.data["diamonds"] = (GameController.data["diamonds"].AsInt + creditValue).ToString();
		GameController.Instance.SaveData ();
	}

	/// <summary>
	/// Floors the result at zero: 100 minus 250 gives -150, which is stored as "0".
	/// </summary>
	public static void DebitBalance(int debitValue){
		int newValue = GameController.data["diamonds"].AsInt - debitValue;
		
		if (newValue < 0){
			newValue = 0;
		}
		GameController.data["diamonds"] = (newValue).ToString();
		GameController.Instance.SaveData ();
	}
}
