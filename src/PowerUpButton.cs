using UnityEngine;

/// <summary>
/// Buy button of one power-up, in the power-ups store or in the offer banner that closing the gear
/// panel may show (which sets powerupNumber). The tap buys "powerup&lt;n&gt;_id" through the store;
/// a grant lands in IAPManager or SecretCodes, which call CheckPowerUp.
/// </summary>
public class PowerUpButton : MonoBehaviour
{
    private Vector3 originalSize;
    public int powerupNumber;
    /// <summary>
    /// Shown while the player holds this power-up ("PowerUp&lt;n&gt;" above 0).
    /// </summary>
    public GameObject ownedMark;

    // The offer banner sets powerupNumber right after showing it, so the check waits a frame.
    void OnEnable()
    {
        Invoke("CheckPowerUp", 0f);
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    public void CheckPowerUp()
    {
        ownedMark.SetActive(EncryptedPlayerPrefs.GetInt("PowerUp" + powerupNumber) > 0);
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        IAPManager.Instance.BuyConsumable("powerup" + powerupNumber + "_id");
    }
}
