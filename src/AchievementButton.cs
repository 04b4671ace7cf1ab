using UnityEngine;

/// <summary>
/// Claim button of one achievement row in the status panel. AchievementVerifier enables its
/// collider when the row reaches its threshold and sets priceAchievement to the row's reward; the
/// tap pays it (coins for rows 4 to 8, jewels for the others) and advances the row to its next tier.
/// </summary>
public class AchievementButton : MonoBehaviour
{
    private Vector3 originalSize;
    public int priceAchievement;

    void Start()
    {
        originalSize = transform.localScale;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    /// <summary>
    /// The row number is this button's place in AchievementVerifier's list, which follows the
    /// MasteryAchievement keys (row 1 is "MasteryAchievement1"). The collider goes off first so one
    /// threshold pays once; the progress logic turns it on again if the next tier is already met.
    /// </summary>
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<BoxCollider2D>().enabled = false;

        int row = System.Array.IndexOf(AchievementVerifier.Instance.achievementButtons, gameObject) + 1;

        CoinParticle.particlePosition = transform.position;
        CoinParticle.direct = false;
        if (row >= 4 && row <= 8)
        {
            CoinParticle.CallNonStaticEmission(10, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + priceAchievement);
        }
        else
        {
            CoinParticle.CallNonStaticEmission(10, 0);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + priceAchievement);
        }
        EncryptedPlayerPrefs.SetInt("MasteryAchievement" + row, EncryptedPlayerPrefs.GetInt("MasteryAchievement" + row) + 1);

        AchievementVerifier.Instance.AchievementProgressLogic();
    }
}
