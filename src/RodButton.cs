/*
 * Drives one rod entry in a gear shop list, so that it shows and acts on one of four states:
 * locked by player level, for sale, owned, or equipped. RodLogic reads saved level, purchase, VIP
 * and selection values and calls exactly one of four state methods. Each of those sets the four
 * flags and restyles the entry's numbered children. OnMouseUp then acts on those flags: a locked
 * or unbought rod opens the description banner through the ActivateBanner coroutine, and an owned
 * rod is written to the saved selection for its gear slot and restyled as equipped, with the
 * previous choice among its siblings reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RodButton : MonoBehaviour
{

    /// <summary>
    /// Scale captured in Start; OnMouseUp restores it after OnMouseDown shrinks the button to 80%.
    /// </summary>
    private Vector3 originalSize;

    /// <summary>
    /// Gear slot number, appended to every saved key, e.g. gearCat 2 reads "SlotSelectedRod2" and
    /// "Slot2Rod3" for rod 3.
    /// </summary>
    public int gearCat;

    /// <summary>
    /// One-based rod number; unlockables, priceBuy and fixedRod are read at rodType - 1, so rod 1
    /// uses element 0. A value of 0 or past an array's length throws IndexOutOfRangeException
    /// wherever it is indexed.
    /// </summary>
    public int rodType;

    /// <summary>
    /// Whole-number wait value shown on child 4; OnEnable halves it with integer division when
    /// PowerUp3 is active.
    /// </summary>
    public int waitTimeNumber;

    private Color purpleButtonColor = new Color(0.88235295f, 0.84705883f, 0.92941177f, 1f);
    private Color blueButtonColor = new Color(0.79607844f, 0.9254902f, 0.8980392f, 1f);
    private Color redButtonColor = new Color(0.92941177f, 0.84705883f, 0.8745098f, 1f);

    private Color purpleTag = new Color(0.49803922f, 0.3882353f, 0.7254902f, 1f);
    private Color redTag = new Color(0.7921569f, 0.003921569f, 0.4117647f, 1f);
    private Color greenTag = new Color(0.44313726f, 0.7372549f, 0.37254903f, 1f);
    private Color blueTag = new Color(0.003921569f, 0.6745098f, 0.78431374f, 1f);

    private Color grayOutline = new Color(0.47843137f, 0.47843137f, 0.47843137f, 1f);
    private Color blueOutLine = new Color(0.0f, 0.6627451f, 0.7764706f, 1f);

    /// <summary>
    /// The four flags are written only by the state methods (selected is also cleared on siblings
    /// in OnMouseUp), and OnMouseUp branches on them in the order locked, bought, broken.
    /// </summary>
    public bool locked;

    public bool bought;

    public bool broken;

    public bool selected;

    public TutorialButton tutorialButton;

    public GameObject fishingLineButton;
    public GameObject descriptionGearBanner;
    public GameObject puppetParent;
    public GameObject cancelDescription;
    public GameObject confirmButton;
    public GameObject otherButtons;
    public GameObject equipComponents;
    public GameObject catComponents;
    public GameObject climateCircle;
    public GameObject centralTag;
    public GameObject blueBarSprite;
    public GameObject baitsComponents;

    public ReadyButton readyButton;
    public SpriteRenderer readyMark;
    public GearOption gearButton;

    public Sprite coinImage;

    public EasyFontTextMesh titleText;
    public EasyFontTextMesh nameItem;
    public EasyFontTextMesh descriptionText;

    public Animator fadeOverGearEquipment;

    public Material pixelPerfect;
    public Material blackWhite;

    /// <summary>
    /// Player level needed per rod, indexed by rodType - 1; RodLogic locks the rod while the saved
    /// Level is below it.
    /// </summary>
    public int[] unlockables;
    public int[] priceBuy;
    public int[] priceRepair;
    /// <summary>
    /// rodSprites and reelSprites are indexed by the saved selected rod minus one, not by this
    /// button's rodType.
    /// </summary>
    public Sprite[] rodSprites;
    public Sprite[] reelSprites;
    public Sprite[] fixedRod;

    /// <summary>
    /// RodLogic runs first so the state styling is in place before the name size and wait badge are
    /// set.
    /// </summary>
    void OnEnable()
    {
        RodLogic();
        // Child 3 holds the rod name, which ActivateBanner later copies into nameItem; the size
        // depends only on the saved language index.
        if (PlayerPrefs.GetInt("language") == 9)
        {
            this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.23f;
        }
        else if (PlayerPrefs.GetInt("language") == 10)
        {
            this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.2f;
        }
        else
        {
            this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.284f;
        }

        // The wait badge appears only after 20 or more saved rod launches.
        if (EncryptedPlayerPrefs.GetInt("RodLaunches") >= 20)
        {
            this.transform.GetChild(4).gameObject.SetActive(true);
            int powerUpDivider = 1;
            if (EncryptedPlayerPrefs.GetInt("PowerUp3") == 1)
            {
                powerUpDivider = 2;
            }
            // Integer division truncates, e.g. waitTimeNumber 15 with the power-up gives 15 / 2 =
            // 7, shown as "7 m".
            this.transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().Text = (waitTimeNumber/powerUpDivider) + " m";
        }
        else
        {
            this.transform.GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Start runs after the first OnEnable, so the scale is captured once, from the size the object
    /// starts with.
    /// </summary>
    void Start()
    {
        originalSize = this.transform.localScale;
    }

    /// <summary>
    /// Locked look: grayscale material and raised sorting orders on the body, tag, badge and rod
    /// image, with the highlight off and the unlock-level text shown.
    /// </summary>
    void LockedComponents()
    {
        locked = true;
        bought = false;
        broken = false;
        selected = false;
        GetComponent<SpriteRenderer>().material = blackWhite;
        GetComponent<SpriteRenderer>().sortingOrder = 12;

        this.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

        this.transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
        this.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 13;
        if (PlayerPrefs.GetInt("language") == 1)
        {
            this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.23f;
        }
        else if (PlayerPrefs.GetInt("language") == 8)
        {
            this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.18f;
        }
        else
        {
            this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
        }
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Locked");

        this.transform.GetChild(2).gameObject.SetActive(true);
        this.transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = grayOutline;
        // The "#" in the localized text is replaced with the level from unlockables, e.g. rodType
        // 2 with unlockables[1] = 15 puts 15 in its place.
        this.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("UnlockAt2").Replace("#",unlockables[rodType-1].ToString());

        this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = grayOutline;

        this.transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().OutlineColor = grayOutline;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = 13;

        // The price group is hidden here, but its text is still filled so it is current if a later
        // state shows it.
        this.transform.GetChild(5).gameObject.SetActive(false);
        this.transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString();

        this.transform.GetChild(6).GetComponent<SpriteRenderer>().material = blackWhite;
        this.transform.GetChild(6).GetComponent<SpriteRenderer>().sortingOrder = 14;
        this.transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];
    }

    /// <summary>
    /// For-sale look: purple body, tag and badge, "Buy" label, visible price, and a rod image still
    /// in grayscale until bought.
    /// </summary>
    void UnlockComponents()
    {
        locked = false;
        bought = false;
        broken = false;
        selected = false;
        GetComponent<SpriteRenderer>().material = pixelPerfect;
        GetComponent<SpriteRenderer>().color = purpleButtonColor;

        this.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

        this.transform.GetChild(1).GetComponent<SpriteRenderer>().color = purpleTag;
        this.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");

        this.transform.GetChild(2).gameObject.SetActive(false);

        this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = purpleTag;

        this.transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().OutlineColor = purpleTag;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().color = purpleTag;

        this.transform.GetChild(5).gameObject.SetActive(true);
        // "N0" formats with group separators and no decimals for the current culture, e.g. 12500
        // becomes "12,500" under en-US.
        this.transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString("N0");

        this.transform.GetChild(6).GetComponent<SpriteRenderer>().material = blackWhite;
        this.transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];
    }

    /// <summary>
    /// Owned but not equipped: blue styling and an "Equip" label. This is the same look OnMouseUp
    /// applies by hand to the sibling that loses selection.
    /// </summary>
    void NoSelectedComponents()
    {
        locked = false;
        bought = true;
        broken = false;
        selected = false;
        GetComponent<SpriteRenderer>().material = pixelPerfect;
        GetComponent<SpriteRenderer>().color = blueButtonColor;

        this.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;

        this.transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
        this.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        // The Equip label uses the same language-5 size rule as the sibling reset in OnMouseUp, so
        // both paths give the same result.
        if (PlayerPrefs.GetInt("language") == 5)
        {
            this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.22f;
        }
        else
        {
            this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
        }
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");

        this.transform.GetChild(2).gameObject.SetActive(false);

        this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;

        this.transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().color = blueTag;

        this.transform.GetChild(5).gameObject.SetActive(false);
        this.transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString();

        this.transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];
    }

    /// <summary>
    /// Equipped look: child 0's highlight is enabled, the tag turns green with "Ready", and the
    /// character preview, ready button, gear button and ready mark are updated as well.
    /// </summary>
    void SelectedComponents()
    {
        locked = false;
        bought = true;
        broken = false;
        selected = true;
        GetComponent<SpriteRenderer>().material = pixelPerfect;
        GetComponent<SpriteRenderer>().color = blueButtonColor;

        this.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

        this.transform.GetChild(1).GetComponent<SpriteRenderer>().color = greenTag;
        this.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
        this.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ready");

        this.transform.GetChild(2).gameObject.SetActive(false);

        this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;

        this.transform.GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(4).GetComponent<SpriteRenderer>().color = blueTag;

        this.transform.GetChild(5).gameObject.SetActive(false);
        this.transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString();

        this.transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
        this.transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];

        // The preview's rod and reel come from the saved selection, not from rodType. Both callers
        // make them equal: RodLogic calls this only when they match, and OnMouseUp saves the
        // selection before calling.
        puppetParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetBool("Equipped", true);
        puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = rodSprites[EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) - 1];
        puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = reelSprites[EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) - 1];
        // The line object under the rod is only switched on, never off, when a line is saved for
        // this slot.
        if (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + gearCat) != 0)
        {
            puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
        }

        // After the preview changes, the ready button re-checks gear and the gear button's
        // animation is stopped and its sprite reset.
        readyButton.CheckGear();
        gearButton.GetComponent<Animator>().SetBool("Toing", false);
        gearButton.GetComponent<SpriteRenderer>().sprite = gearButton.normal;
        readyMark.enabled = true;
    }

    /// <summary>
    /// The loop visits 1 to 6, but only the pass where i equals rodType does any work, so at most
    /// one state method runs. A rodType outside 1 to 6 changes nothing and the button keeps its
    /// previous look.
    /// </summary>
    public void RodLogic()
    {
        for (int i = 1; i < 7; i++)
        {
            if (i < 6)
            {
                // Order matters: the level check comes before the purchase check, so a rod that
                // was bought but sits above the current level still shows as locked.
                if (rodType == i)
                {
                    if (EncryptedPlayerPrefs.GetInt("Level") < unlockables[i - 1])
                    {
                        LockedComponents();
                    }
                    else if (EncryptedPlayerPrefs.GetInt("Slot" + gearCat + "Rod" + i) == 0)
                    {
                        UnlockComponents();
                    }
                    else if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) == rodType)
                    {
                        SelectedComponents();
                    }
                    else
                    {
                        NoSelectedComponents();
                    }
                }
            }
            else if (rodType == 6)
            {
                if (EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
                {
                    if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) == rodType)
                    {
                        SelectedComponents();
                    }
                    else
                    {
                        NoSelectedComponents();
                    }
                }
                else if (EncryptedPlayerPrefs.GetInt("Level") < unlockables[i - 1])
                {
                    LockedComponents();
                }
                else if (EncryptedPlayerPrefs.GetInt("Slot" + gearCat + "Rod" + i) == 0)
                {
                    UnlockComponents();
                }
                else if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) == rodType)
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


    /// <summary>
    /// Coroutine that opens the description banner for a locked or unbought rod, fills it for that
    /// case, and turns the banner's own buttons back on after its grow animation has started.
    /// </summary>
    IEnumerator ActivateBanner()
    {
        cancelDescription.GetComponent<CancelDescription>().rodBool = true;
        // Every 2D collider under the grandparent, this button included, is disabled so nothing
        // else can be tapped while the banner is open. Only the confirm and cancel colliders are
        // turned back on at the end.
        Collider2D[] colliders = this.transform.parent.parent.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in colliders)
        {
            col.enabled = false;
        }


        // Locked case: the confirm button acts as an "Ok" acknowledgement, the preview is
        // grayscale, and the price tag's coin and amount are hidden while child 2's text is shown.
        if (locked)
        {
            confirmButton.gameObject.SetActive(true);
            confirmButton.GetComponent<ConfirmButton>().locked = true;
            otherButtons.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("language") == 6)
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.5f;
            }
            else
            {
                confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
            }

            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");
            titleText.Text = LocalizationText.GetText("ItsLocked");
            titleText.Size = 0.96f;
            equipComponents.gameObject.SetActive(true);
            equipComponents.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);
            equipComponents.transform.GetChild(0).localPosition = new Vector3(-0.047f, -0.092f, 0);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];
            equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
            equipComponents.transform.GetChild(2).gameObject.SetActive(false);
            equipComponents.transform.GetChild(3).gameObject.SetActive(false);
            catComponents.gameObject.SetActive(false);
            climateCircle.gameObject.SetActive(false);
            centralTag.gameObject.SetActive(true);
            centralTag.transform.GetChild(0).gameObject.SetActive(false);
            // The coin sprite and price text are set even though their objects were just hidden,
            // so the tag's content stays current.
            centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = coinImage;
            centralTag.transform.GetChild(1).gameObject.SetActive(false);
            centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString();
            centralTag.transform.GetChild(2).gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 6)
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
            centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
            centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
            baitsComponents.gameObject.SetActive(false);
            nameItem.transform.localPosition = new Vector3(0.020f, -2.203f, 0);
            nameItem.Text = this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text;
            descriptionText.transform.localPosition = new Vector3(0.020f, -2.953f, 0);
            // The unlock message is built by joining two localized pieces around the required
            // level, e.g. level 15 sits between "ReachLevel" and "ToUnlock".
            descriptionText.Text = LocalizationText.GetText("ReachLevel") + unlockables[rodType - 1] + LocalizationText.GetText("ToUnlock");
            blueBarSprite.transform.localPosition = new Vector3(0f, -2.175f, 0);
        }
        else if (!bought)
        {
            confirmButton.gameObject.SetActive(true);
            confirmButton.GetComponent<ConfirmButton>().buy = true;
            confirmButton.GetComponent<ConfirmButton>().priceCost = priceBuy[rodType - 1];
            confirmButton.GetComponent<ConfirmButton>().buyType = 2;
            confirmButton.GetComponent<ConfirmButton>().gearcat = gearCat;
            confirmButton.GetComponent<ConfirmButton>().buyNumber = rodType;
            otherButtons.gameObject.SetActive(false);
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
            confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");
            titleText.Text = LocalizationText.GetText("BuythisItem");
            equipComponents.gameObject.SetActive(true);
            equipComponents.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);
            equipComponents.transform.GetChild(0).localPosition = new Vector3(-0.047f, -0.092f, 0);
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
            equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = fixedRod[rodType - 1];
            equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
            equipComponents.transform.GetChild(2).gameObject.SetActive(false);
            equipComponents.transform.GetChild(3).gameObject.SetActive(false);
            catComponents.gameObject.SetActive(false);
            climateCircle.gameObject.SetActive(false);
            centralTag.gameObject.SetActive(true);
            centralTag.transform.GetChild(0).gameObject.SetActive(true);
            centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = coinImage;
            centralTag.transform.GetChild(1).gameObject.SetActive(true);
            // The price in the banner uses the same "N0" grouping as the button's own price text.
            centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = priceBuy[rodType - 1].ToString("N0");
            centralTag.transform.GetChild(2).gameObject.SetActive(false);
            centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.41f;
            centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;
            centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
            centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;
            baitsComponents.gameObject.SetActive(false);
            nameItem.transform.localPosition = new Vector3(0.020f, -2.203f, 0);
            nameItem.Text = this.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text;
            descriptionText.transform.localPosition = new Vector3(0.020f, -2.953f, 0);
            // The description key is the rod number appended to "RodDescription", e.g. rodType 4
            // reads "RodDescription4".
            descriptionText.Text = LocalizationText.GetText("RodDescription"+rodType);
            blueBarSprite.transform.localPosition = new Vector3(0f, -2.175f, 0);
        }
        // This part runs for any button state. A bought rod matches neither branch above, so the
        // banner then keeps whatever content it already had.
        descriptionGearBanner.SetActive(true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        descriptionGearBanner.GetComponent<Animator>().SetBool("Grow", true);
        fadeOverGearEquipment.SetBool("Fade", true);
        // The 0.3-second wait stops the confirm and cancel buttons from taking taps before the
        // banner has started growing.
        yield return new WaitForSeconds(0.3f);
        confirmButton.GetComponent<BoxCollider2D>().enabled = true;
        cancelDescription.GetComponent<CircleCollider2D>().enabled = true;
    }

    
    /// <summary>
    /// The animator is paused first so it does not overwrite the 80% press scale.
    /// </summary>
    void OnMouseDown()
    {
        GetComponent<Animator>().enabled = false;
        this.transform.localScale = this.transform.localScale * 0.8f;
    }

    /// <summary>
    /// The press scale is undone by restoring the saved size rather than dividing, so repeated
    /// presses cannot drift the scale.
    /// </summary>
    void OnMouseUp()
    {
        this.transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;
        // Locked, unbought and broken buttons all open the same banner; ActivateBanner decides
        // what to show from the flags.
        if (locked)
        {
            StartCoroutine(ActivateBanner());
        }
        else if (!bought)
        {
            StartCoroutine(ActivateBanner());
        }
        else if (broken)
        {
            StartCoroutine(ActivateBanner());
        }
        else
        {
            // Tapping the rod that is already equipped does nothing beyond restoring the scale.
            if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + gearCat) != rodType)
            {
                GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
                // The selection is saved before SelectedComponents runs, because that method reads
                // the rod and reel sprites from this saved value.
                EncryptedPlayerPrefs.SetInt("SlotSelectedRod" + gearCat, rodType);
                // Only the first six siblings are checked, and each must carry a RodButton, or
                // GetComponent returns null and the access throws. The sibling that was selected
                // is restyled directly to the Equip look instead of running its full RodLogic.
                for(int i = 0; i < 6; i++)
                {
                    if (this.transform.parent.GetChild(i).GetComponent<RodButton>().selected)
                    {
                        this.transform.parent.GetChild(i).GetComponent<RodButton>().selected = false;
                        this.transform.parent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                        this.transform.parent.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
                        if (PlayerPrefs.GetInt("language") == 5)
                        {
                            this.transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.22f;
                        }
                        else
                        {
                            this.transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
                        }
                        this.transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
                    }
                }
                // This button is restyled last, so the puppet, ready button and ready mark show
                // the new choice.
                SelectedComponents();

                // The missing "Tutorial" key marks the first equip ever. Setting it here means
                // this block runs only once, and it hands the tutorial on to the fishing line
                // button.
                if (!EncryptedPlayerPrefs.HasKey("Tutorial"))
                {
                    EncryptedPlayerPrefs.SetInt("Tutorial", 1);
                    this.transform.GetChild(7).gameObject.SetActive(false);
                    // This button's collider is disabled so that the fishing line button, whose
                    // collider and two child objects are enabled next, is the next thing tapped.
                    this.GetComponent<BoxCollider2D>().enabled = false;
                    fishingLineButton.GetComponent<BoxCollider2D>().enabled = true;
                    fishingLineButton.transform.GetChild(0).gameObject.SetActive(true);
                    fishingLineButton.transform.GetChild(1).gameObject.SetActive(true);
                    // The balloon picked by CatSizeBalloon in the tutorial texts is told to stop
                    // its Grow animation.
                    GameLogic.Instance.balloons[GameLogic.Instance.tutorialTexts.CatSizeBalloon()].GetComponent<Animator>().SetBool("Grow", false);
                }


            }

        }

    }
}
