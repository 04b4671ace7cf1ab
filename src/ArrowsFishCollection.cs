using UnityEngine;

/// <summary>
/// Pages the fish collection: 15 common fish a page, then the two legendary pages (the first 7
/// and the last 4 legendaries). A tile shows its fish's puppet only once the fish is caught.
/// </summary>
public class ArrowsFishCollection : MonoBehaviour
{
    private Vector3 originalSize;

    public bool leftRight;
    /// <summary>
    /// Static so both arrows and the fish description share one page. It is reset to 0 every time
    /// an arrow is enabled.
    /// </summary>
    public static int pagesSection = 0;

    public GameObject circlePages;
    public GameObject commonFishesButtons;
    public GameObject legendaryFishesButtons;
    public GameObject legendaryFishesButtons2;

    private void OnEnable()
    {
        pagesSection = 0;
        CirclesFadeChecker();
        CheckArrowsActivate();

        // Only the left arrow fills the page on enable, so the page is filled once.
        if (!leftRight)
        {
            ChangeFishNumber();
        }
    }

    private void Start()
    {
        originalSize = transform.localScale;
    }

    public void CirclesFadeChecker()
    {
        for (int i = 0; i < circlePages.transform.childCount; i++)
        {
            if (i == pagesSection)
            {
                circlePages.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                circlePages.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .2f);
            }
        }
    }

    /// <summary>
    /// Child 0 is the left arrow and child 1 the right. The left arrow is hidden on the first page
    /// and the right arrow on the last.
    /// </summary>
    public void CheckArrowsActivate()
    {
        bool left = pagesSection != 0;
        bool right = pagesSection != circlePages.transform.childCount - 1;

        transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = left;
        transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = left;

        transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = right;
        transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = right;
    }

    /// <summary>
    /// Shows the grid of the current page. On a common page each tile gets the fish number
    /// pagesSection * 15 + its index and that fish's parts; tiles past the last common fish are
    /// hidden. The legendary tiles number themselves (FishButton).
    /// </summary>
    public void ChangeFishNumber()
    {
        char[] fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        int legendaryPage = circlePages.transform.childCount - 2;

        commonFishesButtons.SetActive(pagesSection < legendaryPage);
        legendaryFishesButtons.SetActive(pagesSection == legendaryPage);
        legendaryFishesButtons2.SetActive(pagesSection == legendaryPage + 1);

        if (pagesSection == legendaryPage)
        {
            for (int i = 0; i < legendaryFishesButtons.transform.childCount; i++)
            {
                legendaryFishesButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(fishCapture[fishCapture.Length - 11 + i] != '0');
            }
            return;
        }
        if (pagesSection == legendaryPage + 1)
        {
            for (int i = 0; i < legendaryFishesButtons2.transform.childCount; i++)
            {
                legendaryFishesButtons2.transform.GetChild(i).GetChild(1).gameObject.SetActive(fishCapture[fishCapture.Length - 4 + i] != '0');
            }
            return;
        }

        for (int i = 0; i < commonFishesButtons.transform.childCount; i++)
        {
            Transform tile = commonFishesButtons.transform.GetChild(i);
            int fishNumber = pagesSection * 15 + i;

            if (fishNumber >= GameLogic.Instance.fishes.Count)
            {
                tile.gameObject.SetActive(false);
                continue;
            }
            tile.gameObject.SetActive(true);
            tile.GetComponent<FishButton>().fishNumber = fishNumber;

            // Child 1 is the puppet; its child 0 holds the part slots, as in the aquarium fish.
            Transform parts = tile.GetChild(1).GetChild(0);
            tile.GetChild(1).gameObject.SetActive(fishCapture[fishNumber] != '0');

            // Every slot is cleared first so parts of the fish shown before do not remain.
            for (int k = 0; k < parts.childCount; k++)
            {
                parts.GetChild(k).GetComponent<SpriteRenderer>().sprite = null;
                parts.GetChild(k).localScale = Vector3.one;
            }
            var fish = GameLogic.Instance.fishes[fishNumber];
            for (int k = 0; k < fish.partName.Length; k++)
            {
                parts.GetChild(k).name = fish.partName[k];
                parts.GetChild(k).localPosition = fish.assetsPositions[k];
                parts.GetChild(k).GetComponent<SpriteRenderer>().sprite = fish.sprites[k];
                parts.GetChild(k).GetComponent<SpriteRenderer>().sortingOrder = fish.sortLayer[k] + 5;
                if (fishNumber == 59 && k == 3)
                {
                    parts.GetChild(k).localScale = new Vector3(1.204f, 1.204f, 1);
                }
                if (fish.partName[k].Contains("Right"))
                {
                    parts.GetChild(k).GetComponent<SpriteRenderer>().flipX = fish.isMirrored;
                }
                else if (fish.partName[k].Contains("Left"))
                {
                    parts.GetChild(k).GetComponent<SpriteRenderer>().flipX = fish.isMirrored2;
                }
            }
            tile.GetChild(1).GetComponent<Animator>().Rebind();
        }
    }

    private void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        if (!leftRight)
        {
            pagesSection--;
        }
        else
        {
            pagesSection++;
        }

        CirclesFadeChecker();
        CheckArrowsActivate();
        ChangeFishNumber();
    }
}
