/*
 * Drives one bait slot button in a gear screen. On every enable it reads the player's level, the
 * stored stock of its bait and the bait chosen for its gear category, and restyles a fixed child
 * hierarchy into one of four looks: locked, empty, equipable or selected. BaitLogic picks the
 * state and calls at most one of the four state methods, which also set the locked, empty and
 * selected flags that OnMouseUp reads later. Tapping a locked or empty slot runs ActivateBanner,
 * which fills a shared description banner and blocks other colliders for 0.3 s. Tapping an
 * equipable slot stores it as the selected bait, demotes the previously selected sibling and then
 * applies the selected look, which also sets a cat puppet's bait and mood from the stored climate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relies on a fixed child order: indices 0 to 10 are restyled by the state methods and index 11 is
/// hidden on selection, so reordering the prefab's children changes what every GetChild call here
/// touches. The parent must hold at least eight siblings with a BaitButton at indices 0 to 7,
/// because OnMouseUp walks them.
/// </summary>
public class BaitButton : MonoBehaviour
{
    /// <summary>
    /// Scale captured in Start and written back by OnMouseUp to undo the 0.8 shrink applied by
    /// OnMouseDown.
    /// </summary>
    Vector3 originalSize;
    public string nameBait;
    /// <summary>
    /// Suffix for the per-category keys SelectedBait, SlotSelectedRod and SlotSelectedLine, so each
    /// gear category keeps its own chosen bait.
    /// </summary>
    public int gearCat;
    /// <summary>
    /// Index into unlockables, priceBuy and the sprite arrays, and suffix of the BaitQuantity key;
    /// BaitLogic only changes anything when it is 0 to 7.
    /// </summary>
    public int baitType;
    /// <summary>
    /// Each state method writes all three flags together, so at most one of locked, empty and
    /// selected is true; OnMouseUp tests them in that order.
    /// </summary>
    public bool locked;
    public bool empty;
    public bool selected;

    /// <summary>
    /// Its first child's first child carries the cat puppet with MissedTapCat and an Animator; most
    /// accesses first check childCount because it can have no children.
    /// </summary>
    public GameObject puppetParent;

    public GameObject descriptionGearBanner;
    public GameObject cancelDescription;
    public GameObject confirmButton;
    public GameObject otherButtons;
    public GameObject equipComponents;
    public GameObject catComponents;
    public GameObject climateCircle;
    public GameObject centralTag;
    public GameObject blueBarSprite;
    public GameObject baitsComponents;
    /// <summary>
    /// Its Animator bool Toing and its normal and yellowBait sprites are switched by
    /// SelectedComponents according to the bait and climate match.
    /// </summary>
    public GearOption gearButton;
    public ReadyButton readyButton;
    public SpriteRenderer readyMark;
    public Sprite coinImage;
    public EasyFontTextMesh titleText;
    public EasyFontTextMesh nameItem;
    public EasyFontTextMesh descriptionText;

    /// <summary>
    /// Its Fade bool is set to true whenever the description banner opens.
    /// </summary>
    public Animator fadeOverGearEquipment;
    /// <summary>
    /// pixelPerfect is the normal material; blackWhite is swapped in on the slot and banner parts
    /// that are shown greyed out.
    /// </summary>
    public Material pixelPerfect;
    public Material blackWhite;

    /// <summary>
    /// Required level per bait index. Stock overrides it: a bait with quantity above zero is usable
    /// below this level.
    /// </summary>
    public int[] unlockables;
    /// <summary>
    /// Price per bait index, shown in the banner and handed to the purchase button as priceCost.
    /// </summary>
    public int[] priceBuy;

    /// <summary>
    /// The four sprite arrays are indexed by baitType: wormImages for the banner image, wormBait
    /// for the puppet, wormsWindow for both banner window sprites and climateSymbols for the
    /// banner's climate circle.
    /// </summary>
    public Sprite[] wormImages;
    public Sprite[] wormBait;
    public Sprite[] wormsWindow;
    public Sprite[] climateSymbols;

    /// <summary>
    /// Channels are written as 0 to 255 byte values divided by 255 to get Unity's 0 to 1 floats;
    /// these two pale shades tint the background sprites 7 and 8 in the empty and equipable states.
    /// </summary>
    Color purpleButtonColor = new Color(225f / 255f, 216f / 255f, 237f / 255f, 1);
    Color blueButtonColor = new Color(203f / 255f, 236f / 255f, 229f / 255f, 1);

    /// <summary>
    /// Label and outline colours by state: purple when empty, blue when equipable, green when
    /// selected, yellow when the bait matches the stored climate.
    /// </summary>
    Color purpleColor = new Color(127f / 255f, 99f / 255f, 185f / 255f, 1);
    Color blueColor = new Color(1f / 255f, 172f / 255f, 200f / 255f, 1);
    Color greenColor = new Color(113f / 255f, 188f / 255f, 95f / 255f, 1);
    Color yellowColor = new Color(228f / 255f, 191f / 255f, 0, 1);
    /// <summary>
    /// Re-evaluates the state every time the slot is enabled, so changes to level, stock or
    /// selection made while it was hidden show up. Init is called before BaitLogic performs its
    /// reads.
    /// </summary>
    void OnEnable()
    {
        EncryptedPlayerPrefs.Init();
        BaitLogic();

        // The size is set in both branches because it stays on the component across enables; one
        // language setting gets the smaller text.
        if (PlayerPrefs.GetInt("language") == 9)
        {
            transform.GetChild(5).GetComponent<EasyFontTextMesh>().Size = 0.27f;
        }
        else
        {
            transform.GetChild(5).GetComponent<EasyFontTextMesh>().Size = 0.355f;
        }
    }

    /// <summary>
    /// Runs after the first OnEnable; originalSize is only read on a tap, which comes later.
    /// </summary>
    void Start()
    {
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Greyed-out look for a bait below its unlock level with no stock: blackWhite material and
    /// raised sortingOrders on the sprites, grey tint on child 6, a Locked label, and child 3
    /// showing the unlock level in place of the quantity in child 2.
    /// </summary>
    void LockedComponents()
    {
        locked = true;
        empty = false;
        selected = false;

        // Children 0 and 1 of child 0 are the highlight sprites; they are enabled only in the
        // selected state.
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;

        transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 13;

        // Label size depends on the stored language setting so the localized word fits; the
        // default is 0.32.
        if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 2)
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.28f;
        }
        else if (PlayerPrefs.GetInt("language") == 6)
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.26f;
        }
        else if (PlayerPrefs.GetInt("language") == 8)
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.22f;
        }
        else
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        }
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Locked");

        transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = 15;

        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(true);

        // The localized UnlockAt2 text has a # placeholder replaced by the required level, e.g.
        // unlockables[baitType] = 12 puts 12 where the # was.
        transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("UnlockAt2").Replace("#", unlockables[baitType].ToString());


        // Each channel 102/255 is about 0.4, a flat grey tint.
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = new Color(102f / 255f, 102f / 255f, 102f / 255f, 1);
        transform.GetChild(6).GetComponent<SpriteRenderer>().sortingOrder = 14;

        transform.GetChild(7).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(7).GetComponent<SpriteRenderer>().sortingOrder = 12;


        transform.GetChild(8).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(8).GetComponent<SpriteRenderer>().sortingOrder = 12;

        transform.GetChild(9).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(9).GetComponent<SpriteRenderer>().sortingOrder = 14;

        transform.GetChild(9).GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(9).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 15;

        transform.GetChild(10).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(10).GetComponent<SpriteRenderer>().sortingOrder = 13;
    }

    /// <summary>
    /// Look for a bait that is unlocked but has zero stock: purple Buy label, quantity shown, bait
    /// sprites 4, 9 and 10 greyed with blackWhite while background buttons 7 and 8 keep
    /// pixelPerfect with the pale purple tint.
    /// </summary>
    void EmptyComponents()
    {
        locked = false;
        empty = true;
        selected = false;

        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = purpleColor;


        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.26f;




        transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = purpleColor;
        // Quantity text rule shared by three state methods: 100 or more shows x99, zero shows x00,
        // anything else shows x plus the number, e.g. 150 gives x99, 7 gives x7. BaitLogic only
        // picks this state at zero stock, so here it reads x00.
        if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) >= 100)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "99";
        }
        else if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) == 0)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "0" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }
        else
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }

        transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;

        transform.GetChild(6).GetComponent<SpriteRenderer>().color = purpleColor;

        transform.GetChild(7).GetComponent<SpriteRenderer>().color = purpleButtonColor;
        transform.GetChild(8).GetComponent<SpriteRenderer>().color = purpleButtonColor;

        transform.GetChild(9).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(10).GetComponent<SpriteRenderer>().material = blackWhite;

        transform.GetChild(9).GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;

        // Quantity text on, unlock text off, the reverse of the locked look.
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(false);

        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(8).GetComponent<SpriteRenderer>().material = pixelPerfect;
    }

    /// <summary>
    /// Look for a bait that can be equipped but is not the selected one: normal materials, blue
    /// theme, highlight sprites hidden.
    /// </summary>
    void NoSelectedComponents()
    {
        locked = false;
        empty = false;
        selected = false;

        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        // The slot whose bait index equals the stored climate gets a yellow TodayBest label;
        // climate values 7 and above never match. E.g. ActualClimate 3 marks only the slot with
        // baitType 3.
        if (EncryptedPlayerPrefs.GetInt("ActualClimate") == baitType && EncryptedPlayerPrefs.GetInt("ActualClimate") < 7)
        {
            transform.GetChild(1).GetComponent<SpriteRenderer>().color = yellowColor;
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TodayBest");
        }
        else
        {
            transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueColor;
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
        }
        // Label size is fixed here regardless of language, unlike the locked look.
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.26f;

        // Same quantity formatting as in EmptyComponents, e.g. 42 gives x42.
        if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) >= 100)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "99";
        }
        else if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) == 0)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "0" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }
        else
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = blueColor;
        transform.GetChild(3).gameObject.SetActive(false);

        transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueColor;

        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;
        transform.GetChild(8).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(8).GetComponent<SpriteRenderer>().color = blueButtonColor;

        transform.GetChild(9).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(9).GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;

        transform.GetChild(10).GetComponent<SpriteRenderer>().material = pixelPerfect;
    }

    /// <summary>
    /// Look for the chosen bait: highlight on, green Ready label, then the puppet's bait sprite and
    /// mood, the gear button and the ready checks are brought in line with the new selection.
    /// </summary>
    void SelectedComponents()
    {
        locked = false;
        empty = false;
        selected = true;

        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
        }

        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;

        transform.GetChild(1).GetComponent<SpriteRenderer>().color = greenColor;

        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ready");
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.26f;


        if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) >= 100)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "99";
        }
        else if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) == 0)
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + "0" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }
        else
        {
            transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = "x" + EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType);
        }

        // The bait sprite on the puppet is made visible only when both the rod and the line slot
        // for this category are non-zero; otherwise its visibility is left unchanged.
        if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) != 0 && EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + gearCat) != 0)
        {
            if (puppetParent.transform.childCount != 0)
            {
                // Child 3 of child 9 of the puppet is the renderer that shows the equipped bait.
                puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        if (puppetParent.transform.childCount != 0)
        {
            // The sprite is swapped even when the renderer stays hidden.
            puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().sprite = wormBait[baitType];
        }


        // Mood check: no complaint when the climate is 7 or above or the selected bait is 0 or 7;
        // otherwise the cat is content only if the selected bait equals the climate. E.g. climate
        // 4 with bait 2 falls through to the last branch.
        if (EncryptedPlayerPrefs.GetInt("ActualClimate") >= 7 || EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat) == 7 || EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat) == 0)
        {
            gearButton.GetComponent<Animator>().SetBool("Toing", false);
            gearButton.GetComponent<SpriteRenderer>().sprite = gearButton.normal;

            if (puppetParent.transform.childCount != 0)
            {
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().wrongBait = false;
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().BuildCatFace("o,D");
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("Angry", false);
                // All of MissedTapCat's coroutines are stopped before Blink is started, so only
                // the one new Blink runs.
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().StopAllCoroutines();
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().StartCoroutine(puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().Blink());
            }
        }
        else if (EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat) == EncryptedPlayerPrefs.GetInt("ActualClimate"))
        {
            gearButton.GetComponent<Animator>().SetBool("Toing", false);
            gearButton.GetComponent<SpriteRenderer>().sprite = gearButton.normal;

            if (puppetParent.transform.childCount != 0)
            {
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().wrongBait = false;
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().BuildCatFace("o,D");
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("Angry", false);
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().StopAllCoroutines();
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().StartCoroutine(puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().Blink());
            }
        }
        else
        {
            // Mismatch: the gear button plays Toing with the yellowBait sprite, and the puppet
            // gets the angry face, Angry bool and wrongBait flag; Blink is not restarted here.
            gearButton.GetComponent<Animator>().SetBool("Toing", true);
            gearButton.GetComponent<SpriteRenderer>().sprite = gearButton.yellowBait;

            if (puppetParent.transform.childCount != 0)
            {
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().StopAllCoroutines();
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().BuildCatFace("Ò,c");
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("Angry", true);
                puppetParent.transform.GetChild(0).GetChild(0).GetComponent<MissedTapCat>().wrongBait = true;
            }
        }

        // Called after the selection, puppet and mood are set, so it sees the new state.
        readyButton.CheckGear();


        // Ready mark shown whenever a bait is selected.
        readyMark.enabled = true;

        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = blueColor;
        transform.GetChild(3).gameObject.SetActive(false);

        transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueColor;

        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;
        transform.GetChild(8).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(8).GetComponent<SpriteRenderer>().color = blueButtonColor;

        transform.GetChild(9).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(9).GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;

        transform.GetChild(10).GetComponent<SpriteRenderer>().material = pixelPerfect;
    }

    /// <summary>
    /// Chooses the state from stored Level, BaitQuantity and SelectedBait. The loop only acts when
    /// i equals baitType, so it runs the branch once, or not at all for an index outside 0 to 7.
    /// </summary>
    public void BaitLogic()
    {
        for (int i = 0; i < 8; i++)
        {
            if (baitType == i)
            {
                // Below the unlock level: zero stock means Locked, positive stock still allows
                // equipping. E.g. Level 3, unlock 5, quantity 2 gives Selected or NoSelected.
                if (EncryptedPlayerPrefs.GetInt("Level") < unlockables[i] && EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) == 0)
                {
                    LockedComponents();
                }
                else if (EncryptedPlayerPrefs.GetInt("Level") < unlockables[i] && EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) > 0)
                {
                    if (EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat) == baitType)
                    {
                        SelectedComponents();
                    }
                    else
                    {
                        NoSelectedComponents();
                    }
                }
                else if (EncryptedPlayerPrefs.GetInt("Level") >= unlockables[i])
                {
                    if (EncryptedPlayerPrefs.GetInt("BaitQuantity" + baitType) == 0)
                    {
                        EmptyComponents();
                    }
                    else if (EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat) == baitType)
                    {
                        SelectedComponents();
                    }
                    else
                    {
                        NoSelectedComponents();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Opens the description banner for a locked or empty slot; OnMouseUp only starts it in those
    /// two cases. Only the common tail after the two branches runs when neither flag is set.
    /// </summary>
    IEnumerator ActivateBanner()
    {

        // The baitBool flag on CancelDescription is set before any other step.
        cancelDescription.GetComponent<CancelDescription>().baitBool = true;

        // Every Collider2D under the grandparent, including the other slots, is switched off so
        // nothing else takes a tap while the banner opens; only the banner's own colliders are
        // re-enabled after the wait.
        foreach (Collider2D col in transform.parent.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }

        // Locked banner: a single OK confirm button flagged as locked, greyed image, climate
        // circle and tag, and a description naming the level to reach.
        if (locked == true)
        {
            confirmButton.gameObject.SetActive(true);
            confirmButton.GetComponent<ConfirmButton>().locked = true;
            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");

            otherButtons.gameObject.SetActive(false);

            titleText.Text = LocalizationText.GetText("ItsLocked");

            equipComponents.gameObject.SetActive(true);

            // The locked and empty branches use different vertical layouts; positions here pair
            // with the nameItem, descriptionText and blueBarSprite positions set further down.
            equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);

            equipComponents.transform.GetChild(0).localPosition = new Vector3(-0.163f, 0.111f, 0f);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;

            equipComponents.transform.GetChild(0).localScale = new Vector3(1.8f, 1.8f, 1f);
            equipComponents.transform.GetChild(0).localPosition = new Vector3(0f, 0.111f, 0f);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = wormImages[baitType];
            equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;

            equipComponents.transform.GetChild(2).gameObject.SetActive(true);
            equipComponents.transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = new Color(102f / 255f, 102f / 255f, 102f / 255f, 1);
            equipComponents.transform.GetChild(3).gameObject.SetActive(true);
            equipComponents.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;

            catComponents.gameObject.SetActive(false);

            centralTag.gameObject.SetActive(true);
            centralTag.transform.localPosition = new Vector3(0f, 0.592f, 0f);
            if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 2)
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.35f;
            }
            else if (PlayerPrefs.GetInt("language") == 8)
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.3f;
            }
            else
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.41f;
            }

            // Baits 0 and 7 have no climate, so no climate symbol is shown for them, as in the empty
            // branch below; climateSymbols only needs entries for the indices that are shown.
            if (baitType == 0 || baitType == 7)
            {
                climateCircle.gameObject.SetActive(false);
            }
            else
            {
                climateCircle.gameObject.SetActive(true);
                climateCircle.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = climateSymbols[baitType];
            }

            climateCircle.GetComponent<SpriteRenderer>().material = blackWhite;
            climateCircle.transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;

            // Coin sprite and price text are filled in but their objects are hidden, so in the
            // locked banner only text child 2 of the tag shows.
            centralTag.transform.GetChild(0).gameObject.SetActive(false);
            centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = coinImage;
            centralTag.transform.GetChild(1).gameObject.SetActive(false);
            centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[baitType].ToString();

            centralTag.transform.GetChild(2).gameObject.SetActive(true);
            centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;

            baitsComponents.gameObject.SetActive(false);

            nameItem.Text = LocalizationText.GetText(nameBait);

            nameItem.transform.localPosition = new Vector3(0.02f, -2.203f, 0f);
            descriptionText.transform.localPosition = new Vector3(0.02f, -2.953f, 0f);

            // Built as ReachLevel + level + ToUnlock, e.g. level 12 inserts 12 between the two
            // localized parts.
            descriptionText.Text = LocalizationText.GetText("ReachLevel") + unlockables[baitType] + LocalizationText.GetText("ToUnlock");

            blueBarSprite.transform.localPosition = new Vector3(0f, -2.175f, 0f);
        }
        else
        if (empty == true)
        {
            // Empty banner: purchase buttons in place of the confirm button, normal colours, bait
            // window sprites, and the bait's own description text.
            confirmButton.gameObject.SetActive(false);
            otherButtons.gameObject.SetActive(true);

            // Title size depends on the stored language setting; 0.96 by default.
            if (PlayerPrefs.GetInt("language") == 7)
            {
                titleText.Size = 0.8f;
            }
            else
            {
                titleText.Size = 0.96f;
            }
            titleText.Text = LocalizationText.GetText("NeedMore");

            equipComponents.gameObject.SetActive(true);

            equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.88f, 0);

            equipComponents.transform.GetChild(0).localPosition = new Vector3(-0.163f, 0.111f, 0f);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;

            equipComponents.transform.GetChild(0).localScale = new Vector3(1.8f, 1.8f, 1f);
            equipComponents.transform.GetChild(0).localPosition = new Vector3(0f, 0.111f, 0f);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = wormImages[baitType];

            equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;

            equipComponents.transform.GetChild(2).gameObject.SetActive(true);
            // Outline colour is a blue given as byte values over 255.
            equipComponents.transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = new Color(0f / 255f, 169f / 255f, 198f / 255f, 1);
            equipComponents.transform.GetChild(3).gameObject.SetActive(true);
            equipComponents.transform.GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;

            catComponents.gameObject.SetActive(false);

            if (baitType == 0 || baitType == 7)
            {
                climateCircle.gameObject.SetActive(false);
            }
            else
            {
                climateCircle.gameObject.SetActive(true);
                climateCircle.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = climateSymbols[baitType];
            }
            climateCircle.GetComponent<SpriteRenderer>().material = pixelPerfect;
            climateCircle.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;



            centralTag.gameObject.SetActive(false);

            // Both purchase buttons get repairBuy, gearcat and buyNumber set to this slot's
            // values; only child 0 gets priceCost and shows the price.
            otherButtons.transform.GetChild(1).gameObject.SetActive(true);
            otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().repairBuy = true;
            otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().repairBuy = true;
            otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().priceCost = priceBuy[baitType];
            otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().gearcat = gearCat;
            otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().gearcat = gearCat;
            otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().buyNumber = baitType;
            otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().buyNumber = baitType;
            otherButtons.transform.GetChild(0).localPosition = new Vector3(-1.746f, 0f, 0f);
            otherButtons.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = priceBuy[baitType].ToString();


            baitsComponents.gameObject.SetActive(true);

            baitsComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = wormsWindow[baitType];
            baitsComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = wormsWindow[baitType];

            nameItem.Text = LocalizationText.GetText(nameBait);

            nameItem.transform.localPosition = new Vector3(0.02f, -1.088f, 0f);
            descriptionText.transform.localPosition = new Vector3(0.02f, -1.859f, 0f);

            // Description key is BaitDescription followed by the index, e.g. BaitDescription3 for
            // baitType 3.
            descriptionText.Text = LocalizationText.GetText("BaitDescription" + (baitType));

            blueBarSprite.transform.localPosition = new Vector3(0f, -1.074f, 0f);
        }

        // Common tail: banner and its parent are activated, a sound plays, and the Grow and Fade
        // animations start.
        descriptionGearBanner.SetActive(true);
        descriptionGearBanner.transform.parent.gameObject.SetActive(true);

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        descriptionGearBanner.GetComponent<Animator>().SetBool("Grow", true);

        fadeOverGearEquipment.SetBool("Fade", true);

        // Colliders stay off during this 0.3 s while the banner grows.
        yield return new WaitForSeconds(0.3f);


        // All four colliders are turned on whichever branch ran, including the otherButtons
        // colliders in the locked case, where otherButtons is inactive.
        confirmButton.GetComponent<BoxCollider2D>().enabled = true;
        otherButtons.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        otherButtons.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        cancelDescription.GetComponent<CircleCollider2D>().enabled = true;
    }

    /// <summary>
    /// While pressed the Animator is switched off and the scale shrinks to 80%, e.g. (1,1,1)
    /// becomes (0.8,0.8,0.8); OnMouseUp puts back originalSize and the Animator.
    /// </summary>
    void OnMouseDown()
    {
        GetComponent<Animator>().enabled = false;

        transform.localScale *= 0.8f;
    }

    /// <summary>
    /// Tapping a slot that is already selected only restores the scale and Animator; no other
    /// branch runs.
    /// </summary>
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;

        if (locked == true)
        {
            StartCoroutine(ActivateBanner());
        }
        else
            if (empty == true)
        {
            StartCoroutine(ActivateBanner());
        }
        else if (selected == false)
        {
            GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1);
            // Stored before SelectedComponents runs, because its mood check reads SelectedBait for
            // this category.
            EncryptedPlayerPrefs.SetInt("SelectedBait" + gearCat, baitType);

            // The puppet shows the new bait's sprite, looked up from the key just written.
            puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().sprite = wormBait[EncryptedPlayerPrefs.GetInt("SelectedBait" + gearCat)];
            if (baitType == 7)
            {
                transform.GetChild(11).gameObject.SetActive(false);
            }
            // Demotes the previous selection among the eight siblings: only its highlight sprites,
            // selected flag, label colour and label text change, not the rest of the
            // NoSelectedComponents restyle. This slot is skipped because its own selected flag is
            // still false.
            for (int i = 0; i < 8; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<BaitButton>().selected == true)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        transform.parent.GetChild(i).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    transform.parent.GetChild(i).GetComponent<BaitButton>().selected = false;

                    // Same TodayBest or Equip rule as in NoSelectedComponents, applied to the
                    // sibling's own baitType.
                    if (EncryptedPlayerPrefs.GetInt("ActualClimate") == transform.parent.GetChild(i).GetComponent<BaitButton>().baitType && EncryptedPlayerPrefs.GetInt("ActualClimate") < 7)
                    {
                        transform.parent.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = yellowColor;
                        transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TodayBest");
                    }
                    else
                    {
                        transform.parent.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = blueColor;
                        transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
                    }

                    // Inside the loop, so the puppet's bait renderer is enabled here only when a
                    // previously selected sibling was found and both rod and line slots are set.
                    if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) != 0 && EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + gearCat) != 0)
                    {
                        puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().enabled = true;
                    }

                }
            }

            // Tutorial step 4 moves to 5 on this equip, hiding child 11 and setting Grow to false
            // on the balloon whose index CatSizeBalloon returns.
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 4)
            {
                EncryptedPlayerPrefs.SetInt("Tutorial", 5);
                transform.GetChild(11).gameObject.SetActive(false);

                GameLogic.Instance.balloons[GameLogic.Instance.tutorialTexts.CatSizeBalloon()].GetComponent<Animator>().SetBool("Grow", false);
            }

            // Applied last so the flags and look follow the selection stored above.
            SelectedComponents();
        }
    }
}
