/*
 * A cancel button for a store overlay that closes the store and hands input back to the screen
 * that opened it. A click (shrink on press, restore on release) or, on Android and in the macOS
 * editor, the Escape key starts DeactivateStore. That coroutine disables the store's colliders,
 * runs fade and shrink animations, then re-enables the colliders of the first screen whose flag is
 * set and clears that flag. If no flag is set, it re-enables the main menu instead, then
 * deactivates the store's grandparent object.
 */
using System.Collections;
using UnityEngine;

public class CancelStore : MonoBehaviour
{
    /// <summary>
    /// Scale captured in Start so OnMouseUp can undo the press shrink exactly.
    /// </summary>
    private Vector3 originalSize;
    public bool mainMenuAquarium;
    public bool spotCat;
    public bool weather;
    public bool gearEquipment;
    public bool gearDescription;
    public bool eventsSelect;
    public GameObject mainMenu;
    public GameObject spotBanner;
    public GameObject needCoins;
    public GameObject needGems;
    public GameObject weatherBanner;
    public GameObject storeButton;
    public GameObject powerupsBanner;
    public GameObject gearComponents;
    public GameObject eventsBanner;
    public SpriteRenderer plusSprite1;
    public Animator fadeStore;

    private void OnEnable()
    {

        // Escape is polled every 0.02 seconds from enable until OnDisable cancels it.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
            InvokeRepeating("BackAndroid", 0, 0.02f);

    }

    private void Start()
    {
        originalSize = transform.localScale;
    }

    private void BackAndroid()
    {
        // DeactivateStore disables every collider under the parent, this one included, so Escape
        // is ignored while the store is already closing.
        if (GetComponent<CircleCollider2D>().enabled)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                StartCoroutine(DeactivateStore());
            }
        }
    }

    private IEnumerator DeactivateStore()
    {
        needCoins.GetComponent<BoxCollider2D>().enabled = false;
        needGems.GetComponent<BoxCollider2D>().enabled = false;

        // Covers this button too, blocking repeat clicks or Escape presses during the roughly 0.4
        // second close.
        foreach (Collider2D collider in transform.parent.GetComponentsInChildren<Collider2D>())
            collider.enabled = false;

        fadeStore.SetBool("Fade", false);
        needCoins.GetComponent<Animator>().SetBool("Grow", false);
        needGems.GetComponent<Animator>().SetBool("Grow", false);
        // The two 0.2 second waits let the fade and then the shrink animation play before other
        // screens get input back.
        yield return new WaitForSeconds(0.2f);
        plusSprite1.enabled = true;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        yield return new WaitForSeconds(0.2f);

        // Flags are checked in this order and only the first true one is handled and reset; with
        // none set, the main menu gets its colliders back.
        if (weather)
        {
            foreach (Collider2D collider in weatherBanner.GetComponentsInChildren<Collider2D>())
                collider.enabled = true;
            weather = false;
        }

        else if (gearEquipment)
        {
            // The true argument also re-enables colliders on inactive children.
            foreach (Collider2D collider in gearComponents.transform.GetChild(0).GetComponentsInChildren<Collider2D>(true))
                collider.enabled = true;

            // Children 8 to 11 pair with children 1 to 4 (index minus 7), and these colliders are
            // disabled again after the blanket enable. For example, if child 9 is active, the
            // collider on child 2's first child is disabled. Child 8 instead maps to child 1's own
            // collider.
            for (int x = 8; x < 12; x++)
            {
                if (gearComponents.transform.GetChild(0).GetChild(x).gameObject.activeSelf)
                {
                    if (x == 8)
                        gearComponents.transform.GetChild(0).GetChild(x - 7).GetComponent<BoxCollider2D>().enabled = false;
                    else
                        gearComponents.transform.GetChild(0).GetChild(x - 7).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                }
            }

            gearEquipment = false;
        }

        else if (gearDescription)
        {
            foreach (Collider2D collider in gearComponents.transform.GetChild(1).GetComponentsInChildren<Collider2D>())
                collider.enabled = true;

            gearDescription = false;
        }

        else if (spotCat)
        {
            spotBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            spotBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            spotCat = false;
        }

        else if (eventsSelect)
        {
            eventsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            eventsBanner.transform.GetChild(1).GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            eventsBanner.transform.GetChild(1).GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
            eventsBanner.transform.GetChild(1).GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
            eventsSelect = false;
        }
        else
            foreach (Collider2D collider in mainMenu.transform.GetComponentsInChildren<Collider2D>())
                collider.enabled = true;

        // Runs after every branch.
        storeButton.GetComponent<BoxCollider2D>().enabled = true;

        // Deactivating the store triggers OnDisable here, which stops the Escape polling.
        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        // Pressed feedback: a scale of 1 becomes 0.9.
        transform.localScale *= 0.9f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateStore());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
