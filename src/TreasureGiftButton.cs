/*
 * Drives a chest button whose countdown end time is stored as a string in EncryptedPlayerPrefs and
 * checked once a second. When that time has passed, the chest animates and an indicator sprite
 * appears; otherwise child texts show the time left. Releasing a press opens the treasure panel,
 * turns off the sibling colliders and plays grow animations. After a short delay it enables the
 * cancel collider and, if the chest is ready, the watch button's collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureGiftButton : MonoBehaviour
{
    private Vector3 originalSize;

    public GameObject treasureComponents;
    public GameObject openWatchButton;
    public SpriteRenderer storePlusSprite;
    public CircleCollider2D cancelGiftTreasure;

    public Animator watchAdText;
    public Animator wantSomeText;
    public Animator coinImage;
    public Animator quantityText;
    public Animator openChestText;
    public Animator timerText2;
    public Animator watchDoubleText;
    public Animator chest;
    public Animator treasureBanner;
    public Animator fadeTreasure;
    readonly int growAnimation = Animator.StringToHash("Grow");
    readonly int fadeAnimation = Animator.StringToHash("Fade");

    /// <summary>
    /// Set to the current time on each TreasureChecker tick. ActivateGiftTreasure reads it, so its
    /// ready check uses the last tick, which can be up to a second old.
    /// </summary>
    DateTime startTreasure;
    public DateTime endTreasure;

    string timer;
    string timer2;

    TimeSpan timeLeft;

    void Start()
    {
        originalSize = transform.localScale;
    }

    void Awake()
    {
        // On a first run the current time is stored as the end, so the chest counts as ready
        // straight away.
        if (!EncryptedPlayerPrefs.HasKey("TreasureTime"))
        {
            startTreasure = DateTime.Now;
           
            endTreasure = DateTime.Now;
            EncryptedPlayerPrefs.SetString("TreasureTime", endTreasure.ToString());
        }

        // The end time is parsed from the stored string on every load. TreasureChecker then runs
        // at once and repeats each second.
        endTreasure = DateTime.Parse(EncryptedPlayerPrefs.GetString("TreasureTime"));
        InvokeRepeating("TreasureChecker", 0f, 1f);
  
    }

    public void TreasureChecker()
    {
        startTreasure = DateTime.Now;

        // Child 0 is the ready indicator and child 1 the short countdown label, and each branch
        // swaps which one is visible.
        if (startTreasure >= endTreasure)
        {
            chest.SetBool("TimeUp",true);
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(1).gameObject.SetActive(false);
            timerText2.GetComponent<EasyFontTextMesh>().Text = "00:00:00";
        }
        else
        {
            chest.SetBool("TimeUp", false);
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

            timeLeft = endTreasure - startTreasure;
            transform.GetChild(1).gameObject.SetActive(true);

            // TotalHours is cut to a whole number rather than wrapped at 24, so 1 day 6 h 5 m 9 s
            // left gives "30h:05m" here and "30:05:09" on the next line.
            timer = ((int)timeLeft.TotalHours).ToString("D2") + "h:" + timeLeft.Minutes.ToString("D2") + "m";
            timer2 = ((int)timeLeft.TotalHours).ToString("D2") + ":" + timeLeft.Minutes.ToString("D2") + ":" + timeLeft.Seconds.ToString("D2");

            transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = timer;
            timerText2.GetComponent<EasyFontTextMesh>().Text = timer2;
        }
    }

    IEnumerator ActivateGiftTreasure()
    {
        // Turns off every collider under the parent, this button's own included, so nothing behind
        // the panel takes clicks while it is open.
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }

        treasureComponents.gameObject.SetActive(true);

        if (startTreasure >= endTreasure)
        {
            openWatchButton.GetComponent<Animator>().SetBool(growAnimation, true);
        }
        else
        {
            openWatchButton.GetComponent<Animator>().SetBool(growAnimation, false);
        }

        // Language index 6 gets a smaller banner font.
        if (PlayerPrefs.GetInt("language") == 6)
        {
            treasureBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.85f;
        }
        else
        {
            treasureBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.95f;
        }

        storePlusSprite.enabled = false;

        watchAdText.SetBool(growAnimation, true);
        wantSomeText.SetBool(growAnimation, false);
        coinImage.SetBool(growAnimation, false);
        quantityText.SetBool(growAnimation, false);
        openChestText.SetBool(growAnimation, true);
        timerText2.SetBool(growAnimation, true);
        watchDoubleText.SetBool(growAnimation, false);

        openWatchButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAd");
        
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        treasureBanner.SetBool(growAnimation, true);
        fadeTreasure.SetBool(fadeAnimation, true);

        // The cancel collider only comes back after the 0.3 second wait, and the watch button's
        // collider only when the chest is ready.
        yield return new WaitForSeconds(0.3f);
        cancelGiftTreasure.enabled = true;

        if (startTreasure >= endTreasure)
        {
            openWatchButton.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    void OnMouseDown()
    {
        // Shrinks while pressed; OnMouseUp restores the size captured in Start.
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateGiftTreasure());
    }

}
