/*
 * Closes the gear equipment screen and returns the cat being equipped to its slot.
 * DeactivateBanner turns off every collider under the screen, fades it out and waits 0.1 seconds.
 * It then moves the puppet's first child under catSlots[SlotCat - 1] and resets that cat's layer,
 * sorting, face, animator and line. After a further 0.2 seconds, a call with ready true may open
 * one follow-up banner chosen by the RodLaunches count. Every other path re-enables the main menu
 * colliders. Finally it may show the bottle and hides the grandparent; PowerUpsComponents fills
 * the power-up offer banner used by the follow-up path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelGear : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Reused list of power-up numbers 1 to 6 whose PowerUp pref is 0; cleared before each fill.
    /// </summary>
    private List<int> choices = new List<int>() { };
    /// <summary>
    /// SlotCat is 1-based: slot 1 uses catSlots[0], so it must be at least 1.
    /// </summary>
    public int SlotCat;
    public GameObject mainMenu, puppetParent, bottleParent, gearDescription, foodFishBanner, powerUpBanner, rememberBanner, instantCatchBanner;
    public SpriteRenderer plusStore;
    public PowerUpButton powerUpButton;
    public GameObject[] catSlots;
    public Sprite[] powerUpImages;
    public PromoButton promoButton;
    public Animator fadeGear, fadeFoodFish, fadePowerUps, fadeRemember, fadeInstantCatch;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            InvokeRepeating("BackAndroid", 0, 0.02f);
        }
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    void BackAndroid()
    {
        // This collider is among those DeactivateBanner disables under the parent, so Back cannot
        // restart the close while it runs.
        if (Input.GetKeyUp(KeyCode.Escape) && GetComponent<CircleCollider2D>().enabled)
        {
            StartCoroutine(DeactivateBanner(false));
        }
    }

    /// <summary>
    /// powerUpNumber is 1-based: 4 shows powerUpImages[3], the price of product "powerup4_id" and
    /// the texts "PowerUpName4" and "PowerUpDescription4Banner".
    /// </summary>
    void PowerUpsComponents(int powerUpNumber)
    {
        powerUpBanner.transform.parent.gameObject.SetActive(true);
        fadePowerUps.SetBool("Fade", true);
        powerUpBanner.GetComponent<Animator>().SetBool("Grow", true);
        powerUpBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        powerUpBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        powerUpButton.powerupNumber = powerUpNumber;
        powerUpBanner.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = powerUpImages[powerUpNumber - 1];
        // The store price is read only with connectivity, an initialized store controller and
        // outside the editor; otherwise the price text shows "-".
        if (Application.internetReachability != NetworkReachability.NotReachable && IAPManager.m_StoreController != null && Application.platform != RuntimePlatform.WindowsEditor)
            powerUpBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text = IAPManager.m_StoreController.products.WithID("powerup" + powerUpNumber + "_id").metadata.localizedPriceString;

        else
            powerUpBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text = "-";

        powerUpBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("PowerUpName" + powerUpNumber);
        powerUpBanner.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("PowerUpDescription" + powerUpNumber + "Banner");
    }
	
    public IEnumerator DeactivateBanner(bool ready)
    {
        // Includes this button's own collider, so no further taps or Back presses act during the
        // close.
        Collider2D[] Childrencolliders = transform.parent.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D collider in Childrencolliders)
        {
            collider.enabled = false;
        }
        fadeGear.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        yield return new WaitForSeconds(0.1f);

		// Setting the parent appends the cat as the slot's last child; the GetChild(2) calls below
		// reach it only when the slot already holds two other children.
		puppetParent.transform.GetChild(0).parent = catSlots[SlotCat - 1].transform;
        catSlots[SlotCat - 1].transform.GetChild(2).localPosition = Vector3.zero;
        catSlots[SlotCat - 1].transform.GetChild(2).localScale = Vector3.one;
        // The layer and sorting changes include inactive children, so parts hidden now are also
        // reset.
        Transform[] childrenTransforms1 = catSlots[SlotCat - 1].transform.GetChild(2).GetComponentsInChildren<Transform>(true);
        foreach (Transform childTransform1 in childrenTransforms1)
        {
            childTransform1.gameObject.layer = 8;
        }
        SpriteRenderer[] childrenSpriteRenderers = catSlots[SlotCat - 1].transform.GetChild(2).GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer childSpriteRenderer in childrenSpriteRenderers)
        {
            // Every renderer in the cat drops 4 sorting steps, and the line renderer below gets
            // the same shift.
            childSpriteRenderer.sortingOrder -= 4;
        }
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().wrongBait = false;
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().BuildCatFace("o,D");
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Angry", false);
        // Stopping the cat's coroutines before restarting Blink keeps only one blink loop running.
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().StopAllCoroutines();
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().StartCoroutine(catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().Blink());
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.layer = 8;
        LineRenderer catLine = catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineRenderer>();
        catLine.sortingOrder -= 4;
        catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
        // Both branches clear Equipped; a ready close first sets RandomIdle to 2.
        if (!ready)
            catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", false);

        else
        {
            catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetInteger("RandomIdle", 2);
            catSlots[SlotCat - 1].transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", false);
        }


        yield return new WaitForSeconds(0.2f);
        if (ready)
        {
            // Casts 3 and 5 each show their banner once, guarded by the ShowFoodBanner and
            // ShowTaskBanner flags (a later close at that count takes the last else); cast 6 shows
            // the instant catch banner on every close at that count.
            if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 3 && EncryptedPlayerPrefs.GetInt("ShowFoodBanner") == 0)
            {
                EncryptedPlayerPrefs.SetInt("ShowFoodBanner", 1);
                Collider2D[] Childrencolliders1 = mainMenu.transform.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders1)
                {
                    collider.enabled = false;
                }
                foodFishBanner.transform.parent.gameObject.SetActive(true);
                fadeFoodFish.SetBool("Fade", true);
                foodFishBanner.GetComponent<Animator>().SetBool("Grow", true);
                GetComponent<AudioFromAnim>().PlayAudioSFX(0);
                foodFishBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            }

            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 5 && EncryptedPlayerPrefs.GetInt("ShowTaskBanner") == 0)
            {
                EncryptedPlayerPrefs.SetInt("ShowTaskBanner", 1);
                Collider2D[] Childrencolliders1 = mainMenu.transform.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders1)
                {
                    collider.enabled = false;
                }
                rememberBanner.transform.parent.gameObject.SetActive(true);
                fadeRemember.SetBool("Fade", true);
                rememberBanner.GetComponent<Animator>().SetBool("Grow", true);
                GetComponent<AudioFromAnim>().PlayAudioSFX(0);
                rememberBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            }

            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 6)
            {
                Collider2D[] Childrencolliders1 = mainMenu.transform.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders1)
                {
                    collider.enabled = false;
                }
                plusStore.enabled = false;
                instantCatchBanner.transform.parent.gameObject.SetActive(true);
                fadeInstantCatch.SetBool("Fade", true);
                instantCatchBanner.GetComponent<Animator>().SetBool("Grow", true);
                GetComponent<AudioFromAnim>().PlayAudioSFX(0);
                instantCatchBanner.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }

            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") > 9 && EncryptedPlayerPrefs.GetInt("RodLaunches") % 10 == 0 && EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
            {
                Collider2D[] Childrencolliders1 = mainMenu.transform.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders1)
                {
                    collider.enabled = false;
                }
                // A missing key is stored as 0, so the first tenth cast shows the promo.
                if (!EncryptedPlayerPrefs.HasKey("PromoPowerups"))
                {
                    EncryptedPlayerPrefs.SetInt("PromoPowerups", 0);
                }

                if (EncryptedPlayerPrefs.GetInt("PromoPowerups") == 0)
                {
                    promoButton.StartCoroutine(promoButton.ActivateBanner());
                    EncryptedPlayerPrefs.SetInt("PromoPowerups", EncryptedPlayerPrefs.GetInt("PromoPowerups") + 1);
                }

                else
                {
                    EncryptedPlayerPrefs.SetInt("PromoPowerups", 0);
                    choices.Clear();
                    for (int i = 1; i < 7; i++)
                    {
                        if (EncryptedPlayerPrefs.GetInt("PowerUp" + i) == 0)
                        {
                            choices.Add(i);
                        }
                    }

                    // With all six power-ups owned there is nothing to offer, so the promo is
                    // shown instead.
                    if (choices.Count == 0)
                    {
                        promoButton.StartCoroutine(promoButton.ActivateBanner());
                    }

                    else
                    {
                        // Range with int bounds excludes the upper bound: choices [2, 5] yields
                        // index 0 or 1, offering power-up 2 or 5.
                        int randomChoice = UnityEngine.Random.Range(0, choices.Count);
                        PowerUpsComponents(choices[randomChoice]);
                    }
                }
            }

            else
            {
                // The banner branches leave the main menu colliders off while their banner is
                // open; this path and the non-ready path turn them back on.
                Collider2D[] Childrencolliders1 = mainMenu.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders1)
                {
                    collider.enabled = true;
                }
            }
        }

        else
        {
            Collider2D[] Childrencolliders1 = mainMenu.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in Childrencolliders1)
            {
                collider.enabled = true;
            }
        }

        // The bottle appears after any close at cast counts 1 or 2, whether or not ready is true.
        if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 1 || EncryptedPlayerPrefs.GetInt("RodLaunches") == 2)
        {
            bottleParent.gameObject.SetActive(true);
        }

        // Hiding the grandparent also disables this object, which runs OnDisable and ends this
        // coroutine.
        transform.parent.parent.gameObject.SetActive(false);
        
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner(false));
    }
	
	private void OnDisable()
    {
        CancelInvoke("BackAndroid");
        // Disabling this button from anywhere also hides its parent, so the screen never stays
        // open without its cancel button.
        transform.parent.gameObject.SetActive(false);
    }
}
