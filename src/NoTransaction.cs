/*
 * Closes a purchase prompt by running CancelTransaction on a click, or on an Escape release that
 * is polled every 0.02 s on Android or in the Windows editor. CancelTransaction fades the prompt
 * out and lowers the gem or coin panel's sprites and labels by seven sorting orders. It then
 * re-enables the store banner's colliders and both panels' colliders. OnEnable starts the polling
 * and OnDisable stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoTransaction : MonoBehaviour {

    Vector3 originalSize;
    public int transactionNumber;
    public GameObject storeBanner;
    public GameObject needGems;
    public GameObject needCoins;
    public BoxCollider2D yesButton;
    public Animator[] fadeObjects;

    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            InvokeRepeating("BackAndroid", 0f, 0.02f);
        }
    }

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }

    void BackAndroid()
    {
        // The object's own collider acts as a guard: CancelTransaction disables it first, so later
        // Escape presses during the cancel don't start another coroutine.
        if (GetComponent<BoxCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(CancelTransaction());
        }
    }

    public IEnumerator CancelTransaction()
    {
        yesButton.enabled = false;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        GetComponent<BoxCollider2D>().enabled = false;
        for (int a = 0; a < fadeObjects.Length; a++)
        {
            fadeObjects[a].SetBool("Fade", false);
        }
        yield return new WaitForSeconds(0.2f);
        // A transactionNumber of 1 picks the gem panel; any other value picks the coin panel.
        if (transactionNumber == 1)
        {
            foreach (SpriteRenderer spr in needGems.transform.GetComponentsInChildren<SpriteRenderer>())
            {
                // For example, a sorting order of 12 becomes 5.
                spr.sortingOrder = spr.sortingOrder - 7;
            }
            foreach (EasyFontTextMesh eft in needGems.transform.GetComponentsInChildren<EasyFontTextMesh>())
            {
                eft.SortingLayerOrder = eft.SortingLayerOrder - 7;
            }
        }
        else
        {
            foreach (SpriteRenderer spr in needCoins.transform.GetComponentsInChildren<SpriteRenderer>())
            {
                spr.sortingOrder = spr.sortingOrder - 7;
            }
            foreach (EasyFontTextMesh eft in needCoins.transform.GetComponentsInChildren<EasyFontTextMesh>())
            {
                eft.SortingLayerOrder = eft.SortingLayerOrder - 7;
            }
        }
        // The store banner's colliders come back only 0.3 s after the cancel begins, once the fade
        // and the reordering are done.
        yield return new WaitForSeconds(0.1f);
        foreach (Collider2D coll in storeBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = true;
        }

        needCoins.GetComponent<BoxCollider2D>().enabled = true;
        needGems.GetComponent<BoxCollider2D>().enabled = true;
        

    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(CancelTransaction());
    }

    void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
