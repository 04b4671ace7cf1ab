/*
 * A store tile whose behavior depends on the inspector value packSelected: 1 is a rewarded-ad
 * tile, and 2 to 8 are in-app purchase tiles. OnEnable refreshes the tile each time it becomes
 * active. The ad tile swaps materials and toggles children by network reachability and
 * AdsController.Loaded, while purchase tiles write the store's localized price into a text child
 * and, for values 3, 4 and 8, show or hide two children based on a stored promo number. A press
 * shrinks the tile in OnMouseDown, and OnMouseUp restores it, plays a sound and runs PackLogic,
 * which shows the ad or requests a consumable purchase. OnAdRewarded grants rewards and
 * unsubscribes itself.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Firebase.Analytics;

//This script manages packs for the store

public class StorePack : MonoBehaviour {

    /// <summary>
    /// Scale captured in Start and restored on release. Restoring the saved value rather than
    /// dividing by 0.9 avoids drift, e.g. (1,1,1) pressed becomes (0.9,0.9,0.9) and is set back to
    /// exactly (1,1,1). Start runs after the first OnEnable, so this is the scale at that point.
    /// </summary>
    Vector3 originalSize;
    /// <summary>
    /// Mapping used by every switch here: 1 ad, 2 pack1_id, 3 pack2_id or promo2_id, 4 pack3_id or
    /// promo3_id, 5 pack4_id, 6 pack5_id, 7 pack6_id, 8 pack7_id or promo4_id. Any other value
    /// makes OnEnable and PackLogic do nothing.
    /// </summary>
    public int packSelected;
    public GameObject storeButton;
    /// <summary>
    /// Applied to the tile and to children 0, 4 and 5 when the ad can be shown; blackWhite replaces
    /// it on those same renderers when it cannot.
    /// </summary>
    public Material pixelPerfect;
    public Material blackWhite;

    /// <summary>
    /// The child indices used below are a fixed layout contract with the prefab. Child 6's first
    /// child holds the price text, and children 7 and 8 are shown only while a promo applies.
    /// Reordering children breaks these lookups.
    /// </summary>
    private void OnEnable() { 
        switch (packSelected)
        {
            //Ad pack
            case 1:

            // Language value 9 gets a slightly smaller text size, 0.25 instead of 0.27, on the
            // label under child 4.
            if (PlayerPrefs.GetInt("language") == 9)
            {
                transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
            }
            else
            {
                transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.27f;
            }

                // Both conditions must hold. Being offline or having no loaded ad hides children 1
                // and 2 and switches to blackWhite.
                if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
                {
                    GetComponent<SpriteRenderer>().material = pixelPerfect;
                    transform.GetChild(1).gameObject.SetActive(true);
                    transform.GetChild(2).gameObject.SetActive(true);
                    transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
                    transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
                    transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;
                }
                else
                {
                    GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);
                    transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
                }
                break;
                
            //Pack 1
            case 2:

                // The price is written only when online and the store controller exists. Otherwise
                // the text keeps whatever it held before, such as a price from an earlier enable.
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack1_id").metadata.localizedPriceString;
                }
                break;
            
            //Pack 2 or promo 2
            case 3:

            // PromoNumber decides which product's price is shown, and PackLogic repeats the same
            // check to pick which product is bought. Children 7 and 8 are toggled whether or not
            // the network is reachable.
            if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 2)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("promo2_id").metadata.localizedPriceString;
                }

                    transform.GetChild(7).gameObject.SetActive(true);
					transform.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack2_id").metadata.localizedPriceString;
                }
                    transform.GetChild(7).gameObject.SetActive(false);
					transform.GetChild(8).gameObject.SetActive(false);
            }
				break;	
            
            //Pack 3 or promo 3
        case 4:

            // Same pattern as value 3, with promo number 3 selecting promo3_id over pack3_id.
            if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 3)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("promo3_id").metadata.localizedPriceString;
                }

                transform.GetChild(7).gameObject.SetActive(true);
                transform.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack3_id").metadata.localizedPriceString;
                }

                transform.GetChild(7).gameObject.SetActive(false);
                transform.GetChild(8).gameObject.SetActive(false);
            }
            break;

            //Pack 4
            case 5:

                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack4_id").metadata.localizedPriceString;
                }
                break;
                
            //Pack 5
            case 6:

                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack5_id").metadata.localizedPriceString;
                }
                break;
            
            //Pack 6
            case 7:

                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild (6).GetChild (0).GetComponent<EasyFontTextMesh> ().Text = IAPManager.m_StoreController.products.WithID ("pack6_id").metadata.localizedPriceString;
                }
                break;
            
            //Pack 7 or promo 4
        case 8:

            // Same pattern again, with promo number 4 selecting promo4_id over pack7_id.
            if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 4)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild(6).GetChild(0).GetComponent<EasyFontTextMesh>().Text = IAPManager.m_StoreController.products.WithID("promo4_id").metadata.localizedPriceString;
                }

                transform.GetChild(7).gameObject.SetActive(true);
                transform.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null)
                {
                    transform.GetChild(6).GetChild(0).GetComponent<EasyFontTextMesh>().Text = IAPManager.m_StoreController.products.WithID("pack7_id").metadata.localizedPriceString;
                }

                transform.GetChild(7).gameObject.SetActive(false);
                transform.GetChild(8).gameObject.SetActive(false);
            }
                break;
        }
    }

    void Start(){ 
        originalSize  = transform.localScale;
    }

    /// <summary>
    /// Runs only while subscribed, which PackLogic arranges just before showing the ad. The StoreAd
    /// counter in PlayerPrefs is incremented, and its running total is sent to Firebase, while the
    /// Facebook event always reports 1.
    /// </summary>
    public void OnAdRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        PlayerPrefs.SetInt("StoreAd", PlayerPrefs.GetInt("StoreAd") + 1);
        FirebaseAnalytics.LogEvent("StoreAd", "ads", PlayerPrefs.GetInt("StoreAd"));
        FacebookEvents.LogEvent("StoreAd", "ads", 1, 1.0);

        //Instantiate CoinParticles
        CoinParticle.particlePosition = transform.GetChild(0).position;
        // Emits coin particles from the position of child 0, set on the static field just above.
        CoinParticle.CallNonStaticEmission(10, 1);

        // Adds 5 to VIPMember and 150 to coin_currency_ID. Both are read and written through
        // EncryptedPlayerPrefs, not plain PlayerPrefs.
        EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 5);
        EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 150);

        // Updates a label on the parent's child 11 with 2000 minus VIPMember between two localized
        // pieces. For example, 1990 after this reward shows 10. The difference is not clamped, so
        // a count above 2000 shows a negative number.
        transform.parent.GetChild(11).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("BecomeVIP1-1") + (2000 - EncryptedPlayerPrefs.GetInt("VIPMember")) + LocalizationText.GetText("BecomeVIP1-2");
        // Marks the ad as used, so the checks in OnEnable, OnMouseDown and PackLogic treat it as
        // unavailable until Loaded is set true again.
        AdsController.Loaded = false;
        // The handler removes itself once rewarded, so a later rewarded ad shown elsewhere does
        // not run it.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
    }

    /// <summary>
    /// Called only from OnMouseUp, after the scale is restored and the press sound is played.
    /// </summary>
    private void PackLogic()
    {
        switch (packSelected)
        {
            //Ad
            case 1:

                // Availability is checked again at release time. If the ad became unavailable
                // since the press, the tile is greyed instead of showing anything.
                if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded )
                {
                    // The subscription is made just before showing the ad, replacing one left by
                    // an ad closed without reward. It is removed after a reward, and in OnDisable
                    // and OnDestroy.
                    AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
                    AdsController.rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
                    AdsController.ShowRewardedAd();
                }
                else
                {
                    GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);
                    transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
                    transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
                }
                break;
                
            //Pack 1
            case 2:

                // Purchases are requested only on the Android and iPhone players, so in the editor
                // or on desktop a press does nothing beyond the OnMouseUp sound. On these
                // platforms the sound is requested a second time after the one in OnMouseUp.
                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                        )
                    {
                        IAPManager.Instance.BuyConsumable("pack1_id");
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                    }
                }
                break;
            
            //Pack 2 or promo 2
            case 3:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                        )
                    {
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                        // Same PromoNumber test as in OnEnable, so the product bought matches the
                        // price shown as long as PromoNumber has not changed since the tile was
                        // enabled.
                        if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 2)
                        {
                            IAPManager.Instance.BuyConsumable("promo2_id");
                        }
                        else
                        {
                            IAPManager.Instance.BuyConsumable("pack2_id");
                        }
                    }
                }
                break;

            //Pack 3 or promo 3
            case 4:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                        )
                    {
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                        // Promo number 3 buys promo3_id; any other value buys pack3_id.
                        if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 3)
                        {
                            IAPManager.Instance.BuyConsumable("promo3_id");
                        }
                        else
                        {
                            IAPManager.Instance.BuyConsumable("pack3_id");
                        }
                    }
                }
                break;
            
            //Pack 4
            case 5:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                    )
                    {
                      IAPManager.Instance.BuyConsumable("pack4_id");
                      GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                    }
                }
                break;
            
            //Pack 5
           
            case 6:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                        )
                    {
                        IAPManager.Instance.BuyConsumable("pack5_id");
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                    }
                }
                break;
            
            //Pack 6
            case 7:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                    )
                    {
                        IAPManager.Instance.BuyConsumable("pack6_id");
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                    }
                }
                break;
            
            //Pack 7 or promo 4
            case 8:

                if (Application.isMobilePlatform)
                {
                    if ((Application.platform == RuntimePlatform.Android)
                        || (Application.platform == RuntimePlatform.IPhonePlayer)
                    )
                    {
                        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                        // Promo number 4 buys promo4_id; any other value buys pack7_id.
                        if (EncryptedPlayerPrefs.GetInt("PromoNumber") == 4)
                        {
                            IAPManager.Instance.BuyConsumable("promo4_id");
                        }
                        else
                        {
                            IAPManager.Instance.BuyConsumable("pack7_id");
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shrinks the tile by 10% as press feedback. The ad tile also refreshes its look here, so it
    /// shows whether the ad is available before the button is released.
    /// </summary>
    void OnMouseDown()
    {
        transform.localScale *= 0.9f;

        if (packSelected == 1)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                GetComponent<SpriteRenderer>().material = pixelPerfect;
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).gameObject.SetActive(true);
                transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
                transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
                transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;
            }
            else
            {
                GetComponent<SpriteRenderer>().material = blackWhite;
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
                transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
                transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
            }
        }
    }

    /// <summary>
    /// Unity calls OnMouseUp on release even when the pointer has moved off the collider, so
    /// releasing anywhere after pressing this tile runs PackLogic.
    /// </summary>
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        PackLogic();
    }

    /// <summary>
    /// Only the ad tile subscribes, so only it unsubscribes. Removing a handler that is not
    /// attached has no effect on a C# event, so repeated calls here and in OnDestroy are harmless.
    /// </summary>
    private void OnDisable()
    {
        if (packSelected == 1)
        {
            AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
        }
    }

    /// <summary>
    /// Repeats the removal in case the object is destroyed, so the static ad object keeps no
    /// reference to this component.
    /// </summary>
    private void OnDestroy()
    {
        if (packSelected == 1)
        {
            AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
        }
    }
}
