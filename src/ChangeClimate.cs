/*
 * Makes this sprite a button that shows a rewarded video ad and, once the reward arrives, stores a
 * new climate code in EncryptedPlayerPrefs "ActualClimate". The sprite uses pixelPerfect when the
 * network is reachable and AdsController.Loaded is true, and blackWhite otherwise. OnMouseUp
 * subscribes OnAdRewarded and OnAdClosed before showing the ad. OnAdRewarded then signals
 * cancelWeather and hides this object, and OnDisable and OnDestroy detach both handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Firebase.Analytics;

public class ChangeClimate : MonoBehaviour
{
	private Vector3 originalSize;
	private int random;
	private int randomClimate;
	private List<int> dayClimates;
	private List<int> nightClimates;
	public Material pixelPerfect;
	public Material blackWhite;
	public ClimateLogic climateLogic;
	public CancelWeather cancelWeather;

	void OnEnable () 
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(AdsController.Loaded)
				GetComponent<SpriteRenderer>().material = pixelPerfect;
			else
				GetComponent<SpriteRenderer>().material = blackWhite;
		}
		else
			GetComponent<SpriteRenderer>().material = blackWhite;
	}

	void Start()
	{
		// Captured once so OnMouseUp can undo the 0.8 press shrink.
		originalSize = transform.localScale;
	}

	public void OnAdRewarded(object sender, Reward args)
	{
		Debug.Log("The ad was successfully shown.");

		PlayerPrefs.SetInt("ChangeClimateAds", PlayerPrefs.GetInt ("ChangeClimateAds") + 1);
		FirebaseAnalytics.LogEvent ("ChangeClimateAds", "ads", PlayerPrefs.GetInt ("ChangeClimateAds"));
		FacebookEvents.LogEvent ("ChangeClimateAds", "changeClimateAds", 1, 1);

		random = UnityEngine.Random.Range(0, 101);

		// "HHmm" yields 24-hour time as a number, e.g. 17:45 becomes 1745, so the 600..1759 checks
		// treat 06:00–17:59 as daytime.
		int timeNow = int.Parse(System.DateTime.Now.ToString("HHmm"));

		// Codes come in pairs, odd for daytime and even for night, and each branch picks from the
		// two other pairs. E.g. for current code 3, Range(0, 71) gives 0..70: 0..55 (56 outcomes)
		// leads to 1 or 2, and 56..70 leads to 5 or 6. A stored code outside 1..6 leaves
		// randomClimate at its previous value.
		if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 1 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 2)
		{
			// Integer Range excludes the maximum, so this gives 0..45, and 31 of the 46 outcomes
			// pick pair 3/4.
			random = UnityEngine.Random.Range(0, 46);

			if(random <= 30)
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 3;
				else
					randomClimate = 4;
			}
			else
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 5;
				else
					randomClimate = 6;
			}
		}
		else if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 3 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 4)
		{
			random = UnityEngine.Random.Range(0, 71);

			if(random <= 55)
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 1;
				else
					randomClimate = 2;
			}
			else
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 5;
				else
					randomClimate = 6;
			}
		}
		else if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 5 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 6)
		{
			// This gives 0..84, so 56 outcomes pick pair 1/2 and 29 pick pair 3/4.
			random = UnityEngine.Random.Range(0, 85);

			if(random <= 55)
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 1;
				else
					randomClimate = 2;
			}
			else
			{
				if(timeNow >= 0600 && timeNow <= 1759)
					randomClimate = 3;
				else
					randomClimate = 4;
			}
		}

		EncryptedPlayerPrefs.SetInt("ActualClimate", randomClimate);

		cancelWeather.changeClimate = true;
		cancelWeather.StartCoroutine (cancelWeather.DeactivateBanner ());
		// Relies on the ninth child of the parent being the object to hide.
		transform.parent.GetChild(8).gameObject.SetActive(false);
		// Detaching here keeps a later reward from rolling the climate again through this
		// instance.
		AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
		gameObject.SetActive(false);
	}

	void OnMouseDown()
	{
		transform.localScale *= 0.8f;
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(AdsController.Loaded)
				GetComponent<SpriteRenderer>().material = pixelPerfect;
			else
				GetComponent<SpriteRenderer>().material = blackWhite;
		}
		else
			GetComponent<SpriteRenderer>().material = blackWhite;
	}

	void OnMouseUp()
	{
		transform.localScale = originalSize;
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (AdsController.Loaded)
			{
				// Removing before adding leaves a single OnAdRewarded subscription after repeated
				// taps.
				AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
				AdsController.rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
				AdsController.rewardBasedVideoAd.OnAdClosed += OnAdClosed;
				AdsController.ShowRewardedAd();
			}
			else
				GetComponent<SpriteRenderer>().material = blackWhite;
		}
		else
			GetComponent<SpriteRenderer>().material = blackWhite;
	}

	/// <summary>
	/// Detaches itself so the sound plays once per closed ad.
	/// </summary>
	private void OnAdClosed(object sender, EventArgs e)
	{
		AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
		cancelWeather.GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1);
	}

	void OnDisable()
	{
		// rewardBasedVideoAd is reached through the type, so it outlives this object, and its
		// events are cleared here.
		AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
		AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
	}

	void OnDestroy()
	{
		AdsController.rewardBasedVideoAd.OnAdRewarded -= OnAdRewarded;
		AdsController.rewardBasedVideoAd.OnAdClosed -= OnAdClosed;
	}
}
