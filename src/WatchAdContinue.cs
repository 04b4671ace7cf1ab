/*
 * Continue button for mini game 3 that costs one rewarded ad. It uses the pixelPerfect material
 * when the device is online and AdsController reports a loaded ad, and blackWhite otherwise. A tap
 * shows the ad, and only the reward callback starts ContinueOff. ContinueOff spends one attempt,
 * closes the panel's buttons in a staggered order, snaps the runner level back to the start of its
 * block of 12 phases and restarts the runner, score and mountain animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Firebase.Analytics;

public class WatchAdContinue : MonoBehaviour
{
	private Vector3 originalScale;
	public AquariumGameLogic3 aquariumGameLogic3;
	public FishGame3Aquarium fishRunner;
	public MountainMoveRunner mountainMoveRunner;
	public Material pixelPerfect, blackWhite;

    private void OnEnable()
    {
		// The material is chosen on each enable and again on each press.
		if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
		{
			GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
		}
		else
		{
			GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
		}
	}

    private void Start()
	{
		originalScale = transform.localScale;
	}

	IEnumerator ContinueOff()
	{
		// Spends one of the attempts that RetryMiniGames resets to 3.
		AquariumGameLogic3.attempts -= 1;

		// Children 2 and 3 stop taking taps first; then 3, 2 and finally 0, 1 and 4 animate out,
		// with short pauses between them.
		transform.parent.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
		transform.parent.transform.GetChild(3).GetComponent<BoxCollider2D>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		transform.parent.transform.GetChild(3).GetComponent<Animator>().SetBool("Grow", false);
		yield return new WaitForSeconds(0.1f);
		transform.parent.transform.GetChild(2).GetComponent<Animator>().SetBool("Grow", false);
		yield return new WaitForSeconds(0.1f);
		transform.parent.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", false);
		transform.parent.transform.GetChild(1).GetComponent<Animator>().SetBool("Fade", false);
		yield return new WaitForSeconds(0.3f);
		transform.parent.transform.GetChild(4).GetComponent<Animator>().SetBool("Fade", false);
		// Rounds phase down to a multiple of 12, e.g. 29 becomes 24.
		MountainMoveRunner.phase = 12 * Mathf.FloorToInt(MountainMoveRunner.phase / 12f);
		mountainMoveRunner.StartCoroutine(mountainMoveRunner.ChangeLevel(true));
		yield return new WaitForSeconds(0.2f);

		fishRunner.transform.GetChild(0).GetComponent<Animator>().Rebind();
		for (int i = 0; i < fishRunner.transform.GetChild(0).GetChild(0).childCount; i++)
		{
			fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
		}
		mountainMoveRunner.GetComponent<Animator>().enabled = true;
		aquariumGameLogic3.StartCoroutine(aquariumGameLogic3.scoreStart);
		// Because phase is a multiple of 12, phase / 2 is a whole number. This layer therefore
		// starts 0.01 into a cycle and the second layer half a cycle later.
		mountainMoveRunner.GetComponent<Animator>().Play("MoveMountains", 0, (MountainMoveRunner.phase / 2) + 0.01f);

		mountainMoveRunner.transform.parent.GetChild(1).GetComponent<Animator>().Play("MoveMountains", 0, (MountainMoveRunner.phase / 2) + 0.5f + 0.01f);

		// The runner's particle emission is stopped before the runner is shown again.
		var emission = fishRunner.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().emission;
		emission.rateOverTime = 0;

		mountainMoveRunner.transform.parent.GetChild(1).GetComponent<Animator>().enabled = true;
		fishRunner.transform.gameObject.SetActive(true);
		transform.parent.gameObject.SetActive(false);
	}

	private void OnMouseDown()
	{
		GetComponent<Animator>().enabled = false;
		transform.localScale *= 0.8f;
		if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
		{
			GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
		}
		else
		{
			GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
		}
	}

	private void OnMouseUp()
	{
		transform.localScale = Vector3.one;
		GetComponent<Animator>().enabled = true;

		if (Application.internetReachability != NetworkReachability.NotReachable && AdsController.Loaded)
		{
			// The handler is removed before it is added on every tap, and removed when the reward
			// arrives or the object is disabled, so it never fires twice for one ad.
			AdsController.rewardBasedVideoAd.OnAdRewarded -= (this.OnAdRewarded);
			AdsController.rewardBasedVideoAd.OnAdRewarded += (this.OnAdRewarded);
			AdsController.ShowRewardedAd();
		}
		else
		{
			GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
		}
	}

	private void OnAdRewarded(object sender, Reward e)
	{
		// The saved count grows by one per reward and its new total goes to Firebase, while the
		// Facebook event always sends 1.
		PlayerPrefs.SetInt("MiniGame3ContinueAd", PlayerPrefs.GetInt("MiniGame3ContinueAd") + 1);
		FirebaseAnalytics.LogEvent("MiniGame3ContinueAd", "ads", PlayerPrefs.GetInt("MiniGame3ContinueAd"));
		FacebookEvents.LogEvent("MiniGame3ContinueAd", "ads", 1, 1);

		AdsController.rewardBasedVideoAd.OnAdRewarded -= (this.OnAdRewarded);
		StartCoroutine(ContinueOff());
	}
	private void OnDisable()
	{
		AdsController.rewardBasedVideoAd.OnAdRewarded -= (this.OnAdRewarded);
	}

	private void OnDestroy()
	{
		AdsController.rewardBasedVideoAd.OnAdRewarded -= (this.OnAdRewarded);
	}
}
