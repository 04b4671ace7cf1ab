/*
 * A card in the spread that pays out a prize after a rewarded ad. A tap checks for a network
 * connection and a loaded ad, then subscribes OnAdRewarded and shows the ad (in the macOS editor
 * it calls OnAdRewarded at once). OnAdRewarded opens the card and grants the prize chosen by
 * priceValue, which CardsBanner.SelectCards writes. It sets take on the CancelCards found on
 * cancelBanner, so that closing the panel starts the lock. It logs counters, unsubscribes and
 * starts ActivateAnimation1, which greys the other cards, hands cardNumber to the OK button and
 * turns the OK and cancel colliders on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using Firebase.Analytics;
using System;

public class CardsButton : MonoBehaviour
{
    /// <summary>
    /// Must match this card's child index under its parent, because ActivateAnimation1 and OkButton
    /// compare it with sibling indices to tell the chosen card from the others.
    /// </summary>
    public int cardNumber; //This is the index of the card
    /// <summary>
    /// Set to 0–5 by CardsBanner.SelectCards and used as the index into its pricesImages. Here it
    /// picks the branch in OnAdRewarded, so a value outside 0–5 grants nothing, yet the card still
    /// opens and take is still set.
    /// </summary>
    public int priceValue; //This is the index of the price

    //Objects
    public GameObject buttonOk; //OK button

    /// <summary>
    /// Holds the CancelCards component. Its collider is enabled only after each reveal finishes.
    /// </summary>
    public CircleCollider2D cancelBanner; //Cancel background

    //Materials
    public Material pixelPerfect; //Pixel perfect material
    public Material blackWhite; //Black and White material

    //Animator
    private readonly int touchedAnimation = Animator.StringToHash("Touched");
    private readonly int openAnimation = Animator.StringToHash("Open");

    public Animator watchReveal; //Watch ad and reveal animator
    public Animator descriptionText; //DescriptionText animator

    //Int
    private readonly int upAnimation = Animator.StringToHash("Up");
    private readonly int growAnimation = Animator.StringToHash("Grow");
    private readonly int showAnimation = Animator.StringToHash("Show");

    private void Start()
    {

    }

    /// <summary>
    /// The Reward argument is never read. The editor path passes null for both parameters, so the
    /// method must not touch sender or args.
    /// </summary>
    public void OnAdRewarded(object sender, Reward args)
    {
        GetComponent<Animator>().SetBool(openAnimation, true);

        // Each counter is read, raised by one and written back, and the new value is logged. For
        // example, a stored 4 becomes 5, and 5 is sent to Firebase.
        PlayerPrefs.SetInt("RewardedAds", PlayerPrefs.GetInt("RewardedAds") + 1);

        FacebookEvents.LogEvent("RewardedAds", "rewardedAds", 1, 1);

        FirebaseAnalytics.LogEvent("RewardedAds", "ads", PlayerPrefs.GetInt("RewardedAds")); //Log event firebase

        PlayerPrefs.SetInt("AdsAnalytics", PlayerPrefs.GetInt("AdsAnalytics") + 1);

        FirebaseAnalytics.LogEvent("TotalAds", "ads", PlayerPrefs.GetInt("AdsAnalytics")); //Log event firebase
        
        FacebookEvents.LogEvent("TotalAds", "totalAds", 1, 1);

        PlayerPrefs.SetInt("CardAds", PlayerPrefs.GetInt("CardAds") + 1);

        FirebaseAnalytics.LogEvent("CardAds", "ads", PlayerPrefs.GetInt("CardAds")); //Log event firebase

        FacebookEvents.LogEvent("CardAds", "cardAds", 1, 1);

        // Prizes 0 and 1 add currency and emit coin particles from this card's position. Prizes 2
        // to 5 each add one to their own encrypted counter.
        if (priceValue == 0)
        {
            CoinParticle.particlePosition = transform.position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(250, 1);

            // No sound plays on Android. The prize is still credited.
            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 250);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription1");
        }
        else if(priceValue == 1)
        {
            CoinParticle.particlePosition = transform.position;
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(3, 0);

            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(1, 1f);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 3);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription2");
        }
        else if (priceValue == 2)
        {
            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
            EncryptedPlayerPrefs.SetInt("PowerUp1Card", EncryptedPlayerPrefs.GetInt("PowerUp1Card") + 1);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription3");
        }
        else if (priceValue == 3)
        {
            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
            EncryptedPlayerPrefs.SetInt("PowerUp8Card", EncryptedPlayerPrefs.GetInt("PowerUp8Card") + 1);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription4");
        }
        else if (priceValue == 4)
        {
            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
            EncryptedPlayerPrefs.SetInt("PowerUp7Card", EncryptedPlayerPrefs.GetInt("PowerUp7Card") + 1);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription5");
        }
        else if (priceValue == 5)
        {
            if (Application.platform != RuntimePlatform.Android)
                GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
            EncryptedPlayerPrefs.SetInt("PowerUp9", EncryptedPlayerPrefs.GetInt("PowerUp9") + 1);

            descriptionText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CardsDescription6");
        }

        // With take set, CancelCards.DeactivateCards or OnApplicationQuit writes a CardsTime six
        // hours ahead, which locks the banner.
        cancelBanner.GetComponent<CancelCards>().take = true; //CancelBanner takes the price

        PlayerPrefs.SetInt("CardsAds", PlayerPrefs.GetInt("CardsAds") + 1);

        FirebaseAnalytics.LogEvent("CardsAds", "ads", PlayerPrefs.GetInt("CardsAds")); //Log event firebase

        FacebookEvents.LogEvent("CardsAds", "cardsAds", 1, 1);

        // Removing the handler here means a later ad reward will not pay this card a second time.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= this.OnAdRewarded; //Unsubscribe the event
        StartCoroutine(ActivateAnimation1());
    }

    IEnumerator ActivateAnimation1()
    {
        //Deactivate the colliders
        Collider2D[] colloff = transform.parent.parent.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

        for (int i = 0; i < colloff.Length; i++) //Turn all Colliders off
            colloff[i].enabled = false;

        yield return new WaitForSeconds(0.6f);

        GetComponent<Animator>().SetBool(touchedAnimation, true);

        transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect; //Pixel Perfect

        // OkButton uses this index to skip the chosen card when it restores the others.
        buttonOk.GetComponent<OkButton>().cardNumber = cardNumber;

        // Each other card takes 0.1666667 s plus 0.13333334 s. With three cards, that adds 0.6 s
        // after the first 0.6 s wait.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if(i != cardNumber)
            {
                transform.parent.GetChild(i).GetComponent<Animator>().SetBool(showAnimation, true);
                yield return new WaitForSeconds(0.1666667f); //10 frames

                transform.parent.GetChild(i).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite; //Black and White
                transform.parent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite; //Black and White

                yield return new WaitForSeconds(0.13333334f); //8 frames
            }
        }

        watchReveal.SetBool(growAnimation, false);
        transform.parent.GetComponent<Animator>().SetBool(upAnimation, true);

        yield return new WaitForSeconds(0.2f);

        descriptionText.SetBool(growAnimation, true);

        yield return new WaitForSeconds(0.15f);

        buttonOk.GetComponent<Animator>().SetBool(growAnimation, true);

        // These colliders come back last, so nothing can be pressed before the text and the OK
        // button have grown in.
        cancelBanner.enabled = true; //Collider to cancel
        buttonOk.GetComponent<BoxCollider2D>().enabled = true;
    }

    void OnMouseDown() //OnMouseDown
    {
        GetComponent<Animator>().SetBool(touchedAnimation, true); //Animation
    }
    void OnMouseUp() //OnMouseUp
    {
        // Without a connection or a loaded ad, the tap does nothing beyond the Touched animation
        // set on press.
        if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
        {
            // In the macOS editor, the reward is granted at once without showing an ad.
            if (Application.platform == RuntimePlatform.OSXEditor)
                OnAdRewarded(null, null);
            else
            {
                // Subscribes on each tap. OnAdRewarded removes the handler once paid; a handler left
                // by an ad closed before its reward, on this card or another, is removed first, so
                // one reward pays one card once.
                foreach (CardsButton card in transform.parent.GetComponentsInChildren<CardsButton>())
                    AdsController.rewardBasedVideoAd.OnAdRewarded -= card.OnAdRewarded;
                AdsController.rewardBasedVideoAd.OnAdRewarded += this.OnAdRewarded; //Event to call the method of addvertisement

                AdsController.ShowRewardedAd(); //Show rewarded video
            }
        }
    }

    /// <summary>
    /// Dropping the handler when the card is disabled or destroyed keeps a reward that arrives
    /// later from running on this card.
    /// </summary>
    private void OnDisable()
    {
        AdsController.rewardBasedVideoAd.OnAdRewarded -= this.OnAdRewarded; //Unsubscribe the event
    }

    void OnDestroy()
    {
        AdsController.rewardBasedVideoAd.OnAdRewarded -= this.OnAdRewarded; //Unsubscribe the event
    }
}
