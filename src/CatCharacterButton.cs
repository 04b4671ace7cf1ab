/*
 * Shows one of three cat-character tiles for a gear slot and handles presses on it. On enable, the
 * tile works out which of ten cat types it shows from the stored selection for its gear slot.
 * CatLogic then picks one of five looks from the player's level and the stored ownership and
 * selection values: locked, buyable, owned and free, in use by another gear slot, or selected.
 * Each look method sets the four state flags and restyles the tile's children by fixed index, so
 * the prefab's child order must match these indices. On release, a locked or unbought tile opens
 * the description banner through the ActivateBanner coroutine. An owned cat that no other gear
 * slot holds is instead stored as this slot's selection, the sibling tiles lose their selected
 * look, and the matching puppet is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class CatCharacterButton : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Gear slot number, 1 to 3 judging by the loop in CatLogic; it is appended to the CatSelected
    /// key and, minus one, indexes puppets.
    /// </summary>
    public int gearCat;
    /// <summary>
    /// Position of this tile among the three for a gear slot: 1 shows the cat before the stored
    /// selection, 2 the selection itself, 3 the one after, wrapping within 1 to 10.
    /// </summary>
    public int slotCat;
    /// <summary>
    /// Cat shown on this tile, 1 to 10; minus one, it indexes catImages, priceCharacters and
    /// unlockableValues.
    /// </summary>
    public int catType;
    /// <summary>
    /// State flags, written only by the five look methods and by sibling tiles in OnMouseUp;
    /// OnMouseUp reads locked, bought and inUse to choose its path.
    /// </summary>
    public bool locked;
    public bool bought;
    public bool selected;
    public bool inUse;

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


    public Sprite jewelImage;

    public EasyFontTextMesh titleText;
    public EasyFontTextMesh nameItem;
    public EasyFontTextMesh catDescription;
    public EasyFontTextMesh descriptionText;

    public Animator fadeOverGearEquipment;

    /// <summary>
    /// Purple colours mark the buyable look, blue the locked, equip and in-use looks, and green the
    /// selected banner.
    /// </summary>
    Color purpleButtonColor = new Color(	225f / 255f, 216f / 255f, 237f / 255f);
    Color blueButtonColor = new Color(203f / 255f, 236f / 255f, 229f / 255f);
    Color purpleTag = new Color(127f / 255f, 99f / 255f, 185f / 255f);
    Color blueTag = new Color(1f / 255f, 172f / 255f, 200f / 255f);
    Color greenTag = new Color(113f / 255f, 188f / 255f, 95f / 255f);

    /// <summary>
    /// pixelPerfect gives the normal look and blackWhite the greyed one; a locked tile greys every
    /// part, a buyable one only its image and frame.
    /// </summary>
    public Material pixelPerfect;
    public Material blackWhite;
    public CatConstructor[] puppets;
    /// <summary>
    /// Base unlock level per cat, indexed by catType minus one; the loops below read ten entries,
    /// so it needs at least ten.
    /// </summary>
    public int[] unlockables;
    /// <summary>
    /// Effective unlock levels, rebuilt from unlockables before each use, so later changes to
    /// ExtraSlot or StarterPack are picked up.
    /// </summary>
    private int[] unlockableValues;
    public int[] priceCharacters;
    public Sprite[] catImages;
    /// <summary>
    /// Derives catType from the stored selection; for example, with a stored selection of 10, slot
    /// 1 shows 9, slot 2 shows 10 and slot 3 shows 1.
    /// </summary>
    private void OnEnable()
    {
        if (slotCat == 1)
        {
            // Wraps downward: a stored selection of 1 makes slot 1 show cat 10 rather than 0.
            if (EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) == 1)
            {
                catType = 10;
            }
            else
            {
                catType = EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) - 1;
            }

        }
        else if (slotCat == 2)
        {
            catType = EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat);
        }
        else if (slotCat == 3)
        {
            // Wraps upward: a stored selection of 10 makes slot 3 show cat 1 rather than 11.
            if (EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) == 10)
            {
                catType = 1;
            }
            else
            {
                catType = EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) + 1;
            }
        }
        // Runs on every enable, so the tile is redrawn from stored values each time it becomes
        // active.
        CatLogic();
    }
    // Start is called before the first frame update
    void Start()
    {
        originalSize = transform.localScale;
    }
    /// <summary>
    /// Locked look for an unowned cat whose level requirement is not met: grey banner reading
    /// Locked, grey image and frame, and the required level shown in place of the price.
    /// </summary>
    void LockedComponents()
    {

        locked = true;
        bought = false;
        selected = false;


        // Each value drops by 10 for each of ExtraSlot and StarterPack; for example, a base of 25
        // with both set to 1 gives 25 - 20 = 5. No lower bound is applied.
        unlockableValues = new int[unlockables.Length];
        for (int i = 0; i < 10; i++)
        {
            unlockableValues[i] = unlockables[i] - ((10 * EncryptedPlayerPrefs.GetInt("ExtraSlot")) + (10 * EncryptedPlayerPrefs.GetInt("StarterPack")));
        }
        // Cat type 9 keeps a required level of 99 whatever ExtraSlot and StarterPack hold.
        unlockableValues[8] = 99;


        //border to locked
        transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        // Child 0 holds the two border sprites, which only the selected look turns on.
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        //locked banner
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
        transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 14;

        // Language codes 1 and 8 get smaller banner text than the others.
        if (PlayerPrefs.GetInt("language") == 1)
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.28f;
        }
        else if (PlayerPrefs.GetInt("language") == 8)
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.24f;
        }
        else
        {
            transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        }

        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Locked");

        //cat image
        transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
        transform.GetChild(2).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = 16;

        //cat price
        transform.GetChild(3).gameObject.SetActive(false);
        // The price text is filled in even though its parent object was just hidden.
        transform.GetChild(3).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

        //cat unlockable text
        transform.GetChild(4).gameObject.SetActive(true);
        // The UnlockAt2 text carries a # that is replaced with the effective level, for example 5
        // from the example above.
        transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("UnlockAt2").Replace("#",unlockableValues[catType - 1].ToString());

        //cat pixel frame
        transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(5).GetComponent<SpriteRenderer>().sortingOrder = 15;

        //cat use
        transform.GetChild(6).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(6).GetComponent<SpriteRenderer>().sortingOrder = 13;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueButtonColor;

        //cat chat
        transform.GetChild(7).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(7).GetComponent<SpriteRenderer>().sortingOrder = 13;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;

        // Child 8 is shown only on the tile for cat type 9, in every look.
        if (catType == 9)
        {
            transform.GetChild(8).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Buyable look for an unowned cat whose level requirement is met: purple banner reading Buy,
    /// grey image and frame, and the price shown.
    /// </summary>
    void UnlockCharacter()
    {
        locked = false;
        bought = false;
        inUse = false;
        selected = false;

        //border to Unlock
        transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        //Unlock banner
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = purpleTag;
        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");

        //cat image
        transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
        transform.GetChild(2).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = 16;

        //cat price
        transform.GetChild(3).gameObject.SetActive(true);
        transform.GetChild(3).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

        //cat unlockable text
        transform.GetChild(4).gameObject.SetActive(false);

        //cat pixel frame
        transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(5).GetComponent<SpriteRenderer>().sortingOrder = 15;

        //cat use
        transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = purpleButtonColor;

        //cat chat
        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = purpleButtonColor;

        if (catType == 9)
        {
            transform.GetChild(8).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Look for an owned cat that no gear slot has selected: blue banner reading Equip with
    /// full-colour parts.
    /// </summary>
    void NoSelectedComponents()
    {
        locked = false;
        bought = true;
        inUse = false;
        selected = false;


        //border to noSelected
        transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        //noSelected banner
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");

        //cat image
        transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
        transform.GetChild(2).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat price
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(3).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

        //cat unlockable text
        transform.GetChild(4).gameObject.SetActive(false);

        //cat pixel frame
        transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat use
        transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueButtonColor;

        //cat chat
        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;

        if (catType == 9)
        {
            transform.GetChild(8).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Look for an owned cat selected by another gear slot: grey banner reading InUse; while inUse
    /// is set, OnMouseUp will not equip it.
    /// </summary>
    void InUseComponents()
    {
        locked = false;
        bought = true;
        inUse = true;
        selected = false;

        //border to inuse
        transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }

        //inuse banner
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
        transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
        transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 14;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("InUse");

        //cat image
        transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
        transform.GetChild(2).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat price
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(3).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

        //cat unlockable text
        transform.GetChild(4).gameObject.SetActive(false);

        //cat pixel frame
        transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat use
        transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueButtonColor;

        //cat chat
        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;

        if (catType == 9)
        {
            transform.GetChild(8).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Look for this gear slot's current cat: full scale, border sprites on and a green Ready
    /// banner. It also sets the shared catDescription from the stored selection, which equals
    /// catType whenever CatLogic or OnMouseUp calls this method.
    /// </summary>
    void SelectedComponents()
    {
        locked = false;
        bought = true;
        inUse = false;
        selected = true;

        //border to Selected
        transform.localScale = new Vector3(1f, 1f, 1f);
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
        }

        //Selected banner
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = greenTag;
        transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.32f;
        transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ready");

        //cat image
        transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
        transform.GetChild(2).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat price
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(3).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

        //cat unlockable text
        transform.GetChild(4).gameObject.SetActive(false);

        //cat pixel frame
        transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;

        //cat use
        transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(6).GetComponent<SpriteRenderer>().color = blueButtonColor;

        //cat chat
        transform.GetChild(7).GetComponent<SpriteRenderer>().material = pixelPerfect;
        transform.GetChild(7).GetComponent<SpriteRenderer>().color = blueButtonColor;

        //set description

        catDescription.Text = LocalizationText.GetText("CatDescription" + EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat));

        if (catType == 9)
        {
            transform.GetChild(8).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Picks the tile's look for its catType, with ownership and selection read from
    /// EncryptedPlayerPrefs and the level compared against the effective unlock levels.
    /// </summary>
    public void CatLogic()
    {

        unlockableValues = new int[unlockables.Length];
        for (int i = 0; i < 10; i++)
        {
            unlockableValues[i] = unlockables[i] - ((10 * EncryptedPlayerPrefs.GetInt("ExtraSlot")) + (10 * EncryptedPlayerPrefs.GetInt("StarterPack")));
        }
        unlockableValues[8] = 99;


        // Only the pass where i equals catType does anything, so a catType outside 1 to 10 leaves
        // the tile as it was.
        for (int i = 1; i < 11; i++)
        {
            
            if (i == catType)
            {
                
                // The checks run in order. An owned cat is never shown locked, whatever the level.
                // For an unowned cat needing level 5, level 4 gives the locked look and level 5
                // the buyable one.
                if (EncryptedPlayerPrefs.GetInt("Level") < unlockableValues[i - 1] && EncryptedPlayerPrefs.GetInt("CatCharacter" + i) == 0)
                {
                    LockedComponents();
                }               
                else if (EncryptedPlayerPrefs.GetInt("CatCharacter" + i) == 0)
                {
                    UnlockCharacter();
                }
                else if (EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) == catType)
                {
                    SelectedComponents();
                }
                else
                {
                    // Counts the other gear slots that hold this cat; for example, with gearCat 2
                    // and catType 4, a stored CatSelected1 of 4 gives 1 and the in-use look.
                    int counterSelections = 0;
                    for (int j = 1; j < 4; j++)
                    {
                        if (j != gearCat && EncryptedPlayerPrefs.GetInt("CatSelected" + j) == catType)
                        {
                            counterSelections += 1;
                        }
                    }
                    if (counterSelections == 0)
                    {
                        NoSelectedComponents();
                    }
                    else
                    {
                        InUseComponents();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the description banner for a locked or unbought cat, fills it in for that case, and
    /// arms the confirm and cancel controls after a short delay.
    /// </summary>
    IEnumerator ActivateBanner()
    {

        unlockableValues = new int[unlockables.Length];
        for (int i = 0; i < 10; i++)
        {
            unlockableValues[i] = unlockables[i] - ((10 * EncryptedPlayerPrefs.GetInt("ExtraSlot")) + (10 * EncryptedPlayerPrefs.GetInt("StarterPack")));
        }
        unlockableValues[8] = 99;

        cancelDescription.GetComponent<CancelDescription>().catBool = true;

        // Turns off every Collider2D under the tile's fourth ancestor, this tile's own included,
        // so no tile there receives mouse events while the banner is open.
        Collider2D[] otherColliders = transform.parent.parent.parent.parent.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D go in otherColliders)
        {
            go.enabled = false;
        }

        // Locked branch: the confirm button only reads Ok, and the banner shows the level needed
        // instead of a price.
        if (locked == true)
        {
            //Activate Confirm Button
            confirmButton.gameObject.SetActive(true);
            // Marks the ConfirmButton as locked, which is the only ConfirmButton field this branch
            // sets.
            confirmButton.GetComponent<ConfirmButton>().locked = true;
            otherButtons.gameObject.SetActive(false);

            // Language code 6 gets a smaller confirm label than the others.
            if (PlayerPrefs.GetInt("language") == 6)
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.5f;
            }
            else
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
            }

            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");


            //Title Change
            titleText.Text = LocalizationText.GetText("ItsLocked"); ;

            titleText.Size = 0.96f;

            //Deactivate Equip Components
            equipComponents.gameObject.SetActive(false);
            // Moves the equip components' parent to the same spot the buy branch uses.
            equipComponents.transform.parent.transform.localPosition = new Vector3(0f, 0.592f, 0f);


            //Activate Unlocked Cat components
            catComponents.gameObject.SetActive(true);
            catComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
            catComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
            catComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
            catComponents.transform.GetChild(2).GetComponent<SpriteRenderer>().material = blackWhite;
            catComponents.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;

            climateCircle.gameObject.SetActive(false);

            centralTag.gameObject.SetActive(true);
            // Of the central tag's children, the jewel and price are hidden and only child 2, the
            // text child, is shown.
            centralTag.transform.GetChild(0).gameObject.SetActive(false);
            centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = jewelImage;

            centralTag.transform.GetChild(1).gameObject.SetActive(false);
            centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();

            centralTag.transform.GetChild(2).gameObject.SetActive(true);
            // Codes 0 and 6 share one size, codes 1 and 8 a smaller one, and every other code a
            // larger one.
            if (PlayerPrefs.GetInt("language") == 0 || PlayerPrefs.GetInt("language") == 6)
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.32f;
            }
            else if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 8)
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.28f;
            }
            else
            {
                centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.41f;
            }
            
            centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;

            baitsComponents.gameObject.SetActive(false);

            //Set cat name
            nameItem.Text = LocalizationText.GetText("CatName" + catType);
            // The name and description positions match the buy branch, so both banners share one
            // layout.
            nameItem.transform.localPosition = new Vector3(0.02f, -2.203f, 0f);

            //Set description
            descriptionText.Text = LocalizationText.GetText("ReachLevel") + unlockableValues[catType - 1] + LocalizationText.GetText("ToUnlock");
            
            // The description text just above joins ReachLevel, the effective level and ToUnlock;
            // for example, a required level of 20 puts 20 between the two localized parts.
            descriptionText.transform.localPosition = new Vector3(0.02f, -2.953f, 0f);

            blueBarSprite.transform.localPosition = new Vector3(0f, -2.175f, 0f);

            if (PlayerPrefs.GetInt("language") == 6)
            {
                descriptionText.Size = 0.36f;
            }
            else
            {
                descriptionText.Size = 0.416f;
            }
        }
        else if (bought == false)
        {
            // Buy branch: gives the ConfirmButton the purchase details, namely the price of this
            // cat, buy type 1, the gear slot and the cat number.
            confirmButton.gameObject.SetActive(true);
            confirmButton.GetComponent<ConfirmButton>().buy = true;
            confirmButton.GetComponent<ConfirmButton>().priceCost = priceCharacters[catType - 1];
            confirmButton.GetComponent<ConfirmButton>().buyType = 1;
            confirmButton.GetComponent<ConfirmButton>().gearcat = gearCat;
            confirmButton.GetComponent<ConfirmButton>().buyNumber = catType;
            otherButtons.gameObject.SetActive(false);
            // Codes 1 and 7 get the smallest confirm label, code 9 a middle size, and all others
            // the largest.
            if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 7)
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.5f;
            }
            else if (PlayerPrefs.GetInt("language") == 9)
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.59f;
            }
            else
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
            }
            
            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");

            //Title Change
            if (PlayerPrefs.GetInt("language") == 6)
            {
                titleText.Size = 0.82f;
            }
            else if (PlayerPrefs.GetInt("language") == 10)
            {
                titleText.Size = 0.76f;
            }
            else
            {
                titleText.Size = 0.96f;
            }
            titleText.Text = LocalizationText.GetText("BuythisItem"); 
            


            //Deactivate Equip Components
            equipComponents.gameObject.SetActive(false);
            equipComponents.transform.parent.transform.localPosition = new Vector3(0f, 0.592f, 0f);


            //Activate Unlocked Cat components
            catComponents.gameObject.SetActive(true);
            catComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
            catComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = catImages[catType - 1];
            catComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
            catComponents.transform.GetChild(2).GetComponent<SpriteRenderer>().material = pixelPerfect;
            catComponents.transform.GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;

            climateCircle.gameObject.SetActive(false);

            centralTag.gameObject.SetActive(true);
            // Unlike the locked branch, the jewel and price are shown and the level text is
            // hidden.
            centralTag.transform.GetChild(0).gameObject.SetActive(true);
            centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = jewelImage;
            centralTag.transform.GetChild(1).gameObject.SetActive(true);
            centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceCharacters[catType - 1].ToString();
            centralTag.transform.GetChild(2).gameObject.SetActive(false);
            centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.32f;
            centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;
            centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
            centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;

            baitsComponents.gameObject.SetActive(false);

            //Set cat name
            nameItem.Text = LocalizationText.GetText("CatName" + catType);
            nameItem.transform.localPosition = new Vector3(0.02f, -2.203f, 0f);

            //Set description
            descriptionText.transform.localPosition = new Vector3(0.02f, -2.953f, 0f);
            // The description here uses catType, while SelectedComponents uses the stored
            // selection.
            descriptionText.Text = LocalizationText.GetText("CatDescription" + catType);
            blueBarSprite.transform.localPosition = new Vector3(0f, -2.175f, 0f);


        }
        
        // Both branches end here: sound 0 plays, the banner is activated with its Grow flag, and
        // the gear equipment fades.
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        descriptionGearBanner.SetActive(true);
        descriptionGearBanner.GetComponent<Animator>().SetBool("Grow", true);
        fadeOverGearEquipment.SetBool("Fade", true);
        

        // The confirm and cancel colliders are enabled only after 0.3 seconds, so neither can be
        // pressed until the banner has been growing for that long.
        yield return new WaitForSeconds(0.3f);
        confirmButton.GetComponent<BoxCollider2D>().enabled = true;
        cancelDescription.GetComponent<CircleCollider2D>().enabled = true;
    }
    
    
    /// <summary>
    /// Press feedback: the scale drops by a tenth, for example 1 to 0.9 or 0.9 to 0.81, and
    /// OnMouseUp sets it back.
    /// </summary>
    private void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }
    private void OnMouseUp()
    {
        // Both locked and unbought tiles open the banner; ActivateBanner itself tells the two
        // cases apart.
        if (locked == true)
        {
            StartCoroutine(ActivateBanner());
        }
        else if (bought == false)
        {
            StartCoroutine(ActivateBanner());
        }
        else
        {
            //3. Change selected skin
            if (EncryptedPlayerPrefs.GetInt("CatSelected" + gearCat) != catType && inUse == false)
            {
                // Only an owned cat that is neither this slot's selection nor held by another gear
                // slot gets equipped. The choice is stored before anything is redrawn, because
                // SelectedComponents reads it back for the description.
                EncryptedPlayerPrefs.SetInt("CatSelected" + gearCat, catType);

                int sfxNum = 0;
                // With int bounds, Random.Range excludes the upper bound, so sound 1 or 2 plays.
                sfxNum = Random.Range(1, 3);
                GetComponent<AudioFromAnim>().PlayAudioSFX(sfxNum, 1f);

                // Walks the first three children of the grandparent, which are the sibling tiles.
                // Any tile marked selected is reset by hand to the equip look: only its scale,
                // borders, flag, banner colour and text change, and its material and other parts
                // are left as they were.
                for (int i = 0; i < 3; i++)
                {
                    if (transform.parent.parent.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().selected == true)
                    {
                        //RemoveShader
                        transform.parent.parent.GetChild(i).GetChild(0).transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                        for (int j = 0; j < 2; j++)
                        {
                            transform.parent.parent.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().enabled = false;
                        }
                        transform.parent.parent.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().selected = false;
                        transform.parent.parent.GetChild(i).GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
                        transform.parent.parent.GetChild(i).GetChild(0).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
                    }
                }

                // Rebuilds the puppet for this gear slot, at index gearCat minus one, so it shows
                // the newly stored cat.
                puppets[gearCat-1].BuildCat();
                SelectedComponents();
                
            }
            
        }
        // Undoes the press shrink: a selected tile returns to full size and any other tile to 0.9,
        // including one that just opened the banner.
        if (selected == true)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);

        }
        else
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }
    }
}
