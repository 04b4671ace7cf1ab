/*
 * Runs a chest button that pays a random coin or gem reward for a rewarded video, then offers a
 * second video to double it before the chest locks for four hours. A press shows the video through
 * AdsController and subscribes OnAdRewarded and OnAdClosed for that one video. The first reward
 * sets boughtWatchad, rolls the gift and starts ActivateComponents, whose once-a-second
 * ActivateCountDown limits how long the double offer stays open. The offer ends the same way after
 * a second reward, when the countdown drops below zero, or on quitting: a local notification is
 * scheduled four hours ahead, and treasureGiftButton.endTreasure and the saved TreasureTime are
 * set to that moment. Balances are kept in EncryptedPlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using VoxelBusters.NativePlugins;

public class OpenTreasureButton : MonoBehaviour
{
    /// <summary>
    /// Scale captured in Start; OnMouseUp restores it after the 0.9 press shrink.
    /// </summary>
    Vector3 originalSize;
    /// <summary>
    /// Ticks left in the double offer: 9 after a real reward, 6 on the editor path. Each
    /// ActivateCountDown call lowers it before showing it.
    /// </summary>
    int count;
    /// <summary>
    /// Amount paid by the first video. Coins roll 300 to 500 and gems 2 to 4, so the doubling
    /// branch tests gift &gt;= 100 to tell which currency was paid.
    /// </summary>
    int gift;
    /// <summary>
    /// Holds an integer roll from Random.Range(1, 101), which is 1 to 100 inclusive.
    /// </summary>
    float random;
    /// <summary>
    /// True from the first reward until the double offer ends; it decides whether the next reward
    /// is a new roll or the doubling.
    /// </summary>
    [HideInInspector]
    public bool boughtWatchad;
    public GameObject circleImage;
    public GameObject circleTimer;
    public SpriteRenderer coinsGemImage;
    public SpriteRenderer imagePriceChest;
    public TreasureGiftButton treasureGiftButton;
    public Sprite coinImage;
    public Sprite coinsBundle;
    public Sprite gemImage;
    public Sprite gemsBundle;
    public Animator chest;
    public Animator watchAdText;
    public Animator wantSomeText, coinGemParent, quantityText, openChestText, timerText2, watchDoubleText;
    public Material blackWhite;
    public Material pixelPerfect;
    /// <summary>
    /// Shows pixelPerfect when there is network and blackWhite when there is none; OnMouseDown also
    /// checks whether a video is loaded.
    /// </summary>
    void OnEnable ()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
        }
        else
        {
            GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
        }

        // Saved languages 7 and 9 get a smaller label size than the rest.
        if (PlayerPrefs.GetInt("language") == 7 || PlayerPrefs.GetInt("language") == 9)
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.47f;
        else
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.51f;
    }

	void Start () 
	{
        originalSize = transform.localScale;
	}

    /// <summary>
    /// The first call rolls and pays the gift and opens the double offer; a call while
    /// boughtWatchad is set pays the doubling and closes the offer. Either way it unsubscribes both
    /// handlers at the end.
    /// </summary>
    public void OnAdRewarded(object sender, Reward args)
    {
        PlayerPrefs.SetInt("StoreAd", PlayerPrefs.GetInt("StoreAd") + 1);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("StoreAd", "ads", PlayerPrefs.GetInt("StoreAd"));
        FacebookEvents.LogEvent("StoreAd", "ads", 1, 1d);
        string type = args.Type;
        double amount = args.Amount;

        CoinParticle.particlePosition = circleImage.transform.position;
        CoinParticle.direct = false;

        // Example: a first roll of 57 is 80 or less, so coins; a second roll of 62 falls in 41 to
        // 75, so 400 coins with 20 particles.
        if (!boughtWatchad)
        {
            count = 9;
            boughtWatchad = true;
            chest.SetBool("Touched", false);
            random = UnityEngine.Random.Range(1, 101);
            if (random <= 80)
            {
                random = UnityEngine.Random.Range(1, 101);
                if (random <= 40)
                {
                    gift = 300;
                    CoinParticle.CallNonStaticEmission(10, 1);
                }
                else if (random >= 41 && random <= 75)
                {
                    gift = 400;
                    CoinParticle.CallNonStaticEmission(20, 1);
                }
                else
                {
                    gift = 500;
                    CoinParticle.CallNonStaticEmission(30, 1);
                }
                coinsGemImage.sprite = coinImage;
                imagePriceChest.sprite = coinsBundle;
                // Coin and gem icons use different local offsets for the icon and its quantity
                // label.
                coinGemParent.transform.localPosition = new Vector3(-0.5284f, -1.3857f, 0);
                quantityText.transform.localPosition = new Vector3(-0.284f, -1.395f, 0);
                EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + gift);
            }
            else
            {
                random = UnityEngine.Random.Range(1, 101);
                if (random <= 40)
                {
                    gift = 2;
                    CoinParticle.CallNonStaticEmission(2, 0);
                }
                else if (random >= 41 && random <= 75)
                {
                    gift = 3;
                    CoinParticle.CallNonStaticEmission(3, 0);
                }
                else
                {
                    gift = 4;
                    CoinParticle.CallNonStaticEmission(4, 0);
                }
                coinsGemImage.sprite = gemImage;
                imagePriceChest.sprite = gemsBundle;
                coinGemParent.transform.localPosition = new Vector3(-0.2f, -1.3857f, 0);
                quantityText.transform.localPosition = new Vector3(0.06f, -1.395f, 0);
                EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + gift);
            }
            quantityText.GetComponent<EasyFontTextMesh>().Text = "x" + gift.ToString();
            // Stops an ActivateComponents still in its waits, so two copies cannot both start
            // InvokeRepeating and make the count fall twice a second.
            StopAllCoroutines();
            StartCoroutine(ActivateComponents());
        }
        else
        {
            // Adds twice the gift on top of the first payout, e.g. a 400-coin gift adds 800 more
            // and emits 40 coin particles; a 3-gem gift adds 6 gems and emits 6.
            if (gift >= 100)
            {
                CoinParticle.CallNonStaticEmission(40, 1);
                EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + (gift * 2));
            }
            else
            {
                CoinParticle.CallNonStaticEmission(gift * 2, 0);
                EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + (gift * 2));
            }

            boughtWatchad = false;
            chest.SetBool("TimeUp", false);
            circleTimer.gameObject.SetActive(false);

            // Four hours from now, by local time, both the notification and endTreasure are set.
            CrossPlatformNotification _notification = CreateNotification("TreasureDescription", 0, eNotificationRepeatInterval.NONE, DateTime.Now.AddHours(4));
            string _notificationPost = NPBinding.NotificationService.ScheduleLocalNotification(_notification);
            EncryptedPlayerPrefs.SetString("ChestNotif", _notificationPost);
            treasureGiftButton.endTreasure = DateTime.Now.AddHours(4);
            // Written with DateTime.ToString(), which uses the current culture's default format.
            EncryptedPlayerPrefs.SetString("TreasureTime", treasureGiftButton.endTreasure.ToString());

            watchAdText.SetBool("Grow", true);
            wantSomeText.SetBool("Grow", false);
            coinGemParent.SetBool("Grow", false);
            quantityText.SetBool("Grow", false);
            openChestText.SetBool("Grow", true);
            timerText2.SetBool("Grow", true);
            watchDoubleText.SetBool("Grow", false);
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Animator>().SetBool("Grow", false);
            // Stops the countdown so it cannot later drop below zero and end the offer again,
            // scheduling a second notification.
            CancelInvoke();
        }
        // Until AdsController.Loaded is set true again, presses take the blackWhite branch and
        // show no video.
        AdsController.Loaded = false;
        AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
        AdsController.rewardBasedVideoAd.OnAdClosed -= new EventHandler<EventArgs>(OnAdClosed);
    }

    /// <summary>
    /// Runs when a video from this button closes before its reward: the button takes taps again,
    /// and a double offer's countdown, held while the video played, runs on.
    /// </summary>
    void OnAdClosed(object sender, EventArgs args)
    {
        // Removes only itself, so it runs once per shown video; OnAdRewarded stays subscribed
        // until OnMouseUp takes it off before the next video.
        AdsController.rewardBasedVideoAd.OnAdClosed -= new EventHandler<EventArgs>(OnAdClosed);
        GetComponent<BoxCollider2D>().enabled = true;
        if (boughtWatchad)
            InvokeRepeating("ActivateCountDown", 1, 1);
    }

    /// <summary>
    /// Turns the chest prompts into the double offer in two timed stages. The collider is enabled
    /// before the first yield, so the press that started it sees the button as live again.
    /// </summary>
    IEnumerator ActivateComponents()
    {

        GetComponent<BoxCollider2D>().enabled = true;
        watchAdText.SetBool("Grow", false);
        openChestText.SetBool("Grow", false);
        timerText2.SetBool("Grow", false);
        GetComponent<Animator>().SetBool("Grow", false);
        yield return new WaitForSeconds(0.4f);
        wantSomeText.SetBool("Grow", true);
        watchDoubleText.SetBool("Grow", true);
        coinGemParent.SetBool("Grow", true);
        quantityText.SetBool("Grow", true);
        GetComponent<Animator>().SetBool("Grow", true);
        transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAd");
        yield return new WaitForSeconds(0.2f);
        circleTimer.gameObject.SetActive(true);
        circleTimer.GetComponent<Animator>().SetBool("TimerEnter", true);
        // The first tick comes at once, so with count 9 the timer shows 8 down to 0 and the offer
        // ends on the tick at about nine seconds, when count reaches -1.
        InvokeRepeating("ActivateCountDown",0, 1);
    }

    void ActivateCountDown()
    {
        count--;
        circleTimer.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = count.ToString();
        // Runs the same ending as a doubling payout, but without paying anything.
        if (count < 0)
        {
            boughtWatchad = false;
            chest.SetBool("TimeUp", false);
            circleTimer.gameObject.SetActive(false);

            CrossPlatformNotification _notification = CreateNotification("TreasureDescription", 0, eNotificationRepeatInterval.NONE, DateTime.Now.AddHours(4));
            string _notificationPost = NPBinding.NotificationService.ScheduleLocalNotification(_notification);
            EncryptedPlayerPrefs.SetString("ChestNotif", _notificationPost);
            treasureGiftButton.endTreasure = DateTime.Now.AddHours(4);
            EncryptedPlayerPrefs.SetString("TreasureTime", treasureGiftButton.endTreasure.ToString());

            watchAdText.SetBool("Grow", true);
            wantSomeText.SetBool("Grow", false);
            coinGemParent.SetBool("Grow", false);
            quantityText.SetBool("Grow", false);
            openChestText.SetBool("Grow", true);
            timerText2.SetBool("Grow", true);
            watchDoubleText.SetBool("Grow", false);
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Animator>().SetBool("Grow", false);
            CancelInvoke();
        }
    }
	/// <summary>
	/// Stopping the animator keeps animation from changing the transform while the 0.9 press scale
	/// is shown. Touched on the chest is set only when a video can actually play.
	/// </summary>
	void OnMouseDown ()
    {
        GetComponent<Animator>().enabled = false;
        transform.localScale = transform.localScale * 0.9f;
        if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
        {
            chest.SetBool("Touched", true);
            GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
        }
        else
        {
            GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
        }
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;
        // The same check as OnMouseDown, so the press feedback and the action agree unless the
        // connection or ad state changed between press and release.
        if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
        {
            // The collider stays off while the video plays and is turned back on by
            // ActivateComponents or OnAdClosed.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

            // In the macOS editor no video is shown: the first-stage reward is granted directly,
            // with a 6-tick countdown.
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                // Subscribed just before showing, so only a video started from this button pays
                // this chest; one left by a video closed before its reward is removed first.
                AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
                AdsController.rewardBasedVideoAd.OnAdRewarded += new EventHandler<Reward>(OnAdRewarded);
                AdsController.rewardBasedVideoAd.OnAdClosed += new EventHandler<EventArgs>(OnAdClosed);
                AdsController.ShowRewardedAd();
            }
            else
            {
                PlayerPrefs.SetInt("StoreAd", PlayerPrefs.GetInt("StoreAd") + 1);
                Firebase.Analytics.FirebaseAnalytics.LogEvent("StoreAd", "ads", PlayerPrefs.GetInt("StoreAd"));
                FacebookEvents.LogEvent("StoreAd", "ads", 1, 1d);
                CoinParticle.particlePosition = circleImage.transform.position;
                CoinParticle.direct = false;
                if (!boughtWatchad)
                {
                    count = 6;
                    boughtWatchad = true;
                    chest.SetBool("Touched", false);
                    random = UnityEngine.Random.Range(1, 101);
                    if (random <= 80)
                    {
                        random = UnityEngine.Random.Range(1, 101);
                        if (random <= 40)
                        {
                            gift = 300;
                            CoinParticle.CallNonStaticEmission(10, 1);
                        }
                        else if (random >= 41 && random <= 75)
                        {
                            gift = 400;
                            CoinParticle.CallNonStaticEmission(20, 1);
                        }
                        else
                        {
                            gift = 500;
                            CoinParticle.CallNonStaticEmission(30, 1);
                        }
                        coinsGemImage.sprite = coinImage;
                        imagePriceChest.sprite = coinsBundle;
                        coinGemParent.transform.localPosition = new Vector3(-0.5284f, -1.3857f, 0);
                        quantityText.transform.localPosition = new Vector3(-0.284f, -1.395f, 0);
                        EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + gift);
                    }
                    else
                    {
                        random = UnityEngine.Random.Range(1, 101);
                        if (random <= 40)
                        {
                            gift = 2;
                            CoinParticle.CallNonStaticEmission(2, 0);
                        }
                        else if (random >= 41 && random <= 75)
                        {
                            gift = 3;
                            CoinParticle.CallNonStaticEmission(3, 0);
                        }
                        else
                        {
                            gift = 4;
                            CoinParticle.CallNonStaticEmission(4, 0);
                        }
                        coinsGemImage.sprite = gemImage;
                        imagePriceChest.sprite = gemsBundle;
                        coinGemParent.transform.localPosition = new Vector3(-0.2f, -1.3857f, 0);
                        quantityText.transform.localPosition = new Vector3(0.06f, -1.395f, 0);
                        EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + gift);
                    }
                    quantityText.GetComponent<EasyFontTextMesh>().Text = "x" + gift.ToString();
                    StopAllCoroutines();
                    StartCoroutine(ActivateComponents());
                }
            }
            // A press during the double offer holds its countdown while the video plays, which is
            // while the collider stays off. A video that has already come back needs no hold: a
            // payout has stopped the countdown or started a new one, and OnAdClosed has resumed it
            // after a video closed before its reward.
            if (boughtWatchad && !GetComponent<BoxCollider2D>().enabled)
            {
                CancelInvoke();
            }
        }
    }
    /// <summary>
    /// Unsubscribing here and in OnDestroy means reward or close events raised while the button is
    /// inactive or gone never reach these handlers.
    /// </summary>
    private void OnDisable()
    {
            AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
            AdsController.rewardBasedVideoAd.OnAdClosed -= new EventHandler<EventArgs>(OnAdClosed);
    }
    private void OnDestroy()
    {
            AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
            AdsController.rewardBasedVideoAd.OnAdClosed -= new EventHandler<EventArgs>(OnAdClosed);
    }
    /// <summary>
    /// Quitting during the double offer forfeits it and starts the four-hour lock, as the countdown
    /// ending would, so the offer is not kept across sessions.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (boughtWatchad)
        {
            boughtWatchad = false;

            CrossPlatformNotification _notification = CreateNotification("TreasureDescription", 0, eNotificationRepeatInterval.NONE, DateTime.Now.AddHours(4));
            string _notificationPost = NPBinding.NotificationService.ScheduleLocalNotification(_notification);
            EncryptedPlayerPrefs.SetString("ChestNotif", _notificationPost);
            treasureGiftButton.endTreasure = DateTime.Now.AddHours(4);
            EncryptedPlayerPrefs.SetString("TreasureTime", treasureGiftButton.endTreasure.ToString());
        }
    }

    /// <summary>
    /// With no date, the notification fires _fireAfterSec seconds from now; every call here passes
    /// a date, so FireDate is that date. The alert text is looked up through LocalizationText using
    /// content as the key.
    /// </summary>
    private CrossPlatformNotification CreateNotification(string content, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, DateTime date = default(DateTime))
    {
        CrossPlatformNotification.iOSSpecificProperties _iosProperties = new CrossPlatformNotification.iOSSpecificProperties();
        _iosProperties.HasAction = true;
        _iosProperties.AlertAction = "alert action";
        _iosProperties.BadgeCount = 1;

        CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle = "CatFish";
        _androidProperties.TickerText = "ticker ticks over here";
        _androidProperties.LargeIcon = "CatFish_ICON_128.jpg";

        CrossPlatformNotification _notification = new CrossPlatformNotification();
        _notification.AlertBody = LocalizationText.GetText(content);
        if (date == default(DateTime))
        {
            _notification.FireDate = DateTime.Now.AddSeconds(_fireAfterSec);
        }
        else
        {
            _notification.FireDate = date;
        }
        _notification.RepeatInterval = _repeatInterval;
        _notification.SoundName = "CatWin.wav";
        _notification.iOSProperties = _iosProperties;
        _notification.AndroidProperties = _androidProperties;
        return _notification;
    }
}
