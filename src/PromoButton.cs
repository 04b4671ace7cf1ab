using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Promo button of the main menu. Its tap, or closing the gear panel on a promo cast, opens the
/// promos panel; CancelPromos closes it and clears bannerEnter. IAPManager stamps changeDay with
/// the time of each promo purchase.
/// </summary>
public class PromoButton : MonoBehaviour
{
    private Vector3 originalSize;
    public bool bannerEnter;
    public DateTime changeDay;
    public GameObject mainMenu;
    /// <summary>
    /// The promos panel (Animator "Grow"), child of the promos root.
    /// </summary>
    public GameObject promoBanner;
    public SpriteRenderer storePlusSprite;
    public Animator fadePromos;

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Mirrors CancelPromos.DeactivateBanner; the panel's colliders come back after the 0.3 s grow.
    /// </summary>
    public IEnumerator ActivateBanner()
    {
        bannerEnter = true;

        foreach (Collider2D item in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        storePlusSprite.enabled = false;

        promoBanner.transform.parent.gameObject.SetActive(true);
        fadePromos.SetBool("Fade", true);
        promoBanner.GetComponent<Animator>().SetBool("Grow", true);

        yield return new WaitForSeconds(.3f);

        foreach (Collider2D item in promoBanner.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = true;
        }
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateBanner());
    }
}
