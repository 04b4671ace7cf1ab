/*
 * One reward choice in the daily-rewards banner: choiceReward 1 grants on release, and any other
 * value grants only after a rewarded video from AdsController pays out. Both paths add quantity to
 * the jewel balance when it is below 11, otherwise to the coin balance. They then raise
 * DailyRewards by one, up to 10, and run DeactivateBanner, which repaints the days through
 * DailyRewardsButton.DaysLogic and hides the banner after 0.3 s. The ad path subscribes to the
 * ad's reward and close events just before showing the video. It removes both handlers when the
 * reward arrives and on disable or destroy, while a close removes only its own handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using GoogleMobileAds.Api;

public class RewardButton : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// choiceReward 2 gets ad-availability shading. A quantity below 11 is paid in jewels with that
    /// many particles; 11 or more is paid in coins with 20 particles.
    /// </summary>
    public int choiceReward, quantity;

    public GameObject dailyRewardsButton, dailyRewardsBanner;
    public Material pixelPerfect, blackWhite;
    public Animator fadeConfirmDailyRewards;

    void OnEnable()
    {
        // For the ad choice, sizes the label under child 3 by language index. Children 0, 1 and 3
        // are shaded pixelPerfect when online with an ad loaded, otherwise blackWhite, and this is
        // rechecked on each enable.
        if(choiceReward == 2)
        {
            if(PlayerPrefs.GetInt("language") == 5)
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.3f;
            }
            else if(PlayerPrefs.GetInt("language") == 7)
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
            }
            else if(PlayerPrefs.GetInt("language") == 8)
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.27f;
            }
            else if(PlayerPrefs.GetInt("language") == 9)
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.24f;
            }
            else if(PlayerPrefs.GetInt("language") == 10)
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.3f;
            }
            else
            {
                transform.GetChild(3).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.35f;
            }

            if(Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                transform.GetChild(3).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }
            else
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(3).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Closes the banner after a claim. DaysLogic runs first so the day just counted shows as
    /// claimed. After the 0.3 s pause the chest collider, only when the countdown is 0, and the
    /// circle collider are re-enabled, then the grandparent is hidden.
    /// </summary>
    IEnumerator DeactivateBanner()
    {
        dailyRewardsButton.GetComponent<DailyRewardsButton>().DaysLogic();
        fadeConfirmDailyRewards.SetBool("Fade", false);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        yield return new WaitForSeconds(0.3f);

        if(EncryptedPlayerPrefs.GetInt("SpecialTreasure") == 0)
        {
            dailyRewardsBanner.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
        }
        dailyRewardsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        transform.parent.parent.gameObject.SetActive(false);
    }

    void OnAdRewarded(object sender, Reward e)
    {
        // DailyRewardAds counts ad rewards in plain PlayerPrefs; Firebase receives the running
        // total, while FacebookEvents receives 1 per reward.
        PlayerPrefs.SetInt("DailyRewardAds", PlayerPrefs.GetInt("DailyRewardAds") + 1);
        FirebaseAnalytics.LogEvent("DailyRewardAds", "ads", PlayerPrefs.GetInt("DailyRewardAds")); 
        FacebookEvents.LogEvent("DailyRewardAds", "ads", 1, 1d);

        // Same payout as a direct claim: quantity 5 adds 5 jewels with CallNonStaticEmission(5,
        // 0), while quantity 50 adds 50 coins with CallNonStaticEmission(20, 1).
        if(quantity < 11)
        {
            CoinParticle.CallNonStaticEmission(quantity,0);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + quantity);
        }
        else
        {
            CoinParticle.CallNonStaticEmission(20,1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + quantity);
        }

        // Capped at 10, the count at which DailyRewardsButton.ButtonChecker restarts the cycle.
        if(EncryptedPlayerPrefs.GetInt("DailyRewards") < 10)
        {
            EncryptedPlayerPrefs.SetInt("DailyRewards", EncryptedPlayerPrefs.GetInt("DailyRewards") + 1);
        }

        // Both handlers are dropped so a later video shown from elsewhere does not pay this reward
        // again.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
        AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
        StartCoroutine(DeactivateBanner());
    }

    /// <summary>
    /// A video closed before its reward gives both choices their colliders back.
    /// </summary>
    void OnAdClosed(object sender, System.EventArgs e)
    {
        AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
        transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        transform.parent.GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
    }

    void OnMouseDown()
    {
        // Shrinks to 80% while pressed; for the ad choice, the shading is refreshed to reflect
        // connectivity and ad load at the moment of the press.
        transform.localScale *= 0.8f;

        if(choiceReward == 2)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                transform.GetChild(3).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }
            else
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(3).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        // Particles start from child 0's position, set before any emission below.
        CoinParticle.particlePosition = transform.GetChild(0).position;
        if(choiceReward == 1)
        {
            if(quantity < 11)
            {
                CoinParticle.CallNonStaticEmission(quantity,0);
                GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
                EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + quantity);
            }
            else
            {
                CoinParticle.CallNonStaticEmission(20,1);
                GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
                EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + quantity);
            }

            if(EncryptedPlayerPrefs.GetInt("DailyRewards") < 10)
            {
                EncryptedPlayerPrefs.SetInt("DailyRewards", EncryptedPlayerPrefs.GetInt("DailyRewards") + 1);
            }

            StartCoroutine(DeactivateBanner());
            // The two choices are the parent's first two children. Both colliders are disabled so
            // a second tap during the 0.3 s close cannot claim again. By this point,
            // StartCoroutine has already run DeactivateBanner up to its wait.
            transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
            transform.parent.GetChild(1).GetComponent<CircleCollider2D>().enabled = false;

        }
        else
        {
            if(Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                // Subscribed before the ad is shown, so the reward callback cannot arrive
                // unhandled; one left by a video closed before its reward is removed first.
                AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
                AdsController.rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
                AdsController.rewardBasedVideoAd.OnAdClosed += OnAdClosed;

                // Both choices stay disabled while the video plays; OnAdClosed re-enables them if
                // the video closes before its reward.
                transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
                transform.parent.GetChild(1).GetComponent<CircleCollider2D>().enabled = false;
                AdsController.ShowRewardedAd();
            }
            else
            {
                // Offline or with no ad loaded, nothing is granted and the choice is only greyed;
                // its collider stays enabled for another try.
                transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                transform.GetChild(3).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }
    }

    void OnDisable()
    {
        // Removing a handler that is not subscribed does nothing, so this also runs when no ad was
        // shown; it keeps a hidden or destroyed choice from receiving ad callbacks.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
        AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
    }

    void OnDestroy()
    {
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
        AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
    }
}
