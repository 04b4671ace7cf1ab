/*
 * Runs a shop button that either repairs a gear slot's line or buys baits, paid with coins or by
 * watching a rewarded video ad. On release, a coin button checks the balance and then calls
 * RepairLine or BuyBaits directly, or opens the store. An ad button subscribes OnAdRewarded and
 * shows the ad, and that handler logs analytics, runs the same purchase method and unsubscribes
 * itself. Both purchase methods update EncryptedPlayerPrefs, refresh the sibling buttons and close
 * the description banner through CancelDescription.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using VoxelBusters.NativePlugins;

public class BaitsRepairAd : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// buyAd picks ad payment over coins; repairBuy false means this button repairs a line and true
    /// means it buys baits, in both OnMouseUp and OnAdRewarded.
    /// </summary>
    public bool buyAd, repairBuy;
    /// <summary>
    /// gearcat and buyNumber build the pref keys: gearcat 2 and buyNumber 3 write "Slot2LineLife3"
    /// in RepairLine and select bait 3 in BuyBaits.
    /// </summary>
    public int priceCost, gearcat, buyNumber, maxLineLife;
    public Material pixelPerfect, blackWhite;
    public GameObject storeButton, cancelDescription;
    public GameObject[] linesButtons;
    public BaitButton[] baitsButtons;

    void OnEnable()
    {
        // Only ad buttons change material, and the check reruns on every enable, so reopening the
        // banner reflects current connectivity and ad readiness.
        if (buyAd)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }

            else
            {
                GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }
    }

	private void Start ()
    {
        originalSize = transform.localScale;
	}
	
	private void RepairLine()
    {
        // Restores the slot's line life to maxLineLife and counts the repair before the line
        // buttons below reread the prefs.
        EncryptedPlayerPrefs.SetInt("Slot" + gearcat + "LineLife" + buyNumber, maxLineLife);
        EncryptedPlayerPrefs.SetInt("RepairGear", EncryptedPlayerPrefs.GetInt("RepairGear") + 1);

        // The balance was already compared to priceCost in OnMouseUp, so here the price is
        // subtracted without another check.
        if (!buyAd)
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") - priceCost);

        // At tutorial step 2 achievements are skipped and the button's third child is hidden
        // instead.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") != 2)
            AchievementVerifier.Instance.AchievementProgressLogic();

        else
            transform.GetChild(2).gameObject.SetActive(false);

        for (int i = 0; i < linesButtons.Length; i++)
            linesButtons[i].GetComponent<LineButton>().LineLogic();

        // Passing buyAd lets DeactivateBanner skip its close sound after an ad purchase.
        cancelDescription.GetComponent<CancelDescription>().StartCoroutine(cancelDescription.GetComponent<CancelDescription>().DeactivateBanner(buyAd));
    }

    private void BuyBaits()
    {
        EncryptedPlayerPrefs.SetInt("SelectedBait" + gearcat, buyNumber);

        int x;
        // x is the number of baits granted: 10 for a coin purchase, 5 for an ad.
        if (!buyAd)
        {
            x = 10;
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") - priceCost);
        }

        else
            x = 5;

        EncryptedPlayerPrefs.SetInt("TotalBait", EncryptedPlayerPrefs.GetInt("TotalBait") + x);

        AchievementVerifier.Instance.AchievementProgressLogic();

        EncryptedPlayerPrefs.SetInt("BaitQuantity" + buyNumber, EncryptedPlayerPrefs.GetInt("BaitQuantity" + buyNumber) + x);
        NPBinding.GameServices.ReportProgressWithGlobalID("Poor little things!", 100, (bool _success, string _error) => {
            if(_success){}});

        // Casting to double avoids integer division; for example, TotalBait 25 over 50 steps gives
        // 0.5, reported as 50 percent.
        double division = (double)EncryptedPlayerPrefs.GetInt("TotalBait") / (double)NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("A worm masacre!!!");
        division *= 100;
        NPBinding.GameServices.ReportProgressWithGlobalID("A worm masacre!!!", division, (bool _success, string _error) => {
            if(_success){}});

        for (int i = 0; i < baitsButtons.Length; i++)
            baitsButtons[i].GetComponent<BaitButton>().BaitLogic();

        cancelDescription.GetComponent<CancelDescription>().StartCoroutine(cancelDescription.GetComponent<CancelDescription>().DeactivateBanner(buyAd));
    }

    public void OnAdRewarded(object sender, Reward args)
    {
        if (!repairBuy)
        {
            // Ad counters live in plain PlayerPrefs and their running totals are sent as the event
            // values.
            PlayerPrefs.SetInt("RepairAds", PlayerPrefs.GetInt("RepairAds") + 1);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RepairAds", "ads", PlayerPrefs.GetInt("RepairAds"));
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAds", "rewardedAds", PlayerPrefs.GetInt("RepairAds"));

            FacebookEvents.LogEvent("RewardedAds", "rewardedAds");
            RepairLine();
        }

        else
        {
            PlayerPrefs.SetInt("BaitsAds", PlayerPrefs.GetInt("BaitsAds") + 1);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("BaitsAds", "ads", PlayerPrefs.GetInt("BaitsAds"));
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAds", "rewardedAds", PlayerPrefs.GetInt("BaitsAds"));

            FacebookEvents.LogEvent("BaitsAds", "baitsAds");
            FacebookEvents.LogEvent("RewardedAds", "rewardedAds");
            BuyBaits();
        }

        // Removing the handler after the reward keeps a later ad shown by another button from also
        // paying out here.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;

        if (!buyAd)
        {
            if (!repairBuy)
            {
                // Equal price and balance is allowed; only a price above the balance opens the
                // store.
                if (priceCost > EncryptedPlayerPrefs.GetInt("coin_currency_ID"))
                {
                    Debug.Log("No te alcanza para reparar la red");
                    storeButton.GetComponent<StoreButton>().StartCoroutine(storeButton.GetComponent<StoreButton>().ActivateStore());
                }

                else
                {
                    Debug.Log("Te alcanza para reparar la red");
                    RepairLine();
                    GetComponent<AudioFromAnim>().PlayAudioSFX2(1);
                }
            }

            else
            {
                if (priceCost > EncryptedPlayerPrefs.GetInt("coin_currency_ID"))
                {
                    Debug.Log("No te alcanza para comprar carnadas");
                    storeButton.GetComponent<StoreButton>().StartCoroutine(storeButton.GetComponent<StoreButton>().ActivateStore());
                }

                else
                {
                    Debug.Log("Te alcanza para comprar carnadas");
                    BuyBaits();
                    GetComponent<AudioFromAnim>().PlayAudioSFX2(0);
                }
            }
        }

        else
        {
            // The handler is attached only right before the ad is shown, so the reward goes to the
            // button that was tapped; one left by an ad closed before its reward is removed first.
            if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
            {
                AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
                AdsController.rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
                AdsController.ShowRewardedAd();
            }
        }
    }

    private void OnDisable()
    {
        // The ad event source outlives this button, so the handler is removed whenever the button
        // is disabled or destroyed.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
    }
	
	private void OnDestroy()
    {
        AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
    }
}
