using UnityEngine;

/// <summary>
/// Ready button of the gear panel. It is tappable, and drawn in colour, only while the slot on show
/// has its full gear set: a rod, a line with life left and a bait in stock. Its tap closes the panel
/// ready to cast.
/// </summary>
public class ReadyButton : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Close button of the gear panel; its SlotCat is the slot on show.
    /// </summary>
    public CancelGear cancelGear;
    public Material pixelPerfect;
    public Material blackWhite;

    void OnEnable()
    {
        CheckGear();
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Rod and line selections of 0 mean none; a bait of -1 means none. A broken line (life 0) or a
    /// bait with no stock does not count.
    /// </summary>
    public void CheckGear()
    {
        int slot = cancelGear.SlotCat;
        int line = EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + slot);
        int bait = EncryptedPlayerPrefs.GetInt("SelectedBait" + slot);

        bool ready = EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + slot) != 0
            && line != 0 && EncryptedPlayerPrefs.GetInt("Slot" + slot + "LineLife" + line) > 0
            && bait != -1 && EncryptedPlayerPrefs.GetInt("BaitQuantity" + bait) > 0;

        GetComponent<BoxCollider2D>().enabled = ready;
        GetComponent<SpriteRenderer>().sharedMaterial = ready ? pixelPerfect : blackWhite;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        cancelGear.StartCoroutine(cancelGear.DeactivateBanner(true));
    }
}
