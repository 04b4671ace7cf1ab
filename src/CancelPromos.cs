/*
 * Closes the promo popup when its button is released or, on Android and the macOS editor, when
 * Escape is seen by a check that repeats every 0.02 seconds. Closing disables all colliders under
 * the popup, shows the store plus sprite and clears the promo button's bannerEnter flag. It then
 * fades and shrinks the popup. After 0.3 seconds it re-enables the main menu's colliders and
 * deactivates the popup's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelPromos : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public PromoButton promoButton;

    public SpriteRenderer storePlusSprite;
    public Animator fadePromos;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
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
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateBanner());
        }
    }

    public IEnumerator DeactivateBanner()
    {
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        storePlusSprite.enabled = true;

        fadePromos.SetBool("Fade", false);
        // The flag on the promo button is reset on every close, whether the close came from a
        // touch or from Escape.
        promoButton.bannerEnter = false;

        GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(.3f);

        foreach (var item in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {

            item.enabled = true;
        }


        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        transform.localScale *= .9f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
