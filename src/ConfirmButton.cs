using UnityEngine;

/// <summary>
/// Confirm button of the gear description banner. The cat, rod and line buttons set either locked
/// (an Ok-only banner, which just closes) or buy with the price and the item; for a buy the tap is
/// the purchase itself. With enough currency the price is taken, the item is marked as owned for its
/// gear slot, the buttons are refreshed and the banner closes through CancelDescription. Short of
/// currency nothing is taken and the need-gems or need-coins prompt opens; NoTransaction closes it.
/// </summary>
public class ConfirmButton : MonoBehaviour
{
    private Vector3 originalSize;
    public bool locked;
    public bool buy;
    public int priceCost;
    /// <summary>
    /// 1 is a cat, paid in jewels; 2 a rod and 3 a line, both paid in coins.
    /// </summary>
    public int buyType;
    public int gearcat;
    public int buyNumber;

    public CancelDescription cancelDescription;
    public NoTransaction noTransaction;
    public CatCharacterButton[] catButtons;
    public RodButton[] rodButtons;
    public LineButton[] lineButtons;

    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Cats are paid in jewels, gear in coins; the balance is compared first so it can never go
    /// negative.
    /// </summary>
    void Purchase()
    {
        string currency = buyType == 1 ? "jewel_currency_ID" : "coin_currency_ID";
        if (priceCost > EncryptedPlayerPrefs.GetInt(currency))
        {
            NeedCurrency();
            return;
        }

        EncryptedPlayerPrefs.SetInt(currency, EncryptedPlayerPrefs.GetInt(currency) - priceCost);

        if (buyType == 1)
        {
            // CatCollection and GearUnlock count an item only when it was not owned before, as the
            // purchase and secret code grants do.
            if (EncryptedPlayerPrefs.GetInt("CatCharacter" + buyNumber) == 0)
            {
                EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
            }
            EncryptedPlayerPrefs.SetInt("CatCharacter" + buyNumber, 1);

            double progress = (double)EncryptedPlayerPrefs.GetInt("CatCollection") / (double)NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("Now the whole gang is complete!") * 100d;
            NPBinding.GameServices.ReportProgressWithGlobalID("Now the whole gang is complete!", progress, (bool _success, string _error) => {
                if (_success) { } });

            for (int i = 0; i < catButtons.Length; i++)
            {
                catButtons[i].CatLogic();
            }
        }
        else if (buyType == 2)
        {
            if (EncryptedPlayerPrefs.GetInt("Slot" + gearcat + "Rod" + buyNumber) == 0)
            {
                EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
            }
            EncryptedPlayerPrefs.SetInt("Slot" + gearcat + "Rod" + buyNumber, 1);

            for (int i = 0; i < rodButtons.Length; i++)
            {
                rodButtons[i].RodLogic();
            }
        }
        else if (buyType == 3)
        {
            if (EncryptedPlayerPrefs.GetInt("Slot" + gearcat + "Line" + buyNumber) == 0)
            {
                EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
            }
            EncryptedPlayerPrefs.SetInt("Slot" + gearcat + "Line" + buyNumber, 1);

            // A line with no life shows as broken, so a new line gets the full life of its button,
            // the value a repair restores.
            for (int i = 0; i < lineButtons.Length; i++)
            {
                if (lineButtons[i].gearCat == gearcat && lineButtons[i].lineType == buyNumber)
                {
                    EncryptedPlayerPrefs.SetInt("Slot" + gearcat + "LineLife" + buyNumber, lineButtons[i].maxLifeLine);
                }
            }

            for (int i = 0; i < lineButtons.Length; i++)
            {
                lineButtons[i].LineLogic();
            }
        }

        AchievementVerifier.Instance.AchievementProgressLogic();

        cancelDescription.StartCoroutine(cancelDescription.DeactivateBanner(false));
    }

    /// <summary>
    /// Opens the prompt the way NoTransaction.CancelTransaction undoes it: the colliders under its
    /// store banner off, the prompt raised 7 sorting orders, its fades on and its two buttons
    /// tappable.
    /// </summary>
    void NeedCurrency()
    {
        GameObject prompt;
        if (buyType == 1)
        {
            noTransaction.transactionNumber = 1;
            prompt = noTransaction.needGems;
        }
        else
        {
            noTransaction.transactionNumber = 2;
            prompt = noTransaction.needCoins;
        }

        foreach (Collider2D coll in noTransaction.storeBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }

        foreach (SpriteRenderer spr in prompt.transform.GetComponentsInChildren<SpriteRenderer>())
        {
            spr.sortingOrder = spr.sortingOrder + 7;
        }
        foreach (EasyFontTextMesh eft in prompt.transform.GetComponentsInChildren<EasyFontTextMesh>())
        {
            eft.SortingLayerOrder = eft.SortingLayerOrder + 7;
        }

        for (int a = 0; a < noTransaction.fadeObjects.Length; a++)
        {
            noTransaction.fadeObjects[a].SetBool("Fade", true);
        }

        noTransaction.GetComponent<BoxCollider2D>().enabled = true;
        noTransaction.yesButton.enabled = true;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        if (locked)
        {
            cancelDescription.StartCoroutine(cancelDescription.DeactivateBanner(false));
        }
        else if (buy)
        {
            Purchase();
        }
    }
}
