/*
 * Offers a one-time restore of saved game progress from cloud key-value storage, driven by taps on
 * this object. OnEnable tints the label blue or gray depending on whether a restore already
 * succeeded and whether the device is online. Pressing shrinks the button. Releasing it restores
 * the size, plays a sound, and then either shows an offline error or, when the cloud holds
 * "FishNumbers", a Yes/No dialog summarising the cloud save. OnButtonPressed runs RestoreData on
 * Yes, which copies cloud values into EncryptedPlayerPrefs, merges the fish record, marks
 * RestoreSuccess as 1 and reloads scene 0, after which the button stays inert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public class RestoreButton : MonoBehaviour
{
    /// <summary>
    /// Label colour used when a restore is still possible; the components are divided by 255 to get
    /// Unity's 0–1 range.
    /// </summary>
    Color blueText = new Color((1f / 255f), (172f / 255f), (202f / 255f), 255f / 255f);
    /// <summary>
    /// Label colour used once RestoreSuccess is set or the device is offline.
    /// </summary>
    Color grayText = new Color((193f / 255f), (193f / 255f), (193f / 255f), 255f / 255f);
    /// <summary>
    /// Scale captured in Start so OnMouseUp can reset to it exactly instead of undoing the 0.8
    /// factor, which keeps repeated taps from drifting the size.
    /// </summary>
    Vector3 originalSize;

    private static AlertDialogCompletion nr;

    void OnEnable()
    {
        // The colour is chosen only when the object is enabled, so a change in connectivity while
        // it stays enabled does not recolour the label.
        if(EncryptedPlayerPrefs.GetInt("RestoreSuccess") == 0 && Application.internetReachability!= NetworkReachability.NotReachable)
            GetComponent<EasyFontTextMesh>().FontColorTop = blueText;
        else
            GetComponent<EasyFontTextMesh>().FontColorTop = grayText;
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        // Checks run in order: offline shows the error dialog, an earlier successful restore does
        // nothing, and a cloud save without "FishNumbers" also does nothing beyond the click
        // sound.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (EncryptedPlayerPrefs.GetInt("RestoreSuccess") == 0)
            {
                Debug.Log(NPBinding.CloudServices.HasKey("FishNumbers"));
                if (NPBinding.CloudServices.HasKey("FishNumbers"))
                {
                    // Counts positions in the cloud fish record holding anything other than '0'.
                    // For example, "1020" gives 2, which fills the "#" placeholder.
                    int aux = 0;
                    string[] list1 = { LocalizationText.GetText("No"), LocalizationText.GetText("Yes") };
                    string numbers = NPBinding.CloudServices.GetString("FishNumbers");
                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (numbers[i] != '0')
                            aux++;
                    }
                    // Fills the localized template: "#" gets the fish count, "$" the cloud coin
                    // total and "@" the jewel total. Both totals use the "N0" format, with group
                    // separators and no decimals, so 12500 shows as "12,500" in an English
                    // culture.
                    string cadena = LocalizationText.GetText("SavedFile2").Replace("#", aux.ToString()).Replace("$", NPBinding.CloudServices.GetLong("coin_currency_ID").ToString("N0")).Replace("@", NPBinding.CloudServices.GetLong("jewel_currency_ID").ToString("N0"));
                    // The callback receives the text of the pressed button, so OnButtonPressed
                    // must compare against the same localized "Yes" string used here.
                    NPBinding.UI.ShowAlertDialogWithMultipleButtons(LocalizationText.GetText("Restore"), cadena, list1, OnButtonPressed);
                }
            }
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("Error", LocalizationText.GetText("ConnectFail"), LocalizationText.GetText("Ok"), (string _buttonPressed) =>
            {
                Debug.Log("Alert dialog closed");
                Debug.Log("ButtonPressed=" + _buttonPressed);
            });
        }
    }

    private void RestoreData()
    {
        // Set before the first write and cleared only after the last one, so it is true for every
        // EncryptedPlayerPrefs write this method makes.
        EncryptedPlayerPrefs.restoring = true;

        // Coins are written unconditionally here and again further down when the key exists. A
        // missing key therefore still produces a write from GetLong.
        EncryptedPlayerPrefs.SetInt("coin_currency_ID", (int)NPBinding.CloudServices.GetLong("coin_currency_ID"));
        // Stores a date three days ahead as a local-time string in the current culture's format.
        EncryptedPlayerPrefs.SetString("ChangeDayPromo", System.DateTime.Now.AddDays(3).ToString());
        if (NPBinding.CloudServices.HasKey ("FishNumbers")) {
            string cloud = NPBinding.CloudServices.GetString ("FishNumbers");

            // The cloud record length picks how many trailing characters sit after the fish
            // entries: 6 for 111 characters, 7 for 135, and 8 for any other length. When the game
            // now has more fishes than that prefix holds, zeros are inserted and the cloud string
            // replaces the local one without merging. Otherwise it is merged digit by digit with
            // the local record.
            if (cloud.Length == 111) {
                if (cloud.Length - 6 < GameLogic.Instance.fishes.Count && cloud.Length != 0) {
                    string d = string.Empty;
                    for(int i=0;i<GameLogic.Instance.fishes.Count-(cloud.Length - 6);i++)
                    {
                        d += "0";
                    }
                    // The insert index simplifies to cloud.Length - 6, which is 105. For example,
                    // with 110 fishes, 5 zeros go in at index 105, giving 116 characters, and the
                    // line below appends one more.
                    cloud = cloud.Insert (GameLogic.Instance.fishes.Count-(GameLogic.Instance.fishes.Count-(cloud.Length - 6)), d);
                    cloud = cloud + "0";
                }else{
                    string local = EncryptedPlayerPrefs.GetString ("FishNumbers").PadRight (cloud.Length, '0');
                    char[] final = local.ToCharArray ();
                    // Keeps the higher digit at each position, so a restore never lowers a local
                    // catch count. A shorter or missing local record counts as uncaught ('0') past
                    // its end, so the result has the longer length and keeps every cloud digit.
                    for (int i = 0; i < cloud.Length; i++) {
                        // char.GetNumericValue returns -1 for a non-digit, so a non-digit cloud
                        // character never replaces a local digit.
                        if (char.GetNumericValue (cloud [i]) > char.GetNumericValue (local [i])) {
                            final [i] = cloud [i];
                        }
                    }
                    cloud = new string (final);
                }
            } 
            else if(cloud.Length == 135)
            {
                // For example, with 130 fishes, 135 - 7 = 128 is less than 130. Two zeros are
                // inserted at index 128, giving 137 characters with the last 7 kept at the end.
                if (cloud.Length - 7 < GameLogic.Instance.fishes.Count && cloud.Length != 0) {
                    string d = string.Empty;
                    for(int i=0;i<GameLogic.Instance.fishes.Count-(cloud.Length - 7);i++)
                    {
                        d += "0";
                    }
                    cloud = cloud.Insert (GameLogic.Instance.fishes.Count-(GameLogic.Instance.fishes.Count-(cloud.Length - 7)), d);
                }else{
                    // Same digit-wise maximum merge as in the 111-character branch; the local
                    // record keeps any higher digit.
                    string local = EncryptedPlayerPrefs.GetString ("FishNumbers").PadRight (cloud.Length, '0');
                    char[] final = local.ToCharArray ();
                    for (int i = 0; i < cloud.Length; i++) {
                        if (char.GetNumericValue (cloud [i]) > char.GetNumericValue (local [i])) {
                            final [i] = cloud [i];
                        }
                    }
                    cloud = new string (final);
                }
            }
            else {
                // For example, a 150-character record leaves 142 entries. With 145 fishes, three
                // zeros go in at index 142. An empty cloud string fails the length check and falls
                // to the merge branch, where the loop does not run and the local record is written
                // back unchanged.
                if (cloud.Length - 8 < GameLogic.Instance.fishes.Count && cloud.Length != 0) {
                    string d = string.Empty;
                    for(int i=0;i<GameLogic.Instance.fishes.Count-(cloud.Length - 8);i++)
                    {
                        d += "0";
                    }
                    cloud = cloud.Insert (GameLogic.Instance.fishes.Count-(GameLogic.Instance.fishes.Count-(cloud.Length - 8)), d);
                }else{
                    string local = EncryptedPlayerPrefs.GetString ("FishNumbers").PadRight (cloud.Length, '0');
                    char[] final = local.ToCharArray ();
                    for (int i = 0; i < cloud.Length; i++) {
                        if (char.GetNumericValue (cloud [i]) > char.GetNumericValue (local [i])) {
                            final [i] = cloud [i];
                        }
                    }
                    cloud = new string (final);
                }
            }
            // Written only when the cloud has "FishNumbers"; otherwise the local fish record is
            // left untouched.
            EncryptedPlayerPrefs.SetString("FishNumbers", cloud);
        }
        // From here each key is copied only when the cloud has it; a missing key leaves the local
        // value as it was. Cloud values are read as long and narrowed to int before storing.
        if (NPBinding.CloudServices.HasKey ("Treasures")) {
            EncryptedPlayerPrefs.SetString("Treasures", NPBinding.CloudServices.GetString("Treasures"));
        }
        if (NPBinding.CloudServices.HasKey ("coin_currency_ID")) {
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", (int)NPBinding.CloudServices.GetLong("coin_currency_ID"));
        }
        if (NPBinding.CloudServices.HasKey ("jewel_currency_ID")) {
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", (int)NPBinding.CloudServices.GetLong("jewel_currency_ID"));
        }
        if (NPBinding.CloudServices.HasKey ("Tutorial")) {
            EncryptedPlayerPrefs.SetInt("Tutorial", (int)NPBinding.CloudServices.GetLong("Tutorial"));
        }
        if (NPBinding.CloudServices.HasKey ("CatCollection")) {
            EncryptedPlayerPrefs.SetInt("CatCollection", (int)NPBinding.CloudServices.GetLong("CatCollection"));
        }
        if (NPBinding.CloudServices.HasKey ("GearUnlock")) {
            EncryptedPlayerPrefs.SetInt("GearUnlock", (int)NPBinding.CloudServices.GetLong("GearUnlock"));
        }
        if (NPBinding.CloudServices.HasKey ("TotalBait")) {
            EncryptedPlayerPrefs.SetInt("TotalBait", (int)NPBinding.CloudServices.GetLong("TotalBait"));
        }
        if (NPBinding.CloudServices.HasKey ("RepairGear")) {
            EncryptedPlayerPrefs.SetInt("RepairGear", (int)NPBinding.CloudServices.GetLong("RepairGear"));
        }
        if (NPBinding.CloudServices.HasKey ("RodLaunches")) {
            EncryptedPlayerPrefs.SetInt("RodLaunches", (int)NPBinding.CloudServices.GetLong("RodLaunches"));
        }
        if (NPBinding.CloudServices.HasKey ("FishPorcentage")) {
            EncryptedPlayerPrefs.SetInt("FishPorcentage", (int)NPBinding.CloudServices.GetLong("FishPorcentage"));
        }
        if (NPBinding.CloudServices.HasKey ("ShareApp")) {
            EncryptedPlayerPrefs.SetInt("ShareApp", (int)NPBinding.CloudServices.GetLong("ShareApp"));
        }
        if (NPBinding.CloudServices.HasKey ("Later")) {
            EncryptedPlayerPrefs.SetInt("Later", (int)NPBinding.CloudServices.GetLong("Later"));
        }
        if (NPBinding.CloudServices.HasKey ("DailyRewards")) {
            EncryptedPlayerPrefs.SetInt("DailyRewards", (int)NPBinding.CloudServices.GetLong("DailyRewards"));
        }
        if (NPBinding.CloudServices.HasKey ("VIPMember")) {
            EncryptedPlayerPrefs.SetInt("VIPMember", (int)NPBinding.CloudServices.GetLong("VIPMember"));
        }
        if (NPBinding.CloudServices.HasKey ("NewFish")) {
            EncryptedPlayerPrefs.SetInt("NewFish", (int)NPBinding.CloudServices.GetLong("NewFish"));
        }
        if (NPBinding.CloudServices.HasKey ("NewTreasure")) {
            EncryptedPlayerPrefs.SetInt("NewTreasure", (int)NPBinding.CloudServices.GetLong("NewTreasure"));
        }
        if (NPBinding.CloudServices.HasKey ("FishestoLevel")) {
            EncryptedPlayerPrefs.SetInt("FishestoLevel", (int)NPBinding.CloudServices.GetLong("FishestoLevel"));
        }
        if (NPBinding.CloudServices.HasKey ("Level")) {
            EncryptedPlayerPrefs.SetInt("Level", (int)NPBinding.CloudServices.GetLong("Level"));
        }
        // ExtraSlot must be restored before the slot loop below, because its three slot checks
        // read it to decide which slots get line data.
        if (NPBinding.CloudServices.HasKey ("ExtraSlot")) {
            EncryptedPlayerPrefs.SetInt("ExtraSlot", (int)NPBinding.CloudServices.GetLong("ExtraSlot"));
        }
        if (NPBinding.CloudServices.HasKey ("TotalCapture")) {
            EncryptedPlayerPrefs.SetInt("TotalCapture", (int)NPBinding.CloudServices.GetLong("TotalCapture"));
        }
        if (NPBinding.CloudServices.HasKey ("PromoNumber")) {
            EncryptedPlayerPrefs.SetInt("PromoNumber", (int)NPBinding.CloudServices.GetLong("PromoNumber"));
        }
        if (NPBinding.CloudServices.HasKey ("PromoNotif")) {
            EncryptedPlayerPrefs.SetInt("PromoNotif", (int)NPBinding.CloudServices.GetLong("PromoNotif"));
        }
        if (NPBinding.CloudServices.HasKey ("DayNight")) {
            EncryptedPlayerPrefs.SetInt("DayNight", (int)NPBinding.CloudServices.GetLong("DayNight"));
        }
        if (NPBinding.CloudServices.HasKey ("UsedCode1")) {
            EncryptedPlayerPrefs.SetInt("UsedCode1", (int)NPBinding.CloudServices.GetLong("UsedCode1"));
        }
        if (NPBinding.CloudServices.HasKey ("MaxScore1")) {
            EncryptedPlayerPrefs.SetInt("MaxScore1", (int)NPBinding.CloudServices.GetLong("MaxScore1"));
        }
        if (NPBinding.CloudServices.HasKey ("MaxScore2")) {
            EncryptedPlayerPrefs.SetInt("MaxScore2", (int)NPBinding.CloudServices.GetLong("MaxScore2"));
        }
        if (NPBinding.CloudServices.HasKey ("MaxScore3")) {
            EncryptedPlayerPrefs.SetInt("MaxScore3", (int)NPBinding.CloudServices.GetLong("MaxScore3"));
        }
        if (NPBinding.CloudServices.HasKey ("DaysLogged")) {
            EncryptedPlayerPrefs.SetInt("DaysLogged", (int)NPBinding.CloudServices.GetLong("DaysLogged"));
        }
        if (NPBinding.CloudServices.HasKey ("ShareLater")) {
            EncryptedPlayerPrefs.SetInt("ShareLater", (int)NPBinding.CloudServices.GetLong("ShareLater"));
        }
        if (NPBinding.CloudServices.HasKey ("FirstLegendary")) {
            EncryptedPlayerPrefs.SetInt("FirstLegendary", (int)NPBinding.CloudServices.GetLong("FirstLegendary"));
        }
        if (NPBinding.CloudServices.HasKey ("MagnetTutorial")) {
            EncryptedPlayerPrefs.SetInt("MagnetTutorial", (int)NPBinding.CloudServices.GetLong("MagnetTutorial"));
        }
        if (NPBinding.CloudServices.HasKey ("Medals")) {
            EncryptedPlayerPrefs.SetInt("Medals", (int)NPBinding.CloudServices.GetLong("Medals"));
        }
        // Key families are restored over fixed index ranges: DailyFishes 0–4, MasteryAchievement
        // and MaxLevel 1–8, BaitQuantity 1–7, PowerUp 1–6, the three slots 1–3, and CatCharacter
        // 1–9.
        for (int i = 0; i < 5; i++) {
            if (NPBinding.CloudServices.HasKey ("DailyFishes"+i)) {
                EncryptedPlayerPrefs.SetInt("DailyFishes"+i, (int)NPBinding.CloudServices.GetLong("DailyFishes"+i));
            }
        }
        for (int i = 1; i < 9; i++) {
            if (NPBinding.CloudServices.HasKey ("MasteryAchievement"+i)) {
                EncryptedPlayerPrefs.SetInt("MasteryAchievement"+i, (int)NPBinding.CloudServices.GetLong("MasteryAchievement"+i));
            }
            if (NPBinding.CloudServices.HasKey ("MaxLevel"+i)) {
                EncryptedPlayerPrefs.SetInt("MaxLevel"+i, (int)NPBinding.CloudServices.GetLong("MaxLevel"+i));
            }
        }
        for (int i = 1; i < 8; i++) {
            if (NPBinding.CloudServices.HasKey ("BaitQuantity"+i)) {
                EncryptedPlayerPrefs.SetInt("BaitQuantity"+i, (int)NPBinding.CloudServices.GetLong("BaitQuantity"+i));
            }
        }
        for (int i = 1; i < 7; i++) {
            if (NPBinding.CloudServices.HasKey ("PowerUp"+i)) {
                EncryptedPlayerPrefs.SetInt("PowerUp"+i, (int)NPBinding.CloudServices.GetLong("PowerUp"+i));
            }
        }
        for (int i = 1; i < 4; i++) {
            if (NPBinding.CloudServices.HasKey ("CatSelected"+i)) {
                EncryptedPlayerPrefs.SetInt ("CatSelected"+i, (int)NPBinding.CloudServices.GetLong ("CatSelected"+i));
            }
            if (NPBinding.CloudServices.HasKey ("SelectedBait"+i)) {
                EncryptedPlayerPrefs.SetInt ("SelectedBait"+i, (int)NPBinding.CloudServices.GetLong ("SelectedBait"+i));
            }
            if (NPBinding.CloudServices.HasKey ("SlotSelectedRod"+i)) {
                EncryptedPlayerPrefs.SetInt("SlotSelectedRod"+i, (int)NPBinding.CloudServices.GetLong("SlotSelectedRod"+i));
                Debug.Log((int)NPBinding.CloudServices.GetLong("SlotSelectedRod"+i));
            }
            if ((i-1) <= EncryptedPlayerPrefs.GetInt("ExtraSlot")) {
                if (NPBinding.CloudServices.HasKey ("SlotSelectedLine"+i)) {
                    EncryptedPlayerPrefs.SetInt ("SlotSelectedLine"+i, (int)NPBinding.CloudServices.GetLong ("SlotSelectedLine"+i));
                }
                else {
                    EncryptedPlayerPrefs.SetInt ("SlotSelectedLine"+i, 1);
                }
            }
            if (NPBinding.CloudServices.HasKey ("RodLaunchCat"+i)) {
                EncryptedPlayerPrefs.SetInt ("RodLaunchCat"+i, (int)NPBinding.CloudServices.GetLong ("RodLaunchCat"+i));
            }
            // Rod and line entries 1–6 of a filled slot are copied only when present in the cloud,
            // with no default.
            for (int j = 1; j < 7; j++) {
                if ((i-1) <= EncryptedPlayerPrefs.GetInt("ExtraSlot")) {
                    if (NPBinding.CloudServices.HasKey ("Slot"+i+"Rod"+j)) {
                        EncryptedPlayerPrefs.SetInt ("Slot"+i+"Rod"+j, (int)NPBinding.CloudServices.GetLong ("Slot"+i+"Rod"+j));
                    }
                    if (NPBinding.CloudServices.HasKey ("Slot"+i+"Line"+j)) {
                        EncryptedPlayerPrefs.SetInt ("Slot"+i+"Line"+j, (int)NPBinding.CloudServices.GetLong ("Slot"+i+"Line"+j));
                    }
                }
            }
            // Line life entries 1–7 of a filled slot default to 3 when the cloud has no value.
            for (int j = 1; j < 8; j++) {
                if ((i-1) <= EncryptedPlayerPrefs.GetInt("ExtraSlot")) {
                    if (NPBinding.CloudServices.HasKey ("Slot"+i+"LineLife"+j)) {
                        EncryptedPlayerPrefs.SetInt("Slot"+i+"LineLife"+j, (int)NPBinding.CloudServices.GetLong("Slot"+i+"LineLife"+j));
                    }
                    else {
                        EncryptedPlayerPrefs.SetInt ("Slot"+i+"LineLife"+j, 3);
                    }
                }
            }
        }
        for (int i = 1; i < 10; i++) {
            if (NPBinding.CloudServices.HasKey ("CatCharacter"+i)) {
                EncryptedPlayerPrefs.SetInt("CatCharacter"+i, (int)NPBinding.CloudServices.GetLong("CatCharacter"+i));
            }
        }
        // Marked only after all data is written. Its value of 1 turns the label gray on the next
        // OnEnable and makes OnMouseUp skip the restore prompt.
        EncryptedPlayerPrefs.SetInt ("RestoreSuccess", 1);
        EncryptedPlayerPrefs.restoring = false;
        // Reloads the first scene in the build list so the game starts again reading the restored
        // values. The restoring flag is already cleared by then.
        SceneManager.LoadScene (0);
    }

    private void OnButtonPressed (string _buttonPressed)
    {
        // Any other button, such as the localized "No", closes the dialog without changing data.
        if (_buttonPressed == LocalizationText.GetText("Yes")) {
            RestoreData();
        }
    }
}
