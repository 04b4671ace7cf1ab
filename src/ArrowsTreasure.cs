/*
 * Pages through a grid of treasure icons 15 at a time, with a page index that both arrow instances
 * share through a static field. Enabling resets to the first page and refreshes the page circles
 * and arrow visibility, and only the left arrow also redraws the grid. Each tap moves the page one
 * step and redraws all three. A treasure is drawn in white when its character in the saved
 * "Treasures" string is not '0', and in black otherwise.
 */
using UnityEngine;

public class ArrowsTreasure : MonoBehaviour
{
    private Vector3 originalSize;

    public bool leftRight;
    /// <summary>
    /// Static, so the left and right arrows always act on the same page.
    /// </summary>
    private static int pagesSection = 0;
    private string treasures;

    public GameObject treasureComponents;
    public GameObject circlePages;

    private void OnEnable()
    {
        treasures = EncryptedPlayerPrefs.GetString("Treasures");
        pagesSection = 0;
        CirclesFadeChecker();
        CheckArrowsActivate();

        // Both arrows run OnEnable; only the left one fills the grid, so it is drawn once.
        if (!leftRight)
        {
            CheckTreasuresSeccion();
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

    private void CheckArrowsActivate()
    {
        // At the first page the sibling at index 0 is hidden with its collider off, and at the
        // last page the sibling at index 1; this is what keeps taps from pushing pagesSection out
        // of range.
        if (pagesSection == 0)
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (pagesSection == circlePages.transform.childCount - 1)
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;

            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;

            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void CheckTreasuresSeccion()
    {
        for (int i = 0; i < treasureComponents.transform.childCount; i++)
        {
            treasureComponents.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Boing");

            // Slot i shows treasure pagesSection * 15 + i, and slots past the treasure count get
            // no sprite; with 28 treasures, page 1 fills slots 0 to 12.
            if (i < GameLogic.Instance.treasures.Count - (pagesSection * 15))
            {
                // Treasures 23 and 25 are tilted 45 degrees; every other slot is reset to zero
                // because slots are reused across pages.
                if (pagesSection * 15 + i == 23 || pagesSection * 15 + i == 25)
                {
                    treasureComponents.transform.GetChild(i).localEulerAngles = new Vector3(0, 0, 45);
                }
                else
                {
                    treasureComponents.transform.GetChild(i).localEulerAngles = Vector3.zero;
                }

                treasureComponents.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GameLogic.Instance.treasures[pagesSection * 15 + i].img;

                if (treasures[pagesSection * 15 + i] != '0')
                {
                    treasureComponents.transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
                }
                else
                {
                    treasureComponents.transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.black;
                }
            }
            else
            {
                treasureComponents.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
            }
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
            // No bounds check here; the hidden arrow at each end is what stops the page from
            // leaving range.
            pagesSection--;
        }
        else
        {
            pagesSection++;
        }

        CirclesFadeChecker();
        CheckArrowsActivate();
        CheckTreasuresSeccion();
    }
}
