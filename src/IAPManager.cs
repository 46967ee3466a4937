using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
/// <summary>
/// Implements IStoreListener so Unity Purchasing reports initialization and purchase results back
/// to this instance.
/// </summary>
public class IAPManager : MonoSingleton<IAPManager>, IStoreListener
{
    //Consumable = 소모품: 여러 번 재구매할 수 있는 항목입니다(예: 게임 내 구매, 마우스 추적 센서의 신규 배터리).
    //Non-Consumable = 비소모품: 한번 재구매 할 수 있는 항목입니다(예: 광고 제거, DLC기능).
    //Subscription = 구독 항목입니다(예: 정기 구독 서비스).

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Both references are static and are set together in OnInitialized. IsInitialized requires
    /// both of them.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Google Play Store-specific product identifier(광고제거).
    public const string kProductGoogleIDNoADs = "no_ads";
    // Google Play Store-specific product identifier(젬 상품).
    public const string kProductGoogleIDTestGem = "test_gem";

    //IOS Product ID
    public const string kProductAppleIDNoADs = "noads";

    /// <summary>
    /// Initialization starts only while no controller has been stored. InitializePurchasing also
    /// returns early once both references exist.
    /// </summary>
    private void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    /// <summary>
    /// Only no_ads is registered, as a non-consumable bound to the Google Play store. The result
    /// arrives asynchronously in OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductGoogleIDNoADs, ProductType.NonConsumable, new IDs { { kProductGoogleIDNoADs, GooglePlay.Name } });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()  //구매 시스템 초기화
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //소모품 상품 구매 버튼 이벤트에 할당
    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }

    //일반 상품 구매 버튼 이벤트에 할당
    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    //구독류 상품 구매 버튼 이벤트에 할당
    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    //?구매 버튼 이벤트에 할당
    public void TestInAppGem()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductGoogleIDNoADs);
    }
    /// <summary>
    /// Does nothing when purchasing is not initialized, when WithID finds no product for the ID, or
    /// when the product is not available. Otherwise the outcome arrives later through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
            }
        }
        // Otherwise ...
        else
        {
        }
    }


    /// <summary>
    /// Restoring runs only on iPhone and macOS players. Restored items are delivered again through
    /// ProcessPurchase. On any other platform this call does nothing.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // RestoreTransactions asynchronous가 콜백으로 반환한다
            apple.RestoreTransactions((result) =>
            {
            
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
            });
        }
        // Otherwise ...
        else
        {
         
        }
    }

#region IStoreListener
    //구매 시스템의 초기화가 완료되면 제일 먼저 실행
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
   
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
    //구매 시스템 초기화 실패
    public void OnInitializeFailed(InitializationFailureReason error)
    {
   
    }

    //일정 상품이 구매가 완료되었을때 실행됨
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)   //상품 구매
    {
  
        // Dispatches on the product ID. The Apple and Google no-ads IDs share one case.
        switch (args.purchasedProduct.definition.id)
        {
            //구매시 젬 추가
            case kProductGoogleIDTestGem:
                {
                    // Adds whatever AddingGem holds on InGameManager at the moment the purchase is
                    // processed.
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.COIN, MonoSingleton<InGameManager>.instance.AddingGem);
                }break;


            //구매시 광고 제거
            case kProductAppleIDNoADs:
            case kProductGoogleIDNoADs:
                {
                    // When ads are already removed, nothing is saved. A repeated or restored
                    // no-ads purchase therefore writes nothing.
                    if(MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs)
                    {

                    }
                    else
                    {
                        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ADS, 1);
                    }
                }break;
            // Unknown IDs grant nothing, yet still fall through to Complete.
            default:
                {
                }break;
        }
    
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    //상품 구매 실패
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
        if (!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            // The failure reason is not inspected. Only the connection check runs, and the UI
            // prompt appears when there is no internet.
            MonoSingleton<UIManager>.instance.CheckInternet();
        }
    }
#endregion

}
