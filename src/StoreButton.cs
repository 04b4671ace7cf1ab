using System.Collections;
using UnityEngine;

/// <summary>
/// Store button of the main menu. Its tap, or a coin shortfall in the gear description (through
/// ActivateStore), opens the store panel; CancelStore closes it and gives input back to where the
/// store was opened from, as the flag set here tells it.
/// </summary>
public class StoreButton : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    /// <summary>
    /// The store panel (Animator "Grow"), child of the store root; CancelStore sits on one of its
    /// children.
    /// </summary>
    public GameObject storeBanner;
    /// <summary>
    /// The gear screen: child 1 holds the description banner.
    /// </summary>
    public GameObject gearComponents;
    public CancelStore cancelStore;
    public SpriteRenderer plusSprite;
    public Animator fadeStore;

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// The panel's colliders come back only after the 0.3 s grow, so the opening tap cannot land on
    /// a pack.
    /// </summary>
    public IEnumerator ActivateStore()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        plusSprite.enabled = false;

        // Over the gear screen the store is reached only from the description banner's coin
        // buttons, so that banner is the one to give input back to.
        if (gearComponents.activeInHierarchy)
        {
            cancelStore.gearDescription = true;
            foreach (Collider2D collider in gearComponents.transform.GetChild(1).GetComponentsInChildren<Collider2D>())
                collider.enabled = false;
        }
        else
        {
            foreach (Collider2D collider in mainMenu.transform.GetComponentsInChildren<Collider2D>())
                collider.enabled = false;
        }

        storeBanner.transform.parent.gameObject.SetActive(true);
        fadeStore.SetBool("Fade", true);
        storeBanner.GetComponent<Animator>().SetBool("Grow", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        yield return new WaitForSeconds(0.3f);

        foreach (Collider2D collider in storeBanner.GetComponentsInChildren<Collider2D>())
            collider.enabled = true;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateStore());
    }
}
