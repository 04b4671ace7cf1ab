/*
 * Builds the opening screen's fish display from saved progress, and keeps the save strings in step
 * with the game's current fish and treasure lists. Awake runs these steps in order. It pads the
 * "Treasures" and "FishNumbers" strings, which hold one digit per entry, and stores the percentage
 * of treasures found. It then replaces the daily local notifications and starts the fade into the
 * main menu. It repairs the fish string for several known saved lengths. Finally, it places one
 * randomly chosen collected fish on each child object. FadeMainMenu runs as a coroutine after a
 * fixed delay, turns on the menu, background and game logic, and hides this screen's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class FishBuild : MonoBehaviour
{
    public Animator fade;
    public GameLogic gameLogic;
    public GameObject backGround;
    public GameObject mainMenu;

    CrossPlatformNotification midDayNotif, nightNotif, sunSetNotif;

    // Use this for initialization
    void Start()
    {
 
    }

    void Awake() {
        int numFishes = 0;
        // Init is called before any key is read, since every step below uses the encrypted prefs.
        EncryptedPlayerPrefs.Init();
        if (!EncryptedPlayerPrefs.HasKey("Treasures"))
        {
            string goldenFishes = string.Empty;
            for (int i = 0; i < gameLogic.treasures.Count; i++)
            {
                goldenFishes += "0";
            }
            EncryptedPlayerPrefs.SetString("Treasures", goldenFishes);
        }
        else if (EncryptedPlayerPrefs.GetString("Treasures").Length < gameLogic.treasures.Count)
        {
            string goldenFishes = EncryptedPlayerPrefs.GetString("Treasures");
            int actualLength = goldenFishes.Length;
            for (int i = 0; i < gameLogic.treasures.Count - actualLength; i++)
            {
                goldenFishes += "0";
            }
            EncryptedPlayerPrefs.SetString("Treasures", goldenFishes);
        }
        if (!EncryptedPlayerPrefs.HasKey("FishNumbers"))
        {
            string blankFishes = string.Empty;
            for (int i = 0; i < gameLogic.fishes.Count; i++)
            {
                blankFishes += "0";
            }
            EncryptedPlayerPrefs.SetString("FishNumbers", blankFishes);
        }

        int ptn = 0;
        float realptn = 0;
        string fishlist = EncryptedPlayerPrefs.GetString("FishNumbers");
        string goldenFishesString = EncryptedPlayerPrefs.GetString("Treasures");
        for (int i = 0; i < goldenFishesString.Length; i++)
        {
            // A treasure counts as found only when its digit is exactly 1.
            if (((int)(char.GetNumericValue(goldenFishesString[i]))) == 1)
            {
                ptn++;
            }
        }
        // The division is integer division before the float assignment, so the result is
        // truncated. For example, 3 found out of 8 gives 300 / 8 = 37.
        realptn = (ptn * 100) / goldenFishesString.Length;
        EncryptedPlayerPrefs.SetInt("TreasurePorcentage", (int)realptn);


        List<int> fishN = new List<int>();
        List<int> fishL = new List<int>();

        //Notifications
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Badge | NotificationType.Sound | NotificationType.Alert);


        System.DateTime nextDay = System.DateTime.Now.AddDays(1);

        // On Android, the three notifications are cancelled by the ids saved when they were last
        // scheduled. Other platforms cancel every repeating notification instead. Either way,
        // running Awake again does not stack duplicate daily notifications.
        if(Application.platform == RuntimePlatform.Android)
        {
            NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("midDayId"));
            NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("nightId"));
            NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("sunSetId"));
        } else
        {
            NPBinding.NotificationService.CancelAllRepeatedNotifications();
        }

        // Each id returned by scheduling is saved so the next launch can cancel it. The midday and
        // night reminders start tomorrow and repeat daily.
        midDayNotif = CreateNotification("Notif2", 99999, eNotificationRepeatInterval.DAY, new System.DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 12, 0, 0 ));
        EncryptedPlayerPrefs.SetString("midDayId", NPBinding.NotificationService.ScheduleLocalNotification(midDayNotif));

        nightNotif = CreateNotification("Notif2", 99999, eNotificationRepeatInterval.DAY, new System.DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 21, 0, 0));
        EncryptedPlayerPrefs.SetString("nightId", NPBinding.NotificationService.ScheduleLocalNotification(nightNotif));
        
        // The 17:00 reminder is scheduled for today, not tomorrow, and only when DaysLogged is not
        // 1 and Tutorial equals 9.
        if(EncryptedPlayerPrefs.GetInt("DaysLogged") != 1 && EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            sunSetNotif = CreateNotification("Notif3", 99999, eNotificationRepeatInterval.DAY, new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 17, 0, 0));
            EncryptedPlayerPrefs.SetString("sunSetId", NPBinding.NotificationService.ScheduleLocalNotification(sunSetNotif));
        }

        // The fade coroutine starts here, but it waits 4 seconds before doing anything, so the
        // fish setup below finishes first.
        StartCoroutine(FadeMainMenu());

        if (fishlist.Length == 111) //Golden fish.
        {
            // Each branch inserts zeros at index Length minus a fixed tail size, which keeps the
            // last few characters at the end, and then appends one more "0". For example, with 111
            // stored and 120 fishes, 105 is less than 120. So 15 zeros go in at index 105 and one
            // is appended, giving 127 characters.
            if (fishlist.Length - 6 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 1 0's.
            {
                string blankFishes = string.Empty;
                for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 6)); i++)
                {
                    blankFishes += "0";
                }
                // The insert index simplifies to fishlist.Length - 6, the point where the trailing
                // digits start.
                fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 6)), blankFishes);
                fishlist += "0";
                EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
            }
        }

        else if (fishlist.Length == 142 || fishlist.Length == 127) //Shell Fish - Macro - Pet Fish - Pikachu doodle.
        {
            // Same padding as above, but it keeps a 7-character tail for either of the two matched
            // lengths.
            if (fishlist.Length - 7 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 2 0's.
            {
                string blankFishes = string.Empty;
                for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 7)); i++)
                {
                    blankFishes += "0";
                }
                fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 7)), blankFishes);
                fishlist += "0";
                EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
            }
        }

        else if (fishlist.Length == 158) //Galaxy Princess
        {
            // Same padding with an 8-character tail.
            if (fishlist.Length - 8 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 3 0's.
            {
                string blankFishes = string.Empty;
                for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 8)); i++)
                {
                    blankFishes += "0";
                }
                fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 8)), blankFishes);
                fishlist += "0";
                EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
            }
        }

        else if (fishlist.Length == 165) //Smol
        {
            // Same padding with a 9-character tail.
            if (fishlist.Length - 9 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 4 0's.
            {
                string blankFishes = string.Empty;
                for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 9)); i++)
                {
                    blankFishes += "0";
                }
                fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 9)), blankFishes);
                fishlist += "0";
                EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
            }
        }

        else if (fishlist.Length == 180) //Pet Pet and Bluebird.
        {
            // Same padding with a 10-character tail.
            if (fishlist.Length - 10 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 5 0's.
            {
                string blankFishes = string.Empty;
                for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 10)); i++)
                {
                    blankFishes += "0";
                }
                fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 10)), blankFishes);
                fishlist += "0";
                EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
            }
        }


        else if (fishlist.Length - 10 < gameLogic.fishes.Count && fishlist.Length != 0) //actual size - 5 0's.
        {
            string blankFishes = string.Empty;
            for (int i = 0; i < (gameLogic.fishes.Count - (fishlist.Length - 10)); i++)
            {
                blankFishes += "0";
            }
            fishlist = fishlist.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (fishlist.Length - 10)), blankFishes);
            fishlist += "0";
            EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
        }

        // Remove(158) keeps only the first 158 characters, so this drops the final one.
        if (fishlist.Length == 159)
        {
            fishlist = fishlist.Remove(158);
            EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
        }

        if (fishlist.Length == 173)
        {
            // A single "0" goes in just before the position of the last fish index.
            fishlist = fishlist.Insert(gameLogic.fishes.Count - 1, "0");
            EncryptedPlayerPrefs.SetString("FishNumbers", fishlist);
        }

        // Only the first fishes.Count digits are read, one per fish. A non-zero digit marks a
        // collected fish, and its value is kept as that fish's level.
        for (int i = 0; i < gameLogic.fishes.Count; i++)
        {
            if(fishlist[i] != '0')
            {
                fishN.Add(i);
                fishL.Add((int)char.GetNumericValue(fishlist[i]));
            }
        }

        numFishes = fishN.Count;
        
        // The number of fish shown is capped by both the collected count and the number of child
        // slots.
        for (int i = 0; i < numFishes && i < transform.childCount; i++)
        {
            int extraCounter = 0;
            // The picked entry is removed from both lists after use, so the lists stay aligned and
            // no fish appears twice.
            int random = UnityEngine.Random.Range(0, fishN.Count);
            int randomInt = fishN[random];
            switch (fishL[random])
            {
                // Levels 1 to 3 set growing scales. Any other level leaves the prefab's scale
                // unchanged.
                case 1: 
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case 2:
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(0.65f, 0.65f, 1f);
                    break;
                case 3:
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(0.8f, 0.8f, 1f);
                    break;
            }
            fishL.RemoveAt(random);
            fishN.RemoveAt(random);
            transform.GetChild(i).localPosition = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-3f, 0.5f), 0);
            float animSpeed = UnityEngine.Random.Range(0.6f, 1f);
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().speed = animSpeed;
            // Each part slot under the fish body takes the name, position, sprite and sort order
            // of the matching part. Slots beyond the fish's part count are renamed extraPart0,
            // extraPart1 and so on.
            for (int j = 0; j < transform.GetChild(i).GetChild(0).GetChild(0).childCount; j++)
            {
                if (j < gameLogic.fishes[randomInt].partName.Length) {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).name = gameLogic.fishes[randomInt].partName[j];
                    if(randomInt == 59 && j == 3)
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).localScale = new Vector3(1.204f, 1.204f, 1f);
                    }
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).localPosition = gameLogic.fishes[randomInt].assetsPositions[j];
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().sprite = gameLogic.fishes[randomInt].sprites[j];
                    // The 4 * i offset puts each later child's parts above earlier ones. For
                    // example, child 2 with sortLayer 1 gets 1 + 5 + 8 = 14.
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = gameLogic.fishes[randomInt].sortLayer[j] + 5 + 4 * i;
                    // flipX is set on both branches because the slots are reused, so a flip from
                    // an earlier setup must be cleared.
                    if (gameLogic.fishes[randomInt].isMirrored && (gameLogic.fishes[randomInt].partName[j].Contains("Right")))
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().flipX = false;
                    }
                } else
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).name = "extraPart" + extraCounter;
                    extraCounter++;
                }
            }

            transform.GetChild(i).gameObject.SetActive(true);
            // A random normalized start time in layer 1 and a random speed stop the fish from
            // bobbing in sync.
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("VerticalMovement", 1, UnityEngine.Random.Range(0f, 1f));
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetFloat("AnimatorSpeed", UnityEngine.Random.Range(0.5f, 1.2f));
            transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<Animator>().speed = 5f *animSpeed;
        }




    }

    /// <summary>
    /// Builds a daily notification whose body is the localized text for the given key and whose
    /// fire time is the given date. The same user data, sound and platform settings are used each
    /// time.
    /// </summary>
    CrossPlatformNotification CreateNotification(string content, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, System.DateTime date = new System.DateTime())
    {
        // Notification content (userData used by custom implementation to handle interactions)
        var _userData = new Dictionary<string, string>();
        _userData["data"] = "custom data";


        // iOS specific properties
        var _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        _iOSProperties.HasAction = true;
        _iOSProperties.AlertAction = @"alert action";

        // Android specific properties
        var _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle = @"CatFish";
        _androidProperties.TickerText = @"ticker ticks over here";
        _androidProperties.LargeIcon = @"CatFish_ICON_128.jpg";

        // Create notification instance
        var _notification = new CrossPlatformNotification();

        // Common properties
        _notification.AlertBody = LocalizationText.GetText(content);
        _notification.FireDate = date;
        _notification.RepeatInterval = _repeatInterval;
        _notification.SoundName = @"CatWin.wav";              // common property (iOS + Android)
        _notification.UserInfo = _userData;             // common property (iOS + Android)

        // Platform specific properties
        _notification.iOSProperties = _iOSProperties;   // iOS specific properties
        _notification.AndroidProperties = _androidProperties;   // Android specific properties

        return _notification;
    }

    IEnumerator FadeMainMenu()
    {
        // Music and SFX default to on (1) the first time the game runs.
        if(!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }
        if (!PlayerPrefs.HasKey("SFX"))
        {
            PlayerPrefs.SetInt("SFX", 1);
        }
        if(PlayerPrefs.GetInt("SFX") == 1){
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForSeconds(4f);
        fade.GetComponent<Animator>().SetBool("Fade", true);
        yield return new WaitForSeconds(0.25f);
        backGround.SetActive(true);
        mainMenu.SetActive(true);
        gameLogic.gameObject.SetActive(true);
        fade.GetComponent<Animator>().SetBool("Fade", false);
        // The splash hierarchy is deactivated last, after the menu objects are active, so the fade
        // covers the switch.
        transform.parent.parent.gameObject.SetActive(false);

       
    }
}
