/*
 * Runs a tappable banner whose tap behaviour is chosen by the integer interaction. A press shrinks
 * the banner, and the release restores it and then branches. The branches write encrypted pref
 * timestamps, restart ClimateLogic's shared event countdown coroutine, and close a banner through
 * DeactivateBanner, either this one or the one on cancelEvents. Branch 4 shows a rewarded video
 * and subscribes OnAdRewarded to the static ad object. That handler extends the event dates and
 * then runs the same restart-and-close path. OnEnable only adjusts the first child's text size
 * from interaction and the language pref.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using System;
using Firebase.Analytics;

/// <summary>
/// 点击事件banner的事件
/// </summary>

public class SoccerEventButton : MonoBehaviour 
{	
	/// <summary>
	/// Captured in Start and restored on release, so the 0.8 press shrink is undone by assignment
	/// rather than by dividing back.
	/// </summary>
	private Vector3 originalSize;
	[HideInInspector]
	public int climate;
    /// <summary>
    /// Picks the branch in OnEnable and OnMouseUp. Values 1 to 4 have their own tap branches, and
    /// any other value, such as 0 or 5, closes the cancelEvents banner on tap.
    /// </summary>
    public int interaction = 0;
    public GameObject mainMenu;
    public StoreButton storeButton;
    public CancelEventBanner cancelEvents;
    public ClimateLogic climateLogic;

    public SpriteRenderer plusSprite;
    public Animator jetCat;
    public Animator fadeEvent;

    /// <summary>
    /// Runs on every enable, so the text size follows the current language pref; unlisted
    /// interaction values leave the size unchanged.
    /// </summary>
    private void OnEnable()
    {

        if (interaction == 1)
        {
            if (PlayerPrefs.GetInt("language") == 11)
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.4f;
            }
            else
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.51f;
            }
        }
        else if (interaction == 4)
        { //for + coins 
            if (PlayerPrefs.GetInt("language") == 7)
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.47f;
            }
            else if (PlayerPrefs.GetInt("language") == 9)
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.45f;
            }
            else
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.51f;
            }
        }
        else if (interaction == 5)
        {
            if (PlayerPrefs.GetInt("language") == 7)
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.38f;
            }
            else
            {
                transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.51f;
            }
        }
    }

    void Start () 
	{
		originalSize = transform.localScale;
	}

    /// <summary>
    /// First disables every collider under the parent so the banner can't be tapped again while it
    /// fades. After 0.3 seconds it re-enables the main menu colliders. Interaction 2 hides the
    /// banner's objects at once, while every other value waits another second before hiding them.
    /// </summary>
    public IEnumerator DeactivateBanner()
    {
        foreach(Collider2D coll in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }
        fadeEvent.SetBool("Fade", false);
        jetCat.SetBool("Stay", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0,1f);
        transform.parent.parent.GetComponent<Animator>().SetBool("Grow",false);
        yield return new WaitForSeconds(0.3f);
        plusSprite.enabled = true;
        // Interaction 3 also clears the static red-envelope flag before GameLogic restarts the
        // climate.
        if (interaction == 3)
        {
            ClimateLogic.redEnvelopeActive = false;
            GameLogic.Instance.StartClimate();
        }
        foreach (Collider2D coll in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = true;
        }
        if (interaction == 2)
        {
            jetCat.transform.parent.gameObject.SetActive(false);
            transform.parent.parent.parent.gameObject.SetActive(false);

        }else
        {
            yield return new WaitForSeconds(1f);
            jetCat.transform.parent.gameObject.SetActive(false);
            transform.parent.parent.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reward callback: BrownEnvelope is set two days ahead and EventEnd one day ahead, both at the
    /// exact current time. The view count is incremented in prefs before it is logged, so the
    /// logged value includes this view.
    /// </summary>
    void OnAdRewarded(object sender, Reward e)
    {
        EncryptedPlayerPrefs.SetString("BrownEnvelope", DateTime.Now.AddDays(2).ToString());
        EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddDays(1).ToString());

        PlayerPrefs.SetInt("ContinueEventAds", PlayerPrefs.GetInt("ContinueEventAds") + 1);
        FirebaseAnalytics.LogEvent("ContinueEventAds", "ads", PlayerPrefs.GetInt("ContinueEventAds"));
        FacebookEvents.LogEvent("ContinueEventAds","ads",1);
        // The old countdown is stopped before the field is replaced, so two countdowns never run
        // against the same field.
        if (climateLogic.countDownEvent != null)
            climateLogic.StopCoroutine(climateLogic.countDownEvent);
        climateLogic.countDownEvent = climateLogic.EventCountDown();
        climateLogic.StartCoroutine(climateLogic.countDownEvent);
        climateLogic.weatherButton.transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(DeactivateBanner());
        // Unsubscribes after use so a later reward on the shared static ad object doesn't rerun
        // this banner's logic.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
    }

	void OnMouseDown()
	{
		// Scale 1 becomes 0.8 while pressed.
		transform.localScale *= 0.8f;
	}

	void OnMouseUp()
	{
		transform.localScale = originalSize;
        //if the banner is to change the climate
        if(interaction == 1)
        {
            //将天气概率转化为实际天气
            EncryptedPlayerPrefs.SetInt("ActualClimate", climate);
            //开启天气事件结束倒计时
            EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddDays(1).ToString());
            climateLogic.ChangeComponents();
            cancelEvents.StartCoroutine(cancelEvents.DeactivateBanner());
            //开启天气按钮
            climateLogic.weatherButton.transform.GetChild(0).gameObject.SetActive(true);
            if (climateLogic.countDownEvent != null)
                climateLogic.StopCoroutine(climateLogic.countDownEvent);
            climateLogic.countDownEvent = climateLogic.EventCountDown();
            climateLogic.StartCoroutine(climateLogic.countDownEvent);
        }
        //关闭天气banner
        else if (interaction == 2)
        {
            if (climateLogic.countDownEvent != null)
                climateLogic.StopCoroutine(climateLogic.countDownEvent);
            climateLogic.countDownEvent = climateLogic.EventCountDown();
            climateLogic.StartCoroutine(climateLogic.countDownEvent);
            StartCoroutine(DeactivateBanner());
        }
        else if (interaction == 3)
        {
            // Stores .Date, which is midnight two days ahead, unlike OnAdRewarded's exact time;
            // EventEnd is deleted rather than reset here.
            EncryptedPlayerPrefs.SetString("BrownEnvelope", DateTime.Now.AddDays(2).Date.ToString());
            EncryptedPlayerPrefs.DeleteKey("EventEnd");
            StartCoroutine(DeactivateBanner());
            mainMenu.transform.GetChild(12).GetChild(0).gameObject.SetActive(false);
            if (climateLogic.countDownEvent != null)
                climateLogic.StopCoroutine(climateLogic.countDownEvent);
            climateLogic.ChangeComponents();
        }
        //+ coins to watch video
        else if (interaction == 4)
		{
            // With no ad loaded, the tap does nothing beyond restoring the scale.
            if (AdsController.Loaded)
            {
                // In the macOS editor the reward is granted directly without showing an ad.
                if(Application.platform == RuntimePlatform.OSXEditor)
                {
                    OnAdRewarded(null, null);
                }
                else{
                    if (climateLogic.countDownEvent != null)
                        climateLogic.StopCoroutine(climateLogic.countDownEvent);
                    // Removing before adding keeps a single subscription even after repeated taps.
                    AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
                    AdsController.rewardBasedVideoAd.OnAdRewarded += new EventHandler<Reward>(OnAdRewarded);
                    AdsController.ShowRewardedAd();
                }

            }
        }
			else
		{
            cancelEvents.StartCoroutine(cancelEvents.DeactivateBanner());
        }
    }

    private void OnDisable()
    {
        // Also unsubscribes on disable and destroy so the static ad object never calls back into
        // an inactive or destroyed banner.
        AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
    }
    private void OnDestroy()
    {
        AdsController.rewardBasedVideoAd.OnAdRewarded -= new EventHandler<Reward>(OnAdRewarded);
    }
}
