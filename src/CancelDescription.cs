/*
 * Closes a gear description banner after a tap on this button, after Escape on Android or in the
 * editor, or after a purchase in BaitsRepairAd. DeactivateBanner resets and disables the confirm
 * button, starts the shrink and fade animations, and waits 0.3 seconds. It then checks the flags
 * in the order baitBanner, catBool, rodBool, linesBool, baitBool and handles only the first one
 * set. For that case it clears the flag, turns the gear buttons back on except that section's own
 * button, and enables the section's colliders. Finally it asks ReadyButton to recheck gear unless
 * the baits banner is grown, and hides its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelDescription : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Set elsewhere to mark which gear section opened the banner; DeactivateBanner clears the one
    /// it handles.
    /// </summary>
    public bool catBool, rodBool, linesBool, baitBool, baitBanner;
    public TutorialButton tutorialButton;
    public Animator storeCount;
    public GameObject baitsBanner, catComponents, rodComponents, linesComponents, baitComponents, confirmButton;
	public BoxCollider2D catCharacterButton, rodButton, fishingLineButton, baitButton;
    public CircleCollider2D cancelGear;
    public ReadyButton readyButton;
    public Animator fadeOverGearEquipment;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Polls for Back every 0.02 seconds while enabled; OnDisable cancels the polling.
            InvokeRepeating("BackAndroid", 0, 0.02f);
        }
    }

    void Start ()
    {
        originalSize = transform.localScale;
	}

    void BackAndroid()
    {
        // Back only acts while this collider is on and the tutorial has reached step 9;
        // DeactivateBanner turns the collider off, so repeated presses during closing start no
        // second coroutine.
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape) && EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            StartCoroutine(DeactivateBanner(false));
        }
    }

    /// <summary>
    /// isAd true closes silently, as after an ad reward.
    /// </summary>
    public IEnumerator DeactivateBanner(bool isAd)
	{
        // The confirm button is unlocked, unmarked and disabled first so it can't be pressed
        // during the closing wait.
        confirmButton.GetComponent<ConfirmButton>().locked = false;
        confirmButton.GetComponent<ConfirmButton>().buy = false;
        confirmButton.GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
        if (!isAd)
            GetComponent<AudioFromAnim>().PlayAudioSFX(0);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        fadeOverGearEquipment.SetBool("Fade", false);
        // The wait lets the Grow false animation play before sections are switched and the banner
        // is hidden.
        yield return new WaitForSeconds(0.3f);

        // The baits banner case also clears catBool and baitBool, leaves the bait button off and
        // hides the grandparent instead of only the parent.
        if (baitBanner)
        {
            catBool = false;
            cancelGear.enabled = true;
            catCharacterButton.enabled = true;
            rodButton.enabled = true;
            fishingLineButton.enabled = true;
            baitButton.enabled = false;
            baitBool = false;
            baitBanner = false;

            Collider2D[] Childrencolliders = baitsBanner.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in Childrencolliders)
            {
                collider.enabled = true;
            }

            transform.parent.parent.gameObject.SetActive(false);
        }

        else if (catBool)
        {
            catBool = false;
            cancelGear.enabled = true;
            catCharacterButton.enabled = false;
            rodButton.enabled = true;
            fishingLineButton.enabled = true;
            baitButton.enabled = true;
            Collider2D[] Childrencolliders = catComponents.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in Childrencolliders)
            {
                collider.enabled = true;
            }
        }

        else if (rodBool)
        {
            rodBool = false;
            cancelGear.enabled = true;
            catCharacterButton.enabled = true;
            rodButton.enabled = false;
            fishingLineButton.enabled = true;
            baitButton.enabled = true;
            Collider2D[] Childrencolliders = rodComponents.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in Childrencolliders)
            {
                collider.enabled = true;
            }
        }

        else if (linesBool)
        {
            linesBool = false;
            // At tutorial step 2 this advances to step 3 and enables the first line item's eighth
            // child and collider, leaving the gear buttons as they are; at step 9 it restores them
            // like the other sections; at any other step only the flag is cleared.
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 2)
            {
                EncryptedPlayerPrefs.SetInt("Tutorial", 3);
                storeCount.SetBool("Enter", false);
                linesComponents.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
				linesComponents.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }

            else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
            {
                cancelGear.enabled = true;
                catCharacterButton.enabled = true;
                rodButton.enabled = true;
                fishingLineButton.enabled = false;
                baitButton.enabled = true;
                Collider2D[] Childrencolliders = linesComponents.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D collider in Childrencolliders)
                {
                    collider.enabled = true;
                }
            }
        }

        else if (baitBool)
        {
            baitBool = false;
            cancelGear.enabled = true;
            catCharacterButton.enabled = true;
            rodButton.enabled = true;
            fishingLineButton.enabled = true;
            baitButton.enabled = false;
            Collider2D[] Childrencolliders = baitComponents.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in Childrencolliders)
            {
                collider.enabled = true;
            }
        }

        // CheckGear runs only when the baits banner's Grow flag is false.
        if (!baitsBanner.GetComponent<Animator>().GetBool("Grow"))
            readyButton.CheckGear();

        // This is the last step because deactivating the parent also stops this coroutine and
        // triggers OnDisable, which ends the Back polling.
        transform.parent.gameObject.SetActive(false);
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
    }
}
