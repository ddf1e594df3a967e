/*
 * Wraps Unity IAP for a table of 22 consumable products. Awake fills the product ID table, and
 * Start registers every entry with the purchasing system unless a controller is already held in
 * the static fields. OnInitialized stores the controller and extension provider, and the other
 * methods check them before use. A purchase starts in OnPoint1–7, OnAnimalBuy or OnBuySlot, which
 * record the chosen index and ID in selectNum and selectStr before calling BuyProductID. The store
 * answers asynchronously through ProcessPurchase or OnPurchaseFailed, and ProcessPurchase uses the
 * recorded index to hand the reward to PointShopManager, CreateSceneIap or LobbyIap.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so it outlives scene changes; it stays null until OnInitialized runs, which is what
    /// both Start and IsInitialized test.
    /// </summary>
    private static IStoreController	m_StoreController; 	// The Unity Purchasing system.
    private static IExtensionProvider		m_StoreExtensionProvider;	// The store-specific Purchasing subsystems.

    /// <summary>
    /// OnSetPrice fills this with localized prices in the same order as kProductIDConsumable, so
    /// only the first 22 of the 25 entries are ever written.
    /// </summary>
    public string[] priceLabels = new string[25];
    /// <summary>
    /// ProcessPurchase relies on this index layout: 0–6 go to PointShopManager, 7–19 go to
    /// CreateSceneIap, and 20–21 go to LobbyIap.
    /// </summary>
    private static string[] kProductIDConsumable = new string[22];
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";
    private static string kProductNameAppleConsumable 		= "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameAppleNonConsumable 	= "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription 	= "com.unity3d.test.services.purchasing.subscription";
    private static string kProductNameGooglePlayConsumable 		= "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameGooglePlayNonConsumable 	= "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription 	= "com.unity3d.test.services.purchasing.subscription";

    /// <summary>
    /// selectStr and selectNum together record the pending purchase. ProcessPurchase only rewards a
    /// product whose ID equals selectStr, so both must be set before BuyProductID is called.
    /// </summary>
    public string selectStr;
    public static IAPManager instance;
    private int selectNum;
    private static Action<bool> dv;

    void Awake()
    {
        instance = this;
        // Keeps this object, which is the listener passed to UnityPurchasing.Initialize, alive
        // across scene loads so store callbacks still have a receiver.
        DontDestroyOnLoad(gameObject);

        // The IDs are assigned here rather than in the field initializer, so InitializePurchasing
        // and every buy method depend on Awake having run first; Start always follows Awake, which
        // meets that order.
        kProductIDConsumable[0] = "wildanimalsonline20000";
        kProductIDConsumable[1] = "wildanimalsonline42000";
        kProductIDConsumable[2] = "wildanimalsonline90400";
        kProductIDConsumable[3] = "wildanimalsonline189000";
        kProductIDConsumable[4] = "wildanimalsonline347500";
        kProductIDConsumable[5] = "wildanimalsonline825000";
        kProductIDConsumable[6] = "wildanimalsonline1870000";
        kProductIDConsumable[7] = "wildanimalsonline_buffalo";
        kProductIDConsumable[8] = "wildanimalsonline_moose";
        kProductIDConsumable[9] = "wildanimalsonline_giraffe";
        kProductIDConsumable[10] = "wildanimalsonline_gorilla";
        kProductIDConsumable[11] = "wildanimalsonline_rhino";
        kProductIDConsumable[12] = "wildanimalsonline_elephant";
        kProductIDConsumable[13] = "wildanimalsonline_cheetah";
        kProductIDConsumable[14] = "wildanimalsonline_crocodile";
        kProductIDConsumable[15] = "wildanimalsonline_bear";
        kProductIDConsumable[16] = "wildanimalsonline_lion";
        kProductIDConsumable[17] = "wildanimalsonline_tiger";
        kProductIDConsumable[18] = "wildanimalsonline_boar";
        kProductIDConsumable[19] = "wildanimalsonline_hippo";
        kProductIDConsumable[20] = "wildanimalsonline_slot1";
        kProductIDConsumable[21] = "wildanimalsonline_slot2";
    }

    void Start() 
    {
        // The controller is static, so any later IAPManager instance skips re-initializing once
        // the store is already set up.
        if (m_StoreController == null) {
            InitializePurchasing();		
        }
    }

    /// <summary>
    /// This must only run after OnInitialized, because it reads m_StoreController directly and
    /// expects every ID to exist in the product list. It copies each product's localizedPriceString
    /// into priceLabels at the matching index.
    /// </summary>
    public void OnSetPrice()
    {
        for(int i = 0; i < kProductIDConsumable.Length; i++)
        {
            priceLabels[i] = m_StoreController.products.WithID(kProductIDConsumable[i]).metadata.localizedPriceString;
        }
    }

    public void InitializePurchasing() {

        // Guards against registering the products a second time once the controller and extensions
        // are stored.
        if (IsInitialized()) {
            return;
        }
        var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

        // Every ID is registered as Consumable, so the store allows buying the same product
        // repeatedly and ProcessPurchase grants the reward each time.
        builder.AddProduct(kProductIDConsumable[0], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[1], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[2], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[3], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[4], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[5], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[6], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[7], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[8], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[9], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[10], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[11], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[12], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[13], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[14], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[15], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[16], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[17], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[18], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[19], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[20], ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable[21], ProductType.Consumable);

        // The result is asynchronous: it arrives later in OnInitialized or OnInitializeFailed on
        // this object.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Returns true only after OnInitialized has stored both objects; buy and restore calls are
    /// refused until then.
    /// </summary>
    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable() {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable[0]);
    }

    public void BuyNonConsumable() {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription() {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        try{
            if (IsInitialized ()) {

                // WithID returns null for an ID that was not registered with the builder, and the
                // null check sends that case to the failure log.
                Product product = m_StoreController.products.WithID (productId);

                if (product != null && product.availableToPurchase) {

                    Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
                    // This only starts the transaction; the reward is granted later in
                    // ProcessPurchase, and a cancel or error arrives in OnPurchaseFailed.
                    m_StoreController.InitiatePurchase (product);
                } else {
                    Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } else {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }catch (Exception e) {
            // Exceptions are only logged; selectNum and selectStr keep the values the caller set.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer) {
            // Restore is only attempted on iOS and macOS players. Restored transactions come back
            // through ProcessPurchase like new ones.
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
                // are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Storing both objects makes IsInitialized true, which enables BuyProductID,
        // RestorePurchases and OnSetPrice.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The failure is only logged and not retried here, so m_StoreController stays null until
        // InitializePurchasing runs again.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The purchased ID is matched against the one recorded by the last buy call, so a purchase
        // of any other ID, including a restored one, gets no reward here. For example,
        // OnBuySlot(21) sets selectNum to 21 and selectStr to ID 21. When that ID comes back,
        // neither the ≤6 test nor the ≤19 test holds, so LobbyIap.onPurchased runs.
        if (String.Equals (args.purchasedProduct.definition.id, selectStr, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

           // Any rewarded purchase also sets the IsNoADS flag in the encrypted prefs, whichever
           // product it was.
           ObscuredPrefs.SetBool("IsNoADS",true);
                   
            if (selectNum <= 6)
            {
                // Indices 0–6 are passed straight through to SetPoint.
                PointShopManager.instance.SetPoint(selectNum);
            }
            else if (selectNum <= 19)
            {
                // The receiver is the static instance set in that screen's Awake, so the screen
                // that started the purchase must still be loaded when the store answers.
                CreateSceneIap.instance.onPurchased();
            }
            else
            {
                LobbyIap.instance.onPurchased();
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned on every path, so the store treats each transaction as finished
        // even when no reward was given.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        // Logs the store-specific ID only; selectNum and selectStr are left as they were.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// OnPoint1 to OnPoint7 each buy one fixed index, 0 to 6, and the reward goes to
    /// PointShopManager.SetPoint with that index.
    /// </summary>
    public void OnPoint1()
    {
        selectNum = 0;
        selectStr = kProductIDConsumable[0];
        BuyProductID(kProductIDConsumable[0]);
    }

    public void OnPoint2()
    {
        selectNum = 1;
        selectStr = kProductIDConsumable[1];
        BuyProductID(kProductIDConsumable[1]);
    }

    public void OnPoint3()
    {
        selectNum = 2;
        selectStr = kProductIDConsumable[2];
        BuyProductID(kProductIDConsumable[2]);
    }

    public void OnPoint4()
    {
        selectNum = 3;
        selectStr = kProductIDConsumable[3];
        BuyProductID(kProductIDConsumable[3]);
    }

    public void OnPoint5()
    {
        selectNum = 4;
        selectStr = kProductIDConsumable[4];
        BuyProductID(kProductIDConsumable[4]);
    }

    public void OnPoint6()
    {
        selectNum = 5;
        selectStr = kProductIDConsumable[5];
        BuyProductID(kProductIDConsumable[5]);
    }

    public void OnPoint7()
    {
        selectNum = 6;
        selectStr = kProductIDConsumable[6];
        BuyProductID(kProductIDConsumable[6]);
    }

    /// <summary>
    /// The index must be within 0–21 or the array access throws; an index of 7–19 sends the reward
    /// to CreateSceneIap.
    /// </summary>
    public void OnAnimalBuy(int index)
    {
        selectNum = index;
        selectStr = kProductIDConsumable[index];
        BuyProductID(kProductIDConsumable[index]);
    }

    /// <summary>
    /// LobbyIap calls this with the slot already offset by 20, so 20 and 21 are the values that
    /// route the reward back to LobbyIap.
    /// </summary>
    public void OnBuySlot(int index)
    {
        selectNum = index;
        selectStr = kProductIDConsumable[index];
        BuyProductID(kProductIDConsumable[index]);
    }
}
