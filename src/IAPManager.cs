using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;
using Firebase.Analytics;

public class IAPManager : MonoBehaviour, IStoreListener
{
    // Unity IAP objects 
    public static IStoreController m_StoreController;
    /// <summary>
    /// Static together with m_StoreController, so the store setup outlives this component and any
    /// scene reload.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.


    public static string PACK1 = "pack1_id"; // 1000 monedas y 15 gemas
    public static string PACK2 = "pack2_id"; //El siguiente pack, 2000 monedas, 30 Gemas
    public static string PACK3 = "pack3_id"; //El siguiente pack, 5,000 monedas; 60 gemas
    public static string PACK4 = "pack4_id"; //El siguiente pack, 8,000 + 1,000 monedas; 90 gemas
    public static string PACK5 = "pack5_id"; //El siguiente pack, 12,000 monedas; 200 gemas
    public static string PACK6 = "pack6_id"; //El siguiente pack, 20,000 + 5,000 monedas; 400 gemas
    public static string PACK7 = "pack7_id"; //El siguiente pack, 50,000 monedas; 800 gemas
    public static string POWERUP1 = "powerup1_id"; //El primer Power Up, nos da 1 comida extra de ballena, le dan V.V.I.P
    public static string POWERUP2 = "powerup2_id"; //El siguiente Power Up es dar 2 bonus de gemas, le dan V.V.I.P
    public static string POWERUP3 = "powerup3_id"; //El siguiente Power Up es que tenga 25% de oportunidad de obtener una comida ultra rara, le dan V.V.I.P
    public static string POWERUP4 = "powerup4_id"; //El siguiente Power Up es que todos los gatos capturen un pescado imposible, le dan V.V.I.P
    public static string POWERUP5 = "powerup5_id"; //El siguiente Power Up es que solo oprimas el boton una vez y se lance la caña de forma infinita, le dan V.V.I.P
    public static string POWERUP6 = "powerup6_id"; //El siguiente Power Up es que se active la oportunidad de pescar un pescado de plastico, le dan V.V.I.P
    public static string POWERUP7 = "powerup7_id"; //El siguiente Power Up es que hace los gatos tienen 25% de oportunidad de pescar un pez grande, le dan V.V.I.P
    public static string POWERUP8 = "powerup8_id"; //El siguiente Power Up es que hace los gatos tienen 10% de oportunidad de pescar un tesoro, le dan V.V.I.P
    public static string POWERUP10 = "powerup10_id"; //El siguiente Power Up es que el juego no de mas anuncios
    public static string PROMO1 = "promo1_id";
    public static string PROMO2 = "promo2_id";
    public static string PROMO3 = "promo3_id";
    public static string PROMO4 = "promo4_id";
    public static string PROMO5 = "promo5_id";

    //Banners
    public GameObject storeButton; //Boton que tengo que activar para poder consumir las funciones del sistema
    public GameObject storeBanner; //Parte de la tienda que es aparte de PowerUps, Rod y Line
    public GameObject gearBanner; //El banner de ROD y LINE
    public GameObject powerUpsBanner; //Parte de la tienda de PowerUps

    //gamelogic
    public GameLogic gameLogic;

    //Para obtener el logro de ser VIP
    public AchievementButton catUnlocked;
    public AchievementButton gearUnlocked;

    //Promo Button junto con su banner complemento
    public PromoButton promoButton;
    public CancelPromos cancelPromo;
    public CancelPowerUps cancelPowerUps;

    public EasyFontTextMesh becomeVipText;
    public EasyFontTextMesh becomeVipText2;

    //PowerUps
    public PowerUpButton powerUp1;
    public PowerUpButton powerUp2;
    public PowerUpButton powerUp3;
    public PowerUpButton powerUp4;
    public PowerUpButton powerUp5;
    public PowerUpButton powerUp6;
    public PowerUpButton powerUp7;
    public PowerUpButton powerUp8;
    public PowerUpButton powerUp10;

    //Rod y Line
    public RodButton[] rodButtons;
    public LineButton[] lineButtons;

    //Variable privadas
    [HideInInspector] public int possibleFish;
    /// <summary>
    /// These lists are filled in Awake and shrink as power-ups assign entries. They are refilled
    /// only by the Check methods.
    /// </summary>
    [HideInInspector] public List<int> noCaughtFishes; //Tienes que agregarle a la lista el int de los pescados que no se han atrapado, para poder hacer el random, esto para poder
    [HideInInspector] public List<int> noCaughtTreasures; //Tienes que agregarle a la lista el int de los pescados que no se han atrapado, para poder hacer el random, esto para poder
    [HideInInspector] public List<int> noBigFishes; //Tienes que agregarle a la lista el int de los pescados gigantes que no se han atrapado, para poder hacer el random, esto para poder
    
    void Awake() 
    {
        // Set first so other scripts can reach this object through Instance. A later Awake on
        // another copy replaces it.
        Instance = this; //To IAPManager instance
        // Must run before the Check methods below, which read FishNumbers and Treasures through
        // EncryptedPlayerPrefs.
        EncryptedPlayerPrefs.Init();
        Application.targetFrameRate = 60;
        CheckNoCaughtFish();
        CheckNoBigFishes();
        CheckNoCaughtTreasures();
        // Keeps this object across scene loads. m_StoreController is static, so a later Awake
        // skips initialization once the store is ready.
        DontDestroyOnLoad(gameObject);
        // If what store its already set, we retrieve in the store controller.
        if (m_StoreController == null) 
        { 
            // If we havent got the store controller, we initialize doing UnityPurchasing.Initializa with IStoreController
            InitializePurchasing(); 
        }
        // First-run seeding is keyed on the plain PlayerPrefs key PowerUp1. All nine power-up
        // values are written together so none is read unset.
        if (!PlayerPrefs.HasKey("PowerUp1"))
        {
            EncryptedPlayerPrefs.SetInt("PowerUp1", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp2", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp3", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp4", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp5", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp6", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp7", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp8", 0);
            EncryptedPlayerPrefs.SetInt("PowerUp10", 0);
        }
        
        // The analytics counter lives in plain PlayerPrefs, unlike the encrypted game values.
        if (!PlayerPrefs.HasKey("PurchasedAnalytics"))
        {
            PlayerPrefs.SetInt("PurchasedAnalytics", 0);
        }
    }


    public static IAPManager Instance { get; set; } // This is for the Singleton

    /// <summary>
    /// Builds the list of fish indices whose digit in FishNumbers is 0. Example: "0120" gives [0,
    /// 3]. An empty string gives an empty list, and non-digit characters yield -1 and are skipped.
    /// </summary>
    public void CheckNoCaughtFish()
    {
        //Abrir el PlayerPrefs del numero de peces reales que se fueron atrapando
        noCaughtFishes = new List<int>();
        char[] noFishes = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        for (int i = 0; i < noFishes.Length; i++)
        {
            if ((int)char.GetNumericValue(noFishes[i]) == 0)
            {
                noCaughtFishes.Add(i);
            }
        }
    }

    /// <summary>
    /// Collects indices whose digit is 1 or 2. Example: "0123" gives [1, 2]. PowerUp7 draws from
    /// this list.
    /// </summary>
    public void CheckNoBigFishes()
    {
        noBigFishes = new List<int>();
        char[] noFishes = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        for (int i = 0; i < noFishes.Length; i++)
        {
            if ((int)char.GetNumericValue(noFishes[i]) == 1 || (int)char.GetNumericValue(noFishes[i]) == 2)
            {
                noBigFishes.Add(i);
            }
        }
    }

    /// <summary>
    /// Same rule as CheckNoCaughtFish, applied to the Treasures string.
    /// </summary>
    public void CheckNoCaughtTreasures()
    {
        noCaughtTreasures = new List<int>();
        char[] noFishes = EncryptedPlayerPrefs.GetString("Treasures").ToCharArray();
        for (int i = 0; i < noFishes.Length; i++)
        {
            if ((int)char.GetNumericValue(noFishes[i]) == 0)
            {
                noCaughtTreasures.Add(i);
            }
        }
    }
    void OnCurrencyBalanceChanged()
    {
        EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    #region <<<INITIALIZING CHECKBOARD. (FROM UNITY CHECKOUT) >>>

    /// <summary>
    /// Safe to call again, because it returns once both store references are set. The product ids
    /// and types must match the ones defined on each store dashboard.
    /// </summary>
    public void InitializePurchasing() 
    {
        // If we have all of the parameters initialized.
        if (IsInitialized()) { return; }
        // create instance of ConfigurationBuilder with IPurchasingModule to use.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // building products through their id's.
        builder.AddProduct(PACK1, ProductType.Consumable);
        builder.AddProduct(PACK2, ProductType.Consumable);
        builder.AddProduct(PACK3, ProductType.Consumable);
        builder.AddProduct(PACK4, ProductType.Consumable);
        builder.AddProduct(PACK5, ProductType.Consumable);
        builder.AddProduct(PACK6, ProductType.Consumable);
        builder.AddProduct(PACK7, ProductType.Consumable);
        
        builder.AddProduct(POWERUP1, ProductType.Consumable);
        // Power-ups 2 to 6 are non-consumable. These are the ones a restore can deliver again
        // through ProcessPurchase; the rest are consumable.
        builder.AddProduct(POWERUP2, ProductType.NonConsumable);
        builder.AddProduct(POWERUP3, ProductType.NonConsumable);
        builder.AddProduct(POWERUP4, ProductType.NonConsumable);    
        builder.AddProduct(POWERUP5, ProductType.NonConsumable);
        builder.AddProduct(POWERUP6, ProductType.NonConsumable);
        builder.AddProduct(POWERUP7, ProductType.Consumable);
        builder.AddProduct(POWERUP8, ProductType.Consumable);
        builder.AddProduct(POWERUP10, ProductType.Consumable);
        
        builder.AddProduct(PROMO1, ProductType.Consumable);
        builder.AddProduct(PROMO2, ProductType.Consumable);
        builder.AddProduct(PROMO3, ProductType.Consumable);
        builder.AddProduct(PROMO4, ProductType.Consumable);
        builder.AddProduct(PROMO5, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set only in OnInitialized. Until that callback arrives, buying and
    /// restoring only log a failure.
    /// </summary>
    private bool IsInitialized() 
    {
        // Only one IAPManager can exists for all this methods for FROM UNITY PURCHASING SYSTEM
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    #endregion

    #region <<<BUY CONSUMABLE. (RESTORE PURCHASING) >>>

    /// <summary>
    /// Buys the consumable. Take just the Id of the product and search in the Product Identifiers.
    /// </summary>
    /// <param name="consumableId">Consumable identifier.</param>
    public void BuyConsumable(string consumableId) 
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(consumableId);
    }

    /// <summary>
    /// An unknown id, an unavailable product or an uninitialized store only produces a log line. No
    /// failure callback reaches the caller.
    /// </summary>
    void BuyProductID(string productId) 
    {
        // If we have gone throught in the purchasing process.
        if (IsInitialized()) 
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the product exists and is available for purchasing:
            if (product != null && product.availableToPurchase) 
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // asyncronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else 
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available forpurchase");
            }
        }
        // Otherwise ...
        else 
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases() 
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) 
        {
            // ... report the situation and stop restoring.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Returns before the platform check, so a restore requested before initialization
            // never reaches the store.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
         
        {
            // Begin the asynchronous process of restoring purchases. The result comes back in the Action<bool> lambda.
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the restoring and return the result to console.
            apple.RestoreTransactions(result => 
            {
                Debug.Log("RestorePurchases continuing: " + result + ". ifno further messages, no purchases available to restore.");
            });
             
        }
        // Otherwise ...
        else 
        {
            // We aren't running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    #endregion

    /// <summary>
    /// Called asynchronously after UnityPurchasing.Initialize. Storing these references is what
    /// makes IsInitialized return true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null, so a later InitializePurchasing call or a new instance's Awake
    /// tries again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) 
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every path returns Complete, including unrecognized products. The store therefore treats
    /// each purchase as delivered as soon as this returns, and all grants must be written before
    /// the return.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PACK1, StringComparison.Ordinal))
        {
            Debug.Log("bought 1000 coins and 15 jewels");
            //Firebase Analytics, this log if it was purchased the Pack1-ID
            PlayerPrefs.SetInt("Pack1_Purchased", PlayerPrefs.GetInt("Pack1_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack1_Purchased", "purchases", PlayerPrefs.GetInt("Pack1_Purchased"));
            FacebookEvents.LogEvent("Pack1_Purchased", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            // VIP points accumulate toward 2000 across packs, promos and power-ups. The text shows
            // the points still missing, for example 1950 points shows 50.
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 25);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 1000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 15);
            becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            // The particle origin is the pack's child under storeBanner, indices 2 to 8 in pack
            // order. The hierarchy must keep that child order.
            CoinParticle.particlePosition = storeBanner.transform.GetChild(2).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(10, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK2, StringComparison.Ordinal))
        {
            Debug.Log("bought 2000 coins and 30 jewels");
            //Firebase Analytics, this log if it was purchased the Pack2-ID
            PlayerPrefs.SetInt("Pack2_Purchased", PlayerPrefs.GetInt("Pack2_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack2_Purchased", "purchases", PlayerPrefs.GetInt("Pack2_Purchased"));
            FacebookEvents.LogEvent("Pack2_Purchased", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 50);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 2000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 30);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(3).position;
            becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(15, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK3, StringComparison.Ordinal))
        {
            Debug.Log("bought 5000 coins and 60 jewels");
            //Firebase Analytics, this log if it was purchased the Pack3-ID
            PlayerPrefs.SetInt("Pack3_Purchased", PlayerPrefs.GetInt("Pack3_Purchased") + 1);
            FacebookEvents.LogEvent("Pack3_Purchased", "purchases", 1);
            FirebaseAnalytics.LogEvent("Pack3_Purchased", "purchases", PlayerPrefs.GetInt("Pack3_Purchased"));
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 100);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 5000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 60);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(4).position;
            // At 2000 or more, the text switches to the member label instead of a remaining count.
            if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            {
                becomeVipText.Text = LocalizationText.GetText("VIPMember");
            }
            else
            {
                becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            }
            
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(20, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK4, StringComparison.Ordinal))
        {
            Debug.Log("bought 9000 coins and 90 jewels");
            //Firebase Analytics, this log if it was purchased the Pack4-ID
            PlayerPrefs.SetInt("Pack4_Purchased", PlayerPrefs.GetInt("Pack4_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack4_Purchased", "purchases", PlayerPrefs.GetInt("Pack4_Purchased"));
            FacebookEvents.LogEvent("Pack4_Purchased", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 200);
            // 9000 coins, the 8000 + 1000 of the pack description.
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 9000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 90);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(5).position;
            if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            {
                becomeVipText.Text = LocalizationText.GetText("VIPMember");
            }
            else
            {
                becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            }
            
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(25, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK5, StringComparison.Ordinal))
        {
            Debug.Log("bought 12000 coins and 200 jewels");
            //Firebase Analytics, this log if it was purchased the Pack5-ID
            PlayerPrefs.SetInt("Pack5_Purchased", PlayerPrefs.GetInt("Pack5_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack5_Purchased", "purchases", PlayerPrefs.GetInt("Pack5_Purchased"));
            FacebookEvents.LogEvent("Pack5_Purchased", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 400);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 12000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 200);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(6).position;
            if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            {
                becomeVipText.Text = LocalizationText.GetText("VIPMember");
            }
            else
            {
                becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            }
            
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(30, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK6, StringComparison.Ordinal))
        {
            Debug.Log("bought 25000 coins and 400 jewels");
            //Firebase Analytics, this log if it was purchased the Pack6-ID
            PlayerPrefs.SetInt("Pack6_Purchased", PlayerPrefs.GetInt("Pack6_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack6_Purchased", "purchases", PlayerPrefs.GetInt("Pack6_Purchased"));
            FacebookEvents.LogEvent("Pack6_Purchased", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 800);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 25000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 400);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(7).position;
            if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            {
                becomeVipText.Text = LocalizationText.GetText("VIPMember");
            }
            else
            {
                becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            }
            
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(35, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PACK7, StringComparison.Ordinal))
        {
            Debug.Log("bought 50000 coins and 800 jewels");
            //Firebase Analytics, this log if it was purchased the Pack7-ID
            PlayerPrefs.SetInt("Pack7_Purchased", PlayerPrefs.GetInt("Pack7_Purchased") + 1);
            FirebaseAnalytics.LogEvent("Pack7_Purchased", "purchases", PlayerPrefs.GetInt("Pack7_Purchased"));
            FacebookEvents.LogEvent("Pack7_Purchased", "purchases", 1); 
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 1500);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 50000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 800);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            {
                becomeVipText.Text = LocalizationText.GetText("VIPMember");
            }
            else
            {
                becomeVipText.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            }
            
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PROMO1, StringComparison.Ordinal))
        {
            Debug.Log("Compro la Promo 1, 2500 monedas, 25 gemas, 25 carnadas normales y a marchello");
            //Firebase Analytics, this log if it was purchased the promo1
            PlayerPrefs.SetInt("StarterPack", PlayerPrefs.GetInt("StarterPack") + 1);
            FirebaseAnalytics.LogEvent("StarterPack", "purchases", PlayerPrefs.GetInt("StarterPack"));
            FacebookEvents.LogEvent("StarterPack", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 2500);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 25);
            EncryptedPlayerPrefs.SetInt("BaitQuantity0", EncryptedPlayerPrefs.GetInt("BaitQuantity0") + 25);
            // Unlocks only the first locked cat among indices 2 to 9, then stops. If all are
            // owned, no cat and no CatCollection step is granted.
            for (int i = 2; i < 10; i++)
            {
                if(EncryptedPlayerPrefs.GetInt("CatCharacter" + i) == 0)
                {
                    EncryptedPlayerPrefs.SetInt("CatCharacter" + i, 1);
                    EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
                    break;
                }
            }
            // Percentage sent to the game service, for example 4 collected out of 8 steps gives
            // 50. Both operands are cast to double so the division is not truncated.
            double percentageAchievCats = (double)EncryptedPlayerPrefs.GetInt("CatCollection") / (double)NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("Now the whole gang is complete!") * 100;
            NPBinding.GameServices.ReportProgressWithGlobalID("Now the whole gang is complete!", percentageAchievCats, (success, error) =>
            {
                if (success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            // Records the purchase time on the promo button; every promo branch does this.
            promoButton.changeDay = DateTime.Now;
            // This is the encrypted StarterPack value, set to 1 as a flag. It is separate from the
            // plain PlayerPrefs counter of the same name used for analytics above.
            EncryptedPlayerPrefs.SetInt("StarterPack", 1);
            // PROMO1 always starts the banner coroutine. The other promos do so only when the
            // banner's grandparent object is active.
            cancelPromo.StartCoroutine(cancelPromo.DeactivateBanner());
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PROMO2, StringComparison.Ordinal))
        {
            Debug.Log("Compro la Promo 2, 2000 monedas y 30 gemas");
            //Firebase Analytics, this log if it was purchased the promo2
            PlayerPrefs.SetInt("Promo2", PlayerPrefs.GetInt("Promo2") + 1);
            FirebaseAnalytics.LogEvent("Promo2", "purchases", PlayerPrefs.GetInt("Promo2"));
            FacebookEvents.LogEvent("Promo2", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 50);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 2000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 30);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            promoButton.changeDay = DateTime.Now;
            if (cancelPromo.transform.parent.parent.gameObject.activeSelf)
            {
                cancelPromo.StartCoroutine(cancelPromo.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PROMO3, StringComparison.Ordinal))
        {
            Debug.Log("Compro la Promo 3, 5000 monedas y 60 gemas");
            //Firebase Analytics, this log if it was purchased the promo3
            PlayerPrefs.SetInt("Promo3", PlayerPrefs.GetInt("Promo3") + 1);
            FacebookEvents.LogEvent("Promo3", "purchases", 1);
            FirebaseAnalytics.LogEvent("Promo3", "purchases", PlayerPrefs.GetInt("Promo3"));
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 100);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 5000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 60);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            promoButton.changeDay = DateTime.Now;
            if (cancelPromo.transform.parent.parent.gameObject.activeSelf)
            {
                cancelPromo.StartCoroutine(cancelPromo.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PROMO4, StringComparison.Ordinal))
        {
            Debug.Log("Compro la Promo 4, 50000 monedas y 800 gemas");
            //Firebase Analytics, this log if it was purchased the promo4
            PlayerPrefs.SetInt("Promo4", PlayerPrefs.GetInt("Promo4") + 1);
            FirebaseAnalytics.LogEvent("Promo4", "purchases", PlayerPrefs.GetInt("Promo4"));
            FacebookEvents.LogEvent("Promo4", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 1500);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 50000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 800);
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            promoButton.changeDay = DateTime.Now;
            if (cancelPromo.transform.parent.parent.gameObject.activeSelf)
            {
                cancelPromo.StartCoroutine(cancelPromo.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PROMO5, StringComparison.Ordinal))
        {
            Debug.Log("Compro la Promo 5, 3,000 Monedas, 30 Gemas, 10 carnadas de cada tipo");
            //Firebase Analytics, this log if it was purchased the promo5
            PlayerPrefs.SetInt("Promo5", PlayerPrefs.GetInt("Promo5") + 1);
            FirebaseAnalytics.LogEvent("Promo5", "purchases", PlayerPrefs.GetInt("Promo5"));
            FacebookEvents.LogEvent("Promo5", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 50);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 3000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 30);
            // Adds 10 to each of BaitQuantity0 through BaitQuantity6.
            for (int i = 0; i < 7; i++)
            {
                EncryptedPlayerPrefs.SetInt("BaitQuantity" + i, EncryptedPlayerPrefs.GetInt("BaitQuantity" + i) + 10);
            }
            CoinParticle.particlePosition = storeBanner.transform.GetChild(8).position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(40, 2);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            EncryptedPlayerPrefs.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
            promoButton.changeDay = DateTime.Now;
            if (cancelPromo.transform.parent.parent.gameObject.activeSelf)
            {
                cancelPromo.StartCoroutine(cancelPromo.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP1, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 1");
            //Firebase Analytics, this log if it was purchased the powerup1
            PlayerPrefs.SetInt("FishCollector", PlayerPrefs.GetInt("FishCollector") + 1);
            FirebaseAnalytics.LogEvent("FishCollector", "purchases", PlayerPrefs.GetInt("FishCollector"));
            FacebookEvents.LogEvent("FishCollector", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            // Sets the charge count to 3 rather than adding to it, so an earlier unspent charge is
            // replaced, not stacked.
            EncryptedPlayerPrefs.SetInt("PowerUp1", 3);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 25);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            // Called before the reroll loop, so the button sees the full charge count of 3.
            powerUp1.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
            // Walks the three cat slots, numbered 1 to 3. A slot is rerolled only if its
            // PossibleCaptureFish key already exists, and each reroll spends one of the three
            // charges. Example: two slots present and five uncaught fish leave PowerUp1 at 1.
            for(int i = 1; i < 4; i++)
            {
                if(EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + i))
                {
                    if (noCaughtFishes.Count > 0)
                    {
                        // The chosen index is removed from the in-memory list so two slots never
                        // get the same fish. The list is rebuilt only by CheckNoCaughtFish.
                        possibleFish = noCaughtFishes[Random.Range(0, noCaughtFishes.Count)];
                        noCaughtFishes.Remove(possibleFish);
                        EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + i, possibleFish);
                        EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") - 1);
                        // The index came from the FishNumbers string, which can be longer than
                        // GameLogic's fishes list. Indices past that list get level 3.
                        if (possibleFish >= GameLogic.Instance.fishes.Count)
                        {
                            EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + i, 3);
                        }
                    }
                }
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP2, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 2");
            //Firebase Analytics, this log if it was purchased the powerup2
            PlayerPrefs.SetInt("DoubleUp", PlayerPrefs.GetInt("DoubleUp") + 1);
            FirebaseAnalytics.LogEvent("DoubleUp", "purchases", PlayerPrefs.GetInt("DoubleUp"));
            FacebookEvents.LogEvent("DoubleUp", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            // Power-ups 2 to 6 and 10 are stored as a flag of 1, while 1, 7 and 8 store a charge
            // count.
            EncryptedPlayerPrefs.SetInt("PowerUp2", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 100);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp2.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP3, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 3");
            //Firebase Analytics, this log if it was purchased the powerup3
            PlayerPrefs.SetInt("CatnipEvergreen", PlayerPrefs.GetInt("CatnipEvergreen") + 1);
            FirebaseAnalytics.LogEvent("CatnipEvergreen", "purchases", PlayerPrefs.GetInt("CatnipEvergreen"));
            FacebookEvents.LogEvent("CatnipEvergreen", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp3", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 200);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp3.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP4, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 4");
            //Firebase Analytics, this log if it was purchased the powerup4
            PlayerPrefs.SetInt("SuperFood", PlayerPrefs.GetInt("SuperFood") + 1);
            FirebaseAnalytics.LogEvent("SuperFood", "purchases", PlayerPrefs.GetInt("SuperFood"));
            FacebookEvents.LogEvent("SuperFood", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp4", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 200);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp4.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP5, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 5");
            //Firebase Analytics, this log if it was purchased the powerup5
            PlayerPrefs.SetInt("AutoTap", PlayerPrefs.GetInt("AutoTap") + 1);
            FirebaseAnalytics.LogEvent("AutoTap", "purchases", PlayerPrefs.GetInt("AutoTap"));
            FacebookEvents.LogEvent("AutoTap", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp5", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 200);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp5.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP6, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 6");
            //Firebase Analytics, this log if it was purchased the powerup6
            PlayerPrefs.SetInt("CleanTheOcean", PlayerPrefs.GetInt("CleanTheOcean") + 1);
            FirebaseAnalytics.LogEvent("CleanTheOcean", "purchases", PlayerPrefs.GetInt("CleanTheOcean"));
            FacebookEvents.LogEvent("CleanTheOcean", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp6", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 100);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp6.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP7, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 7");
            //Firebase Analytics, this log if it was purchased the powerup7
            PlayerPrefs.SetInt("BiggerFish", PlayerPrefs.GetInt("BiggerFish") + 1);
            FirebaseAnalytics.LogEvent("BiggerFish", "purchases", PlayerPrefs.GetInt("BiggerFish"));
            FacebookEvents.LogEvent("biggerFish", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            // Three charges, the same as PowerUp1 and PowerUp8. Each slot upgraded below subtracts
            // one.
            EncryptedPlayerPrefs.SetInt("PowerUp7", 3);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 25);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp7.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
            char[] noFishes = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
            for (int i = 1; i < 4; i++)
            {
                if(EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + i))
                {
                    // Looks up the slot's current fish in FishNumbers. A '3' means the fish is
                    // replaced with one from noBigFishes, whose digits are 1 or 2, and the pick is
                    // removed so slots do not share it.
                    if (noFishes[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + i)] == '3' && noBigFishes.Count > 0)
                    {
                        possibleFish = noBigFishes[Random.Range(0, noBigFishes.Count)];
                        noBigFishes.Remove(possibleFish);
                        EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + i, possibleFish);
                        EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + i, 3);
                        EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
                    }
                    else if (noFishes[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + i)] == '0' || noFishes[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + i)] == '1' || noFishes[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + i)] == '2')
                    {
                        // For digits 0 to 2 the fish is kept and only its level is raised to 3.
                        // Any other digit spends no charge.
                        EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + i, 3);
                        EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
                    }
                }
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP8, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 8");
            //Firebase Analytics, this log if it was purchased the powerup8
            PlayerPrefs.SetInt("MetalDetector", PlayerPrefs.GetInt("MetalDetector") + 1);
            FirebaseAnalytics.LogEvent("MetalDetector", "purchases", PlayerPrefs.GetInt("MetalDetector"));
            FacebookEvents.LogEvent("MetalDetector", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp8", 3);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 25);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp8.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
            for(int i = 0; i < noCaughtTreasures.Count; i++)
            {
                Debug.Log("Tesoros que faltan: " + noCaughtTreasures[i]);
            }
            // Same pattern as PowerUp1, using the PossibleTreasure keys and noCaughtTreasures.
            // Slots without a key, or an empty list, leave the charges unspent.
            for (int i = 1; i < 4; i++)
            {
                if (EncryptedPlayerPrefs.HasKey("PossibleTreasure" + i))
                {
                    if (noCaughtTreasures.Count > 0)
                    {
                        Debug.Log("Al gato " + i + " le iba a salir el tesoro " + possibleFish);
                        // possibleFish is shared with the other power-ups and is overwritten here.
                        // The log line above runs before this assignment.
                        possibleFish = noCaughtTreasures[Random.Range(0, noCaughtTreasures.Count)];
                        noCaughtTreasures.Remove(possibleFish);
                        EncryptedPlayerPrefs.SetInt("PossibleTreasure" + i, possibleFish);
                        EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") - 1);
                        Debug.Log("Ahora le saldra el tesoro " + possibleFish);
                    }
                }
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, POWERUP10, StringComparison.Ordinal))
        {
            Debug.Log("Dar los beneficios de powerup 10");
            //Firebase Analytics, this log if it was purchased the powerup10
            PlayerPrefs.SetInt("NoMoreAds", PlayerPrefs.GetInt("NoMoreAds") + 1);
            FirebaseAnalytics.LogEvent("NoMoreAds", "purchases", PlayerPrefs.GetInt("NoMoreAds"));
            FacebookEvents.LogEvent("NoMoreAds", "purchases", 1);
            PlayerPrefs.SetInt("PurchasedAnalytics", PlayerPrefs.GetInt("PurchasedAnalytics") + 1);

            EncryptedPlayerPrefs.SetInt("PowerUp10", 1);
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 50);
            gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            becomeVipText2.Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
            powerUp10.CheckPowerUp();
            if (powerUpsBanner.transform.parent.gameObject.activeSelf)
            {
                cancelPowerUps.StartCoroutine(cancelPowerUps.DeactivateBanner());
            }
        }
        // Or ... an unknown product has been purchased by this user.
        else 
        {
            // The purchased product is unrecognized. Log this occurrence.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Runs after every branch, including an unrecognized product, so any purchase that brings
        // VIPMember to 2000 or more grants the VIP rewards. It also runs again on every later
        // purchase once the threshold is met.
        if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
        {
            // CatCollection grows only when cat 9 was still locked, so repeat purchases after
            // reaching VIP do not count the same cat twice.
            if (EncryptedPlayerPrefs.GetInt("CatCharacter" + 9) == 0)
            {
                EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
            }
            // Counts only the slot rods and lines at index 6 that are still locked, before they
            // are all set to 1 below. Example: if slot 1 already owns both pieces, GearUnlock
            // rises by 4, not 6.
            for (int i = 1; i < 4; i++)
            {
                if(EncryptedPlayerPrefs.GetInt("Slot" + i + "Rod" + 6) == 0)
                {
                    EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
                }
                if(EncryptedPlayerPrefs.GetInt("Slot" + i + "Line" + 6) == 0)
                {
                    EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
                }
                
            }
            // These flags are written unconditionally, after the counters above have read the old
            // values. Moving these writes above the checks would stop GearUnlock and CatCollection
            // from ever being incremented.
            EncryptedPlayerPrefs.SetInt("CatCharacter" + 9, 1);
            EncryptedPlayerPrefs.SetInt("Slot" + 1 + "Rod" + 6, 1);
            EncryptedPlayerPrefs.SetInt("Slot" + 2 + "Rod" + 6, 1);
            EncryptedPlayerPrefs.SetInt("Slot" + 3 + "Rod" + 6, 1);

            EncryptedPlayerPrefs.SetInt("Slot" + 1 + "Line" + 6, 1);
            EncryptedPlayerPrefs.SetInt("Slot" + 2 + "Line" + 6, 1);
            EncryptedPlayerPrefs.SetInt("Slot" + 3 + "Line" + 6, 1);
            //Aqui pondria si gearBanner esta activa ejecutar los comandos, se lo pondré para que cuando compre la suscripción ahorita y quiera ver sus gatos y engranes se tengan que ver de inmediato
            if(gearBanner.GetComponent<Animator>().GetBool("Grow"))
            {
                // Reached only while the gear banner's Animator has Grow set. The rod and line
                // buttons are refreshed here so newly unlocked gear shows at once; a closed banner
                // is left alone.
                for (int i = 0; i < rodButtons.Length; i++)
                {
                    rodButtons[i].RodLogic();
                }
                for (int i = 0; i < lineButtons.Length; i++)
                {
                    lineButtons[i].LineLogic();
                }
            }

            // Same formula as in the PROMO1 branch. CatCollection is divided by the step count of
            // the achievement and scaled to a percentage.
            double percentageAchievCats = (double)EncryptedPlayerPrefs.GetInt("CatCollection") / (double)NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("Now the whole gang is complete!") * 100;
            NPBinding.GameServices.ReportProgressWithGlobalID("Now the whole gang is complete!", percentageAchievCats, (success, error) =>
            {
                if (success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
        }
        // Runs after all grants and unlocks so achievement checks see the updated values.
        AchievementVerifier.Instance.AchievementProgressLogic();
        // The total is read from the plain PlayerPrefs counter, which each known branch has
        // already incremented. FacebookEvents always receives 1 per purchase instead of the
        // running count.
        FirebaseAnalytics.LogEvent("TotalPurchases", "Purchases", PlayerPrefs.GetInt("PurchasedAnalytics"));
        FacebookEvents.LogEvent("TotalPurchases", "purchases", 1);
        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Nothing is granted or rolled back here; the failure reason is not logged.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log("Purchase Failed");
    }

    /// <summary>
    /// Removing a handler that was never added has no effect, so this and OnDestroy are harmless if
    /// both run.
    /// </summary>
    void OnDisable()
    {
        EncryptedPlayerPrefs.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    void OnDestroy()
    {
        EncryptedPlayerPrefs.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }
}
