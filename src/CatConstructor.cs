/*
 * Dresses a cat rig from choices saved in EncryptedPlayerPrefs. Start initialises the prefs and
 * calls BuildCat only when catBuild is a slot that ExtraSlot has unlocked. BuildCat first repairs
 * and flags saved rod and line choices. If the slot has an IdleTime key, it then puts the chosen
 * rod, reel and line gradient on the body's child objects. Next it copies one Cats entry's sprites
 * onto actualCatBody, using either the saved choice or the slot's default, and last it sets the
 * face through the MissedTapCat on the body.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatConstructor : MonoBehaviour
{
    /// <summary>
    /// 1-based slot number of this rig. It is the suffix of every per-slot key read here, and less
    /// one it indexes the slot's default cat, so slot 1 reads CatSelected1 and falls back to
    /// cats[0].
    /// </summary>
    public int catBuild;
    /// <summary>
    /// Renderers are indexed as in BuildCat: 0 is the body, whose transform holds the rod hierarchy
    /// and whose GameObject carries MissedTapCat. Indexes 1 and 4 to 32 receive sprites, while 2
    /// and 3 are not touched here.
    /// </summary>
    public SpriteRenderer[] actualCatBody;
    /// <summary>
    /// Indexed by the saved rod choice less one, so a saved rod 1 shows rodSprites[0] and
    /// reelSprites[0]; both arrays need an entry for the highest rod value saved.
    /// </summary>
    public Sprite[] rodSprites;
    public Sprite[] reelSprites;
    /// <summary>
    /// Indexed by SlotSelectedLine less one, in the same 1-based way as the rod sprites.
    /// </summary>
    public Gradient[] lineColors;
    /// <summary>
    /// Saved cat choices and slot defaults both index this list after subtracting one, so it must
    /// cover the highest of either.
    /// </summary>
    public List<Cats> cats = new List<Cats>();
    public MiniGame1 miniGame;
    public Sprite fangs;
    /// <summary>
    /// Shared by all instances. Each build sets it anew from the unlocked slots' saved choices.
    /// </summary>
    private static bool hasCat = true;

    /// <summary>
    /// Builds only when catBuild lies between 1 and ExtraSlot + 1: ExtraSlot 0 builds slot 1, 1
    /// builds slots 1 and 2, and 2 builds slots 1 to 3. For any other ExtraSlot value, no slot
    /// builds.
    /// </summary>
    void Start()
    {
        // BuildCat makes no Init call of its own, so reads there rely on this call having run
        // first when BuildCat is reached from Start.
        EncryptedPlayerPrefs.Init();
        if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 0)
        {
            if (catBuild == 1)
            {
                BuildCat();
            }
        }
        else if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 1)
        {
            if (catBuild == 1)
            {  
                BuildCat();
            }
            else if (catBuild == 2)
            {
                BuildCat();
            }
        }
        else if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 2)
        {
            if (catBuild == 1)
            {
                BuildCat();
            }
            else if (catBuild == 2)
            {
                BuildCat();
            }
            else if (catBuild == 3)
            {
                BuildCat();
            }
        }
    }

    public void BuildCat()
    {
        // With Tutorial at 9, each unlocked slot (ExtraSlot + 1 of them) whose SlotSelectedRod key
        // is missing or holds 0 or less is set to rod 1. This way the rodSprites lookup below gets
        // index 0 rather than a negative one.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            for (int i = 0; i < (EncryptedPlayerPrefs.GetInt("ExtraSlot") + 1); i++)
            {
                if(EncryptedPlayerPrefs.HasKey("SlotSelectedRod" + (i + 1)) && EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + (i + 1)) > 0)
                {
                    continue;
                }
                else
                {
                    EncryptedPlayerPrefs.SetInt("SlotSelectedRod" + (i + 1), 1);
                }
            }
        }
        
        // Rod, reel, line and the renderer at child 9/3 change only when this slot has an IdleTime
        // key; otherwise they keep what the scene holds. Child 0/0 takes the rod sprite, its child
        // 0 the reel sprite, and its child 1 is switched on and given the line gradient.
        if(EncryptedPlayerPrefs.HasKey("IdleTime" + catBuild))
        {
            actualCatBody[0].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = rodSprites[(EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + catBuild)) - 1];
            actualCatBody[0].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = reelSprites[(EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + catBuild)) - 1];
            actualCatBody[0].transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
            actualCatBody[0].transform.GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().enabled = true;
            actualCatBody[0].transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<LineRenderer>().colorGradient = lineColors[(EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catBuild)) - 1];
        }

        // For slots 1 to 3, whatever ExtraSlot is, a selected rod or line of 6 sets that slot's
        // Rod6 or Line6 key to 1 when it reads 0. Keys already nonzero are left as they are.
        for (int i = 1; i < 4; i++)
        {
            if (EncryptedPlayerPrefs.GetInt("Slot" + i + "Rod6") == 0 && EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + i) == 6)
            {
                EncryptedPlayerPrefs.SetInt("Slot" + i + "Rod6", 1);
            }
            if (EncryptedPlayerPrefs.GetInt("Slot" + i + "Line6") == 0 && EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + i) == 6)
            {
                EncryptedPlayerPrefs.SetInt("Slot" + i + "Line6", 1);
            }
        }


        // Reset before the scan so a false left by an earlier build, on this or another instance,
        // does not carry over.
        hasCat = true;
        // The bound ExtraSlot + 2 makes i run from 1 to ExtraSlot + 1; with ExtraSlot 1, slots 1
        // and 2 are checked.
        for(int i = 1; i < (EncryptedPlayerPrefs.GetInt("ExtraSlot") + 2); i++)
        {
            // A single missing key of an unlocked slot clears the flag for this build; a locked
            // slot has no choice yet and is not counted.
            if (!EncryptedPlayerPrefs.HasKey("CatSelected" + i))
            {
                hasCat = false;
                break;
            }
        }

        // A stored value of 0 or less means no cat was chosen for this slot, and then the slot's
        // own default cat is used. Saved values are 1-based, so the stored value minus one indexes
        // cats; for example, a stored 3 selects cats[2]. The shared hasCat flag also has to be
        // true, which means the CatSelected key of every unlocked slot must exist.
        if ((EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1 >= 0 && hasCat)
        {
            this.transform.GetChild(0).GetComponent<MissedTapCat>().spritesMouth[2] = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].mouthIdle;
            // Ears at 9 and 10 are shown only for stored cats 6 and 7 and hidden for every other
            // stored cat. The default branch below leaves their enabled state unchanged.
            if (EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild) != 6 && EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild) != 7)
            {
                actualCatBody[9].enabled = false;
                actualCatBody[10].enabled = false;
            }
            else
            {
                actualCatBody[9].enabled = true;
                actualCatBody[10].enabled = true;
            }
            actualCatBody[0].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].body;
            actualCatBody[1].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].leftArm;
            actualCatBody[4].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].leftLegFlexed;
            actualCatBody[5].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].leftLegStraight;
            actualCatBody[6].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].tail;
            actualCatBody[7].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].TailStraight;
            actualCatBody[8].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].head;
            actualCatBody[9].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].leftEar;
            actualCatBody[10].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].rightEar;
            actualCatBody[11].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyeLeft;
            actualCatBody[12].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].pupilLeft;
            actualCatBody[13].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyelashesLeft;
            actualCatBody[14].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].blinkLeft;
            actualCatBody[15].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyebrowLeft;
            actualCatBody[16].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyeRight;
            actualCatBody[17].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].pupilRight;
            actualCatBody[18].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyelashesRight;
            actualCatBody[19].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].blinkRight;
            actualCatBody[20].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyebrowRight;
            actualCatBody[21].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].mouthIdle;
            actualCatBody[22].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].nose;
            actualCatBody[23].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyes9;
            actualCatBody[24].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].helmetFront;
            actualCatBody[25].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].helmetBack;
            actualCatBody[26].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].glasses;
            actualCatBody[27].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].goldenHair;
            actualCatBody[28].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyebrowLeft8;
            actualCatBody[29].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].eyebrowRight8;
            actualCatBody[30].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].rightArm;
            actualCatBody[31].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].rightLegFlexed;
            actualCatBody[32].sprite = cats[(EncryptedPlayerPrefs.GetInt("CatSelected" + catBuild)) - 1].rightLegStraight;
        }
        else
        {
            // Reached when the stored value is 0 or less or hasCat is false. A slot whose own
            // choice exists still lands here while any other unlocked slot lacks its CatSelected
            // key.
            actualCatBody[0].sprite = cats[catBuild - 1].body;
            actualCatBody[1].sprite = cats[catBuild - 1].leftArm;
            actualCatBody[4].sprite = cats[catBuild - 1].leftLegFlexed;
            actualCatBody[5].sprite = cats[catBuild - 1].leftLegStraight;
            actualCatBody[6].sprite = cats[catBuild - 1].tail;
            actualCatBody[7].sprite = cats[catBuild - 1].TailStraight;
            actualCatBody[8].sprite = cats[catBuild - 1].head;
            actualCatBody[9].sprite = cats[catBuild - 1].leftEar;
            actualCatBody[10].sprite = cats[catBuild - 1].rightEar;
            actualCatBody[11].sprite = cats[catBuild - 1].eyeLeft;
            actualCatBody[12].sprite = cats[catBuild - 1].pupilLeft;
            actualCatBody[13].sprite = cats[catBuild - 1].eyelashesLeft;
            actualCatBody[14].sprite = cats[catBuild - 1].blinkLeft;
            actualCatBody[15].sprite = cats[catBuild - 1].eyebrowLeft;
            actualCatBody[16].sprite = cats[catBuild - 1].eyeRight;
            actualCatBody[17].sprite = cats[catBuild - 1].pupilRight;
            actualCatBody[18].sprite = cats[catBuild - 1].eyelashesRight;
            actualCatBody[19].sprite = cats[catBuild - 1].blinkRight;
            actualCatBody[20].sprite = cats[catBuild - 1].eyebrowRight;
            actualCatBody[21].sprite = cats[catBuild - 1].mouthIdle;
            actualCatBody[22].sprite = cats[catBuild - 1].nose;
            actualCatBody[23].sprite = cats[catBuild - 1].eyes9;
            actualCatBody[24].sprite = cats[catBuild - 1].helmetFront;
            actualCatBody[25].sprite = cats[catBuild - 1].helmetBack;
            actualCatBody[26].sprite = cats[catBuild - 1].glasses;
            actualCatBody[27].sprite = cats[catBuild - 1].goldenHair;
            actualCatBody[28].sprite = cats[catBuild - 1].eyebrowLeft8;
            actualCatBody[29].sprite = cats[catBuild - 1].eyebrowRight8;
            actualCatBody[30].sprite = cats[catBuild - 1].rightArm;
            actualCatBody[31].sprite = cats[catBuild - 1].rightLegFlexed;
            actualCatBody[32].sprite = cats[catBuild - 1].rightLegStraight;

            // Storing the slot's own number creates this slot's CatSelected key, so later builds
            // count it toward hasCat. The stored value then selects the same default, since for
            // slot 2 the stored 2 gives cats[1].
            EncryptedPlayerPrefs.SetInt("CatSelected" + catBuild, catBuild);
        }

        // Only a rig whose parent's name contains Puppet can get the second face string; every
        // other rig gets the first.
        if (this.transform.parent.name.Contains("Puppet"))
        {
            // The first face string is chosen when ActualClimate is 7 or more, or when
            // SelectedBait is 7, 0, -1 or equal to ActualClimate; any other bait gives the second.
            // For example, climate 3 with bait 5 gives the second string, while bait 3 gives the
            // first.
            if (EncryptedPlayerPrefs.GetInt("ActualClimate") >= 7 || EncryptedPlayerPrefs.GetInt("SelectedBait" + catBuild) == 7 || EncryptedPlayerPrefs.GetInt("SelectedBait" + catBuild) == 0)
            {

                actualCatBody[0].GetComponent<MissedTapCat>().BuildCatFace("o,D");


            }
            else if (EncryptedPlayerPrefs.GetInt("SelectedBait" + catBuild) == EncryptedPlayerPrefs.GetInt("ActualClimate"))
            {
                actualCatBody[0].GetComponent<MissedTapCat>().BuildCatFace("o,D");

            }
            else if (EncryptedPlayerPrefs.GetInt("SelectedBait" + catBuild) == -1)
            {
                actualCatBody[0].GetComponent<MissedTapCat>().BuildCatFace("o,D");


            }
            else
            {
                actualCatBody[0].GetComponent<MissedTapCat>().BuildCatFace("Ò,c");

            }
        }
        else
        {
            actualCatBody[0].GetComponent<MissedTapCat>().BuildCatFace("o,D");

        }

        
    }

    /// <summary>
    /// Forwards to miniGame.JumpEnded, and nothing in this class calls it. miniGame has to be
    /// assigned, or the call throws.
    /// </summary>
    void JumpEnded()
    {
        miniGame.JumpEnded();
    }
}

/// <summary>
/// Serializable so that the cats list shows and saves in the Unity inspector; one entry holds every
/// sprite of one cat look.
/// </summary>
[System.Serializable]
public class Cats
{
    public Sprite body;
    public Sprite leftArm;
    public Sprite reel;
    public Sprite leftLegFlexed;
    public Sprite leftLegStraight;
    public Sprite tail;
    public Sprite TailStraight;
    public Sprite head;
    public Sprite leftEar;
    public Sprite rightEar;
    public Sprite eyeLeft;
    public Sprite pupilLeft;
    public Sprite eyelashesLeft;
    public Sprite blinkLeft;
    public Sprite eyebrowLeft;
    public Sprite eyebrowLeft8;
    public Sprite eyeRight;
    public Sprite pupilRight;
    public Sprite eyelashesRight;
    public Sprite blinkRight;
    public Sprite eyebrowRight;
    public Sprite eyebrowRight8;
    public Sprite mouthIdle;
    public Sprite nose;
    public Sprite eyes9;
    public Sprite helmetFront;
    public Sprite helmetBack;
    public Sprite glasses;
    public Sprite goldenHair;
    public Sprite rightArm;
    public Sprite rightLegFlexed;
    public Sprite rightLegStraight;

    /// <summary>
    /// Reads bodyParts by fixed index and needs at least 33 entries; index 2 is not read. The
    /// layout differs from actualCatBody in BuildCat: here 28 to 30 hold rightArm and the right
    /// legs and 31 and 32 the eyebrow8 sprites, while BuildCat places the eyebrow8 sprites at 28
    /// and 29. The two arrays therefore cannot be swapped for each other.
    /// </summary>
    public Cats(Sprite[] bodyParts)
    {
        body = bodyParts[0];
        leftArm = bodyParts[1];
        reel = bodyParts[3];
        leftLegFlexed = bodyParts[4];
        leftLegStraight = bodyParts[5];
        tail = bodyParts[6];
        TailStraight = bodyParts[7];
        head = bodyParts[8];
        leftEar = bodyParts[9];
        rightEar = bodyParts[10];
        eyeLeft = bodyParts[11];
        pupilLeft = bodyParts[12];
        eyelashesLeft = bodyParts[13];
        blinkLeft = bodyParts[14];
        eyebrowLeft = bodyParts[15];
        eyeRight = bodyParts[16];
        pupilRight = bodyParts[17];
        eyelashesRight = bodyParts[18];
        blinkRight = bodyParts[19];
        eyebrowRight = bodyParts[20];
        mouthIdle = bodyParts[21];
        nose = bodyParts[22];
        eyes9 = bodyParts[23];
        helmetFront = bodyParts[24];
        helmetBack = bodyParts[25];
        glasses = bodyParts[26];
        goldenHair = bodyParts[27];
        rightArm = bodyParts[28];
        rightLegFlexed = bodyParts[29];
        rightLegStraight = bodyParts[30];
        eyebrowLeft8 = bodyParts[31];
        eyebrowRight8 = bodyParts[32];
    }
}
