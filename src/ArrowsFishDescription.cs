/*
 * Swaps which fish is shown in a description panel when an arrow is tapped, stepping to the
 * previous or next fish whose entry in the saved "FishNumbers" string is not '0'. The shown fish
 * is a puppet object held under puppetFishParent. Each tap first returns that puppet to its button
 * slot in the common grid or one of two legendary grids, undoing its scale, position and sorting
 * changes, and then moves the new fish's puppet in. The static currentFish index picks the grid
 * and slot, and ArrowsFishCollection.pagesSection is updated before ChangeFishNumber is called.
 */
using System;
using UnityEngine;

public class ArrowsFishDescription : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Progress string read once in Start; its length is used as the total fish count, and its last
    /// totalLegendaries characters belong to legendary fish.
    /// </summary>
    private string totalFishes;

    /// <summary>
    /// False for the arrow that moves to lower indices, true for the one that moves to higher
    /// indices.
    /// </summary>
    public bool leftRight;
    /// <summary>
    /// Index into the progress string of the fish now shown; it is static, so both arrows share it.
    /// </summary>
    public static int currentFish = 0;

    public GameObject puppetFishParent;
    public GameObject commonFishesButtons;
    public GameObject legendaryFishesButtons;
    public GameObject legendaryFishesButtons2;
    public GameObject stars;
    public GameObject circlePages;

    public ArrowsFishCollection arrowCollection;
    public CancelFishDescription cancelFishDescription;
    public SpriteRenderer typeFishImage;
    public EasyFontTextMesh nameFish;
    public EasyFontTextMesh descriptionFish;

    /// <summary>
    /// Each of these animators gets the "Boing" trigger on every tap.
    /// </summary>
    public Animator[] poings;

    public Sprite[] climateSprites;

    /// <summary>
    /// Indices below totalFishes.Length minus this value are common fish; the rest are legendaries.
    /// </summary>
    private readonly int totalLegendaries = 11;

    private void Start()
    {
        originalSize = transform.localScale;

        EncryptedPlayerPrefs.Init();

        totalFishes = EncryptedPlayerPrefs.GetString("FishNumbers");
    }

    private void OnMouseDown()
    {
        // Shrinks the arrow to 80% while pressed; OnMouseUp restores the size stored in Start.
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        // Reread on every tap, so stars and navigation use the latest saved digits, while the
        // common/legendary boundary still comes from the length read in Start.
        char[] fishNumberArray = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

        for (int i = 0; i < poings.Length; i++)
        {
            poings[i].SetTrigger("Boing");
        }

        // The shown puppet goes back to its slot before currentFish changes, because the slot is
        // found from the old index.
        if (currentFish < totalFishes.Length - totalLegendaries)
        {
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().Rebind();
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = false;

            // Common fish fill 15 slots per page, so the slot is currentFish % 15; for example,
            // fish 17 goes back to slot 2.
            puppetFishParent.transform.GetChild(0).parent = commonFishesButtons.transform.GetChild(currentFish % 15);
            // Setting a parent appends the puppet as the slot's last child; moving it to index 1
            // puts it where the later GetChild(1) calls and the pull-out step expect it.
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(commonFishesButtons.transform.GetChild(currentFish % 15).childCount - 1).SetSiblingIndex(1);
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).localScale = new Vector3(.8f, .8f, 1);
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).localPosition = Vector3.zero;

            foreach (SpriteRenderer header in commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetComponentsInChildren<SpriteRenderer>(true))
            {
                // Undoes the +19 that was added to sortingOrder when this puppet was brought
                // forward.
                header.sortingOrder -= 19;
            }
        }
        //STARRRT LEGEND
        else
        {
            puppetFishParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().Rebind();
            puppetFishParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().enabled = false;

            // Position among the legendaries: with a 40-character string, fish 33 gives temp 33 -
            // 29 = 4.
            int temp = currentFish - (totalFishes.Length - totalLegendaries);

            // The second-to-last page circle is the first legendary page, holding temp 0 to 6; the
            // last page holds the remaining legendaries at temp - 7.
            if (ArrowsFishCollection.pagesSection == circlePages.transform.childCount - 2)
            {
                puppetFishParent.transform.GetChild(0).parent = legendaryFishesButtons.transform.GetChild(temp);

                // Child 7 is expected to be the puppet just reparented, and it is moved to index 1
                // as in the common case.
                legendaryFishesButtons.transform.GetChild(temp).GetChild(7).SetSiblingIndex(1);
                legendaryFishesButtons.transform.GetChild(temp).GetChild(1).localPosition = Vector3.zero;
                legendaryFishesButtons.transform.GetChild(temp).GetChild(1).GetChild(0).localScale = new Vector3(.7f, .7f, 1);

                SpriteRenderer[] fishSpriteOrder = legendaryFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(0).GetComponentsInChildren<SpriteRenderer>(true);

                for (int i = 0; i < fishSpriteOrder.Length; i++)
                {
                    // The legendary at totalFishes.Length - 5 was raised by 21 rather than 19, so
                    // it is lowered by the same amount.
                    if (currentFish == totalFishes.Length - 5)
                    {
                        fishSpriteOrder[i].sortingOrder -= 21;
                    }
                    else
                    {
                        fishSpriteOrder[i].sortingOrder -= 19;
                    }
                }

                // For the legendary at totalFishes.Length - 9, four nested sprites are hidden
                // again once it is back in its slot.
                if (currentFish == totalFishes.Length - 9)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        legendaryFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(0).GetChild(0).GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
            }
            else if (ArrowsFishCollection.pagesSection == circlePages.transform.childCount - 1)
            {
                puppetFishParent.transform.GetChild(0).parent = legendaryFishesButtons2.transform.GetChild(temp - 7);

                legendaryFishesButtons2.transform.GetChild(temp - 7).GetChild(7).SetSiblingIndex(1);
                legendaryFishesButtons2.transform.GetChild(temp - 7).GetChild(1).localPosition = Vector3.zero;
                legendaryFishesButtons2.transform.GetChild(temp - 7).GetChild(1).GetChild(0).localScale = new Vector3(.7f, .7f, 1);

                foreach (SpriteRenderer header in legendaryFishesButtons2.transform.GetChild(currentFish % 15 - 7).GetChild(1).GetChild(0).GetComponentsInChildren<SpriteRenderer>(true))
                {
                    header.sortingOrder -= 19;
                }
            }
        }

        if (!leftRight)
        {
            int i = 0;
            // Scans downward for fish whose entry is not '0'. The nearest one becomes currentFish,
            // and i records what was found: 0 none, 1 exactly one, 2 more. Example: with "3021"
            // and currentFish 3, index 2 is taken (i = 1), index 1 is skipped, and index 0 sets i
            // = 2.
            for (int j = currentFish - 1; j >= 0; j--)
            {
                if (fishNumberArray[j] != '0')
                {
                    if (i == 0)
                    {
                        currentFish = j;
                        i = 1;
                    }
                    else if (i == 1)
                    {
                        i = 2;
                    }
                }
            }

            // Exactly one earlier fish means the new fish is the first reachable one, so this
            // arrow hides and its sibling at index 1 is shown; if none was found, currentFish
            // stays unchanged and both arrows stay on.
            if (i == 1)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            int i = 0;

            // Same scan upward towards the end of the string; a single hit hides this arrow and
            // shows the sibling at index 0.
            for (int j = currentFish + 1; j < fishNumberArray.Length; j++)
            {
                if (fishNumberArray[j] != '0')
                {
                    if (i == 0)
                    {
                        currentFish = j;
                        i = 1;
                    }
                    else if (i == 1)
                    {
                        i = 2;
                    }
                }
            }

            if (i == 1)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        // Dims every star to 30% alpha, then lights the first n stars, where n is the digit stored
        // for the new fish; for '2', stars 0 and 1 become opaque.
        for (int i = 0; i < stars.transform.childCount; i++)
        {
            stars.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
        }

        if ((int)char.GetNumericValue(fishNumberArray[currentFish]) != 0)
        {
            for (int i = 1; i <= (int)char.GetNumericValue(fishNumberArray[currentFish]); i++)
            {
                stars.transform.GetChild(i - 1).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }

        // Picks the page for the new fish: 15 common fish per page by integer division, the next 7
        // fish on the first legendary page, and any later fish on the last page.
        if (currentFish < GameLogic.Instance.fishes.Count)
        {
            ArrowsFishCollection.pagesSection = Mathf.FloorToInt(currentFish / 15);
        }
        else if (currentFish >= GameLogic.Instance.fishes.Count && currentFish < GameLogic.Instance.fishes.Count + 7)
        {
            ArrowsFishCollection.pagesSection = arrowCollection.circlePages.transform.childCount - 2;
        }
        else
        {
            ArrowsFishCollection.pagesSection = arrowCollection.circlePages.transform.childCount - 1;
        }
        // Called after pagesSection is set, so the collection view follows the new page.
        arrowCollection.ChangeFishNumber();

        if (currentFish < totalFishes.Length - totalLegendaries)
        {
            // Pulls the new fish's puppet (child 1 of its slot) under puppetFishParent, where it
            // becomes child 0 because the old puppet was moved out above.
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).parent = puppetFishParent.transform;
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().Rebind();
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);
            puppetFishParent.transform.GetChild(0).localPosition = Vector3.zero;

            // Only the slot matching currentFish % 15 is used; its FishButton's fishNumber selects
            // a fish whose 1-based climateNumber indexes climateSprites.
            for (int i = 0; i < 15; i++)
            {
                if (currentFish % 15 == i)
                {
                    int climateFishN = GameLogic.Instance.fishes[commonFishesButtons.transform.GetChild(currentFish % 15).GetComponent<FishButton>().fishNumber].climateNumber;

                    typeFishImage.sprite = climateSprites[climateFishN - 1];
                }
            }

            // Localization keys use the global fish index for common fish.
            nameFish.Text = LocalizationText.GetText("FishName" + currentFish);

            descriptionFish.Text = LocalizationText.GetText("FishDescription" + currentFish);

            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = true;
        }
        else
        {
            int temp = currentFish - (totalFishes.Length - totalLegendaries);

            if (ArrowsFishCollection.pagesSection == arrowCollection.circlePages.transform.childCount - 2)
            {
                legendaryFishesButtons.transform.GetChild(temp).GetChild(1).parent = puppetFishParent.transform;
            }
            else
            {
                legendaryFishesButtons2.transform.GetChild(temp - 7).GetChild(1).parent = puppetFishParent.transform;
            }

            puppetFishParent.transform.GetChild(0).gameObject.SetActive(true);
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            puppetFishParent.transform.GetChild(0).GetChild(0).localScale = new Vector3(1, 1, 1);

            // Vertical offset per legendary: the first sits at 0.9, those at Length - 10, - 9, - 7
            // and - 6 at 0.5, the last at -0.2, and all others at 0.4.
            if (currentFish == totalFishes.Length - totalLegendaries)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, .9f, 0);
            }
            else if (currentFish == totalFishes.Length - 10 || currentFish == totalFishes.Length - 9 || currentFish == totalFishes.Length - 7 || currentFish == totalFishes.Length - 6)
            {

                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, .5f, 0);

            }
            else if (currentFish == totalFishes.Length - 1)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, -.2f, 0);
            }
            else
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, .4f, 0);
            }


            if (ArrowsFishCollection.pagesSection == arrowCollection.circlePages.transform.childCount - 2)
            {
                typeFishImage.sprite = legendaryFishesButtons.transform.GetChild(temp).GetComponent<FishButton>().climateSprites[0];
            }
            else
            {
                typeFishImage.sprite = legendaryFishesButtons2.transform.GetChild(temp - 7).GetComponent<FishButton>().climateSprites[0];
            }

            // Legendary keys use temp, the position among legendaries, not the global index.
            nameFish.Text = LocalizationText.GetText("LegendName" + temp);

            descriptionFish.Text = LocalizationText.GetText("LegendDescription" + temp);

            puppetFishParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().enabled = true;
        }

        // Raises every sprite of the shown puppet, inactive ones included, by 19 (21 for the fish
        // at totalFishes.Length - 5); the return step on the next tap subtracts the same amount.
        SpriteRenderer[] fishSpriteOrderAfter = puppetFishParent.transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < fishSpriteOrderAfter.Length; i++)
        {
            if (currentFish == totalFishes.Length - 5)
            {
                fishSpriteOrderAfter[i].sortingOrder += 21;
            }
            else
            {
                fishSpriteOrderAfter[i].sortingOrder += 19;
            }
        }
    }
}
