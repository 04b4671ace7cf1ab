using UnityEngine;

/// <summary>
/// Gear button of a cat slot. It carries an Animator ("Toing") and a SpriteRenderer; the rod, line
/// and bait buttons switch its sprite between the normal look and the yellow bait warning shown
/// while the equipped bait does not suit the climate. Its tap opens the gear panel for its slot;
/// CancelGear closes it.
/// </summary>
public class GearOption : MonoBehaviour
{
    private Vector3 originalSize;
    public Sprite normal;
    public Sprite yellowBait;
    public int gearCat;
    /// <summary>
    /// Close button of the gear panel: its parent is the panel, the panel's parent the gear holder.
    /// </summary>
    public CancelGear cancelGear;

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// The inverse of CancelGear.DeactivateBanner: the slot's puppet is raised into the panel. The
    /// panel's colliders are turned on while it is still hidden, so the ready button's own check as
    /// the panel shows has the last word on its collider.
    /// </summary>
    void ActivateGear()
    {
        foreach (Collider2D collider in cancelGear.mainMenu.GetComponentsInChildren<Collider2D>())
            collider.enabled = false;
        cancelGear.SlotCat = gearCat;
        Transform puppet = cancelGear.catSlots[gearCat - 1].transform.GetChild(2);
        puppet.parent = cancelGear.puppetParent.transform;
        puppet.localPosition = Vector3.zero;
        puppet.localScale = Vector3.one;
        foreach (Transform childTransform in puppet.GetComponentsInChildren<Transform>(true))
            childTransform.gameObject.layer = cancelGear.puppetParent.layer;
        foreach (SpriteRenderer childSpriteRenderer in puppet.GetComponentsInChildren<SpriteRenderer>(true))
            childSpriteRenderer.sortingOrder += 4;
        puppet.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineRenderer>().sortingOrder += 4;
        if (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + gearCat) != 0)
            puppet.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
        puppet.GetChild(0).GetComponent<Animator>().SetBool("Equipped", true);

        foreach (Collider2D collider in cancelGear.transform.parent.GetComponentsInChildren<Collider2D>(true))
            collider.enabled = true;
        cancelGear.transform.parent.parent.gameObject.SetActive(true);
        cancelGear.transform.parent.gameObject.SetActive(true);
        cancelGear.fadeGear.SetBool("Fade", true);
        cancelGear.transform.parent.GetComponent<Animator>().SetBool("Grow", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        ActivateGear();
    }
}
