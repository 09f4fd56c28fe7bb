/*
 * Wraps Unity IAP for one non-consumable full-version product. Awake registers this listener and
 * the product IDs, and Unity IAP then calls OnInitialized or OnInitializeFailed; StartPurchase and
 * the cached ownership flag only work after success. A purchase goes from StartPurchase to
 * PurchaseFullVersion, which guards against repeat taps, and then to ProcessPurchase or
 * OnPurchaseFailed, which clear that guard. Ownership comes from the saved purchase flag or the
 * store receipt, and it decides whether mobile weapons are locked.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class IAPManager : MonoBehaviour, IStoreListener
{
	static IAPManager _instance;
	public static IAPManager instance {
		get {
			return _instance;
		}
	}

	public const string FULL_VERSION_NAME = "full_version";
	public const string FULL_VERSION_ID_ANDROID = "com.lanteno.happyroomlog.fullversion";
	public const string FULL_VERSION_ID_IOS = "com.lanteno.happyroom_fullversion";

	static bool _hasFullVersion = false;
	/// <summary>
	/// The saved flag wins even without a store. Before store initialisation only that flag counts,
	/// because the cached receipt value has not been filled yet.
	/// </summary>
	public static bool HasFullVersion() {
		if (GameSave.GetBoughtFullVersion()) {
			return true;
		}
		if (_instance != null && _instance.m_Controller != null) {
			return _hasFullVersion;
		}
		return false;
	}

	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;

	private bool m_IsGooglePlayStoreSelected;
	private bool m_IsSamsungAppsStoreSelected;
	private bool m_IsCloudMoolahStoreSelected;

	private string m_LastTransationID;
	private string m_LastReceipt;
	private string m_CloudMoolahUserName;
	private bool m_IsLoggedIn;
	private bool m_PurchaseInProgress;

	public static void StartPurchase() {
		// Does nothing until the store has initialised.
		if (_instance != null && _instance.m_Controller != null) {
			if (HasFullVersion()) {
				Debug.Log("FullVersion alredy has");
				return;
			}
			_instance.PurchaseFullVersion();
		}
	}

	// Call this function to start the purchase.
	public void PurchaseFullVersion() {
		// Set only when a purchase actually starts and cleared in ProcessPurchase or
		// OnPurchaseFailed, so a second tap in between is ignored.
		if (m_PurchaseInProgress == true) {
			Debug.Log("Please wait, purchasing ...");
			return;
		}

		if (m_Controller != null) {
			Product product = m_Controller.products.WithID(FULL_VERSION_NAME);
			// If the product is unknown or not purchasable, nothing starts and the guard stays
			// clear.
			if (product != null && product.availableToPurchase) {
				m_PurchaseInProgress = true;
				m_Controller.InitiatePurchase(product);
			}
		}

		if (m_IsCloudMoolahStoreSelected == true && m_IsLoggedIn == false) {
			Debug.LogWarning("CloudMoolah purchase notifications will not be forwarded server-to-server. Login incomplete.");
		}
	}

	private void CheckHasFullVersion() {
		if (m_Controller != null) {
			Product product = m_Controller.products.WithID(FULL_VERSION_NAME);
			// For a non-consumable, a receipt means the product is owned, including past purchases
			// known after initialisation.
			_hasFullVersion = product.hasReceipt;

			Debug.Log("HAS FULL VERSION on init: " + _hasFullVersion);
		}
	}

	/// <summary>
	/// Unity IAP success callback. The order matters: m_Controller must be set before
	/// CheckHasFullVersion, and that check must run before the weapon lock reads HasFullVersion.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		Debug.Log("Available items:");
		LogOutput.LogAdd("Available items:");
		foreach (var item in controller.products.all) {
			if (item.availableToPurchase) {
				string logStr = string.Join(" - ",
					new[] {
						item.metadata.localizedTitle,
						item.metadata.localizedDescription,
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString,
						item.transactionID,
						item.receipt
					});
				Debug.Log (logStr);
				LogOutput.LogAdd(logStr);
			}
		}

		CheckHasFullVersion();
		// Any exception from locking is caught and logged, so initialisation still completes.
		try {
			if (!HasFullVersion()) {
				LockWeaponForMobile.Lock(true);
			}
			else
			{
				LockWeaponForMobile.Lock(false);
			}
		} catch {
			Debug.Log("error error");
		}
	}

	/// <summary>
	/// Every delivered purchase is treated as the full version, since it is the only product added.
	/// Returning Complete tells Unity IAP the transaction is finished and need not be delivered
	/// again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);
		
		m_LastTransationID = e.purchasedProduct.transactionID;
		m_LastReceipt = e.purchasedProduct.receipt;
		
		m_PurchaseInProgress = false;

		// Saved first, so HasFullVersion is true from now on whatever the receipt says.
		// Game.instance may be null, and then no game code is notified.
		GameSave.SaveBoughtFullVersion();
		CheckHasFullVersion();
		Game game = Game.instance;
		if (game != null)
			game.CompletePurchase();

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		LogOutput.LogAdd ("Purchase failed: " + item.definition.id);

		m_PurchaseInProgress = false;
	}

	/// <summary>
	/// After this failure m_Controller stays null, so purchases stay disabled and ownership falls
	/// back to the saved flag.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.LogError("Billing failed to initialize!");
		LogOutput.LogAdd("Billing failed to initialize!");
		switch (error) {
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			LogOutput.LogAdd("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("Billing disabled!");
			LogOutput.LogAdd("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			Debug.Log("No products available for purchase!");
			LogOutput.LogAdd("No products available for purchase!");
			break;
		}
	}

	/// <summary>
	/// Persistence is applied before the duplicate check; a later copy keeps its object but never
	/// initialises the store.
	/// </summary>
	public void Awake() {
		DontDestroyOnLoad(transform.gameObject);
		if (_instance != null) {
			return;
		}
		_instance = this;

		var ps = StandardPurchasingModule.Instance();
		// Picks the fake store's standard dialog, used when no real store is present, such as in
		// the editor.
		ps.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		var builder = ConfigurationBuilder.Instance(ps);
		builder.Configure<IGooglePlayConfiguration> ().SetPublicKey ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && ps.androidStore == AndroidStore.GooglePlay;

		// One logical ID maps to a different store-specific ID for the Apple store and for Google
		// Play.
		builder.AddProduct (FULL_VERSION_NAME, ProductType.NonConsumable, new IDs {
			{ FULL_VERSION_ID_IOS, AppleAppStore.Name },
			{ FULL_VERSION_ID_ANDROID, GooglePlay.Name }
		});
		
		UnityPurchasing.Initialize (this, builder);
	}

	private void OnTransactionsRestored(bool success) {
		Debug.Log("Transactions restored.");
	}

	private void OnDeferred(Product item) {
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
	
	public void RegisterSucceeded(string cmUserName) {
		Debug.Log("RegisterSucceeded: cmUserName = " + cmUserName);
		m_CloudMoolahUserName = cmUserName;
	}
	
	public void RegisterFailed(FastRegisterError error, string errorMessage) {
		Debug.Log("RegisterFailed: error = " + error + ", errorMessage = " + errorMessage);
	}

	/// <summary>
	/// Restoring needs the Apple extension, which OnInitialized fetches along with the controller.
	/// </summary>
	private bool IsInitialized() {
		return m_Controller != null && m_AppleExtensions != null;
	}
	
	// Call this function to restore purchases, such as when the user has re-installed the App.
	// This function is required for Apple App Store. Google Play will automatically restore purchases
	// whenever Google Play Billing Initialized.
	public void RestorePurchases() {
		if (!IsInitialized()) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			LogOutput.LogAdd("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// Restoring runs only on Apple platforms. Restored products arrive through
		// ProcessPurchase, so this callback only logs the result.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log("RestorePurchases started ...");
			LogOutput.LogAdd("RestorePurchases started ...");
			
			m_AppleExtensions.RestoreTransactions((bool result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				LogOutput.LogAdd("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			LogOutput.LogAdd("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
}
