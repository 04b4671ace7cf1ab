/*
 * Decides once, when the object wakes, whether the daily-rewards button is shown, using dates and
 * counters kept in EncryptedPlayerPrefs; on release it opens the banner that lists the reward
 * days. SpecialTreasureLogic must run before ButtonChecker because ButtonChecker reads the
 * loginDay it sets. ButtonChecker in turn sets startDay and actualDate, which DaysLogic and
 * ActivateBanner compare against later. DailyRewards counts rewards claimed in the cycle that
 * began on FirstDayCicle, so the next reward is due on FirstDayCicle plus that many days.
 * SpecialTreasure is a countdown lowered by one when the object wakes on a later date than
 * LoginDay, and at zero the chest in the banner becomes clickable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardsButton : MonoBehaviour
{
    /// <summary>
    /// Captured in Awake so OnMouseUp can restore the exact scale, whatever the 0.8 press shrink
    /// did.
    /// </summary>
    private Vector3 originalSize;
    private Color blueOutlineText = new Color(0f,169f/255f,201f/255f,1f);

    /// <summary>
    /// Set when the treasure count changed during this wake-up; ActivateBanner then plays the Toing
    /// tag animation once and clears it.
    /// </summary>
    private bool showNumber;
    /// <summary>
    /// Offset added to the displayed treasure count before the 0.3 s pause when showNumber is set;
    /// ButtonChecker sets it to 1 on a cycle restart, so the label shows one more and then drops to
    /// the stored count.
    /// </summary>
    private int value;
    public GameObject daysParent, dailyRewardsBanner;
    public SpriteRenderer storePlusImage;
    public Animator idleChest, yellowTagCount, fadeDailyRewards;

    /// <summary>
    /// Filled by SpecialTreasureLogic and ButtonChecker during Awake and read later by DaysLogic
    /// and ActivateBanner, so those rely on Awake having run.
    /// </summary>
    DateTime startDay, loginDay, actualDate;
    TimeSpan timeleft;
    string timeString;

    public Material pixelPerfect, blackWhite;

    void Awake()
    {
        value = 0;
        showNumber = false;
        // Init comes before the two calls below because both read and write through
        // EncryptedPlayerPrefs.
        EncryptedPlayerPrefs.Init();
        // Order matters: ButtonChecker compares today's date with the loginDay set here.
        SpecialTreasureLogic();
        ButtonChecker();
        // Captured after ButtonChecker, which may have deactivated this object; Awake still runs
        // to the end, so the scale is recorded either way.
        originalSize = transform.localScale;
        // The banner starts hidden and only ActivateBanner shows it.
        dailyRewardsBanner.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets up or loads the treasure countdown and loginDay. With no SpecialTreasure key it picks
    /// 3, 5 or 7 at random, stores the pick as both GiftSpecialTreasure and SpecialTreasure, stamps
    /// LoginDay with today and writes the number to the banner label. Otherwise it re-rolls the
    /// countdown when LoginDay reads "0" or null, then loads loginDay from the stored string,
    /// falling back to today when that string is missing or empty.
    /// </summary>
    public void SpecialTreasureLogic()
    {
        if(!EncryptedPlayerPrefs.HasKey("SpecialTreasure"))
        {
            showNumber = true;
            int[] SpecialTreasureDays = new int[] {3, 5, 7};
            // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2.
            int SpecialTreasureR = UnityEngine.Random.Range(0, SpecialTreasureDays.Length);
            loginDay = DateTime.Now.Date;
            EncryptedPlayerPrefs.SetInt("GiftSpecialTreasure", SpecialTreasureDays[SpecialTreasureR]);
            EncryptedPlayerPrefs.SetInt("SpecialTreasure", SpecialTreasureDays[SpecialTreasureR]);
            EncryptedPlayerPrefs.SetString("LoginDay", DateTime.Now.Date.ToString());
            // This is the same text mesh that ActivateBanner writes the count into, so the banner
            // must keep this child path.
            dailyRewardsBanner.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = EncryptedPlayerPrefs.GetInt("SpecialTreasure").ToString();
        }
        else 
        {
            if(EncryptedPlayerPrefs.GetString("LoginDay") == "0" || EncryptedPlayerPrefs.GetString("LoginDay") == null)
            {
                showNumber = true;
                int[] SpecialTreasureDays = new int[] {3, 5, 7};
                int SpecialTreasureR = UnityEngine.Random.Range(0, SpecialTreasureDays.Length);
                // Only SpecialTreasure is re-rolled here; GiftSpecialTreasure keeps its first-run
                // value.
                EncryptedPlayerPrefs.SetInt("SpecialTreasure", SpecialTreasureDays[SpecialTreasureR]);
                EncryptedPlayerPrefs.SetString("LoginDay", DateTime.Now.Date.ToString());
            }

            if(!EncryptedPlayerPrefs.HasKey("LoginDay") || EncryptedPlayerPrefs.GetString("LoginDay") == string.Empty)
            {
                EncryptedPlayerPrefs.SetString("LoginDay", DateTime.Now.Date.ToString());
                loginDay = DateTime.Now.Date;
            }
            else
            {
                // DateTime.Parse reads back the text written by DateTime.ToString, so both sides
                // rely on the same date format.
                loginDay = DateTime.Parse(EncryptedPlayerPrefs.GetString("LoginDay"));
            }
        }
    }

    /// <summary>
    /// Decides the button's visibility from the due date, startDay plus DailyRewards days. If the
    /// reward is due today and fewer than 10 are claimed, the button is shown. If it is due later,
    /// meaning today's reward is already taken, the button shows only when the treasure countdown
    /// is 0. With 10 claimed and the due date today or earlier, the cycle restarts from today and
    /// the button is shown. Any other case hides it. Afterwards the treasure countdown is lowered.
    /// </summary>
    public void ButtonChecker()
    {
        if(!EncryptedPlayerPrefs.HasKey("DailyRewards"))
        {
            EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
            startDay = DateTime.Now.Date;
            EncryptedPlayerPrefs.SetString("FirstDayCicle", startDay.ToString());
        }
        else
        {
            // A cycle start reading "0", null or empty restarts the cycle from today with nothing
            // claimed, before the Parse below reads it.
            if(EncryptedPlayerPrefs.GetString("FirstDayCicle") == "0" || EncryptedPlayerPrefs.GetString("FirstDayCicle") == null || EncryptedPlayerPrefs.GetString("FirstDayCicle") == string.Empty)
            {
               EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
               EncryptedPlayerPrefs.SetString("FirstDayCicle", DateTime.Now.Date.ToString());
            }
            startDay = DateTime.Parse(EncryptedPlayerPrefs.GetString("FirstDayCicle"));
        }

        // Kept in a field because DaysLogic and ActivateBanner compare against it later.
        actualDate = DateTime.Now.Date;

        // Example: the cycle began on day D with 3 claimed, so the reward is due on D+3. Waking on
        // D+3 shows the button. On D+2 it shows only for a chest at 0. On D+4 it is hidden,
        // because 3 is below 10 and the due date has passed.
        if(startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")).Date == actualDate.Date && EncryptedPlayerPrefs.GetInt("DailyRewards") < 10)
        {
            this.gameObject.SetActive(true);
        }
        else if(startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")).Date > actualDate.Date)
        {
            if(EncryptedPlayerPrefs.GetInt("SpecialTreasure") == 0)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        else if(EncryptedPlayerPrefs.GetInt("DailyRewards") >= 10 && (actualDate.Date >= startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")).Date || startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")).Date < actualDate.Date))//llegó al dia 10 o días más, por tanto reinicia
        {
            // Restart: the count goes back to 0, the cycle starts today, and value 1 makes the
            // banner label step down after the pause.
            value = 1;
            EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
            EncryptedPlayerPrefs.SetString("FirstDayCicle", DateTime.Now.Date.ToString());
            startDay = DateTime.Now.Date;
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        DateTime t1 = DateTime.Now;
        // Lowers the countdown by one whenever today's date is later than loginDay, however many
        // days have passed: a LoginDay two days back takes 5 to 4, not 3. Restamping LoginDay
        // makes later wake-ups on the same day skip this.
        if((t1.Date - loginDay.Date).Days > 0 && EncryptedPlayerPrefs.GetInt("SpecialTreasure") > 0)
        {
            showNumber = true;
            EncryptedPlayerPrefs.SetInt("SpecialTreasure", EncryptedPlayerPrefs.GetInt("SpecialTreasure") -1);
            EncryptedPlayerPrefs.SetString("LoginDay", DateTime.Now.Date.ToString());
            loginDay = DateTime.Parse(EncryptedPlayerPrefs.GetString("LoginDay"));
        }

    }

    /// <summary>
    /// Paints each child of daysParent by comparing its index with DailyRewards. Days below it
    /// count as claimed: child 0 on, children 1, 2 and 8 in pixelPerfect. The day equal to it is
    /// highlighted, with child 4 on, only if it is due today. All others use blackWhite. Example:
    /// with 2 claimed and day 2 due today, days 0 and 1 are claimed, day 2 is highlighted and day 3
    /// onward are grey. RewardButton calls this again after a claim.
    /// </summary>
    public void DaysLogic()
    {
        for(int i = 0; i < daysParent.transform.childCount; i++)
        {
            if(i < EncryptedPlayerPrefs.GetInt("DailyRewards"))
            {
                daysParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                daysParent.transform.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                daysParent.transform.GetChild(i).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                daysParent.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
                daysParent.transform.GetChild(i).GetChild(8).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }
            else if(i == EncryptedPlayerPrefs.GetInt("DailyRewards") && startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) == actualDate.Date)
            {
                daysParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                daysParent.transform.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                daysParent.transform.GetChild(i).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                daysParent.transform.GetChild(i).GetChild(4).gameObject.SetActive(true);
                daysParent.transform.GetChild(i).GetChild(8).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }
            else
            {
                daysParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                daysParent.transform.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                daysParent.transform.GetChild(i).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                daysParent.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
                daysParent.transform.GetChild(i).GetChild(8).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }
    }

    /// <summary>
    /// Opens the banner: blocks input, repaints the days, sizes texts for the language, then plays
    /// the fade, sound and grow animations. After 0.3 s it plays the count animation if needed and
    /// re-enables only the colliders that may be used now.
    /// </summary>
    IEnumerator ActivateBanner()
    {
        // Disables every 2D collider under this button's parent, its own included, so nothing
        // reacts while the banner opens.
        foreach(var collider in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = false;
        }

        DaysLogic();
        // Sizes children 4 and 6 by the language index in plain PlayerPrefs; any index not listed
        // gets the same sizes as 2.
        if(PlayerPrefs.GetInt("language") == 2)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.52f;
        }
        else if(PlayerPrefs.GetInt("language") == 3)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.6f;
        }
        else if(PlayerPrefs.GetInt("language") == 4)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.6f;
        }
        else if(PlayerPrefs.GetInt("language") == 5)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.42f;
        }
        else if(PlayerPrefs.GetInt("language") == 6)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.8f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.41f;
        }
        else if(PlayerPrefs.GetInt("language") == 7)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.8f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.33f;
        }
        else if(PlayerPrefs.GetInt("language") == 8)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.31f;
        }
        else if(PlayerPrefs.GetInt("language") == 9)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.8f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.46f;
        }
        else if(PlayerPrefs.GetInt("language") == 10)
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.44f;
        }
        else
        {
            dailyRewardsBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Size = 0.95f;
            dailyRewardsBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.52f;
        }
        storePlusImage.enabled = false;
        dailyRewardsBanner.transform.parent.gameObject.SetActive(true);
        fadeDailyRewards.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        dailyRewardsBanner.GetComponent<Animator>().SetBool("Grow", true);
        // A countdown at 0 starts the chest's repeating Toing loop as the banner opens.
        if(EncryptedPlayerPrefs.GetInt("SpecialTreasure") == 0)
        {
            StartCoroutine(IdleChest());
        }
        // Without showNumber the stored count is shown directly; with it, value is added, so after
        // a restart the label reads one higher until the pause ends.
        if(!showNumber)
        {
            dailyRewardsBanner.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = EncryptedPlayerPrefs.GetInt("SpecialTreasure").ToString();
        }
        else
        {
            dailyRewardsBanner.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = (EncryptedPlayerPrefs.GetInt("SpecialTreasure") + value).ToString();
        }
        // The same 0.3 s delay that RewardButton.DeactivateBanner waits before closing.
        yield return new WaitForSeconds(0.3f);
        if(showNumber)
        {
            showNumber = false;
            yellowTagCount.SetTrigger("Toing");
            dailyRewardsBanner.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = EncryptedPlayerPrefs.GetInt("SpecialTreasure").ToString();
        }
        // Child 0's circle collider is re-enabled in every case.
        dailyRewardsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        // Only the pass where i equals DailyRewards can act, so at most one day collider, today's,
        // is enabled and claimed days stay unclickable.
        for(int i = 0; i < EncryptedPlayerPrefs.GetInt("DailyRewards") + 1; i++)
        {
            if(i == EncryptedPlayerPrefs.GetInt("DailyRewards") && startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) == actualDate.Date)
            {
                daysParent.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        // With the countdown at 0, the chest's animator and its collider are switched on.
        if(EncryptedPlayerPrefs.GetInt("SpecialTreasure") == 0)
        {
            idleChest.GetComponent<Animator>().enabled = true;
            StartCoroutine(IdleChest());
            dailyRewardsBanner.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Each run starts the next one, so Toing fires every 1.5 s until the banner is opened again
    /// (OnMouseUp stops the earlier runs) or this GameObject is deactivated or destroyed.
    /// </summary>
    public IEnumerator IdleChest()
    {
        idleChest.SetTrigger("Toing");
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(IdleChest());
    }

    void OnMouseDown()
    {
        // Shrinks to 80% while pressed; OnMouseUp restores originalSize instead of dividing.
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        // Stops any IdleChest loop and any earlier ActivateBanner before starting a fresh one, so
        // loops from a previous opening do not pile up.
        StopAllCoroutines();
        StartCoroutine(ActivateBanner());
    }
}
