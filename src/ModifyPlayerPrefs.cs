/*
 * Links the game's encrypted local save to a cloud key-value store and sets up the outside SDKs at
 * launch. Awake picks and stores the UI language and refreshes the text meshes. It then applies
 * any Inspector debug toggles that rewrite saved values, and only after that subscribes to
 * EncryptedPlayerPrefs.OnValueChanged. Start sets up analytics. On Android it then chains Google
 * sign-in, a Firebase credential sign-in and game-services login before the cloud store is
 * initialised; other platforms initialise it straight away. When the store is ready and the
 * tutorial counter is below 9, a cloud backup can be restored through RestoreData, which reloads
 * scene 0; once the counter is 9, local value changes push the key list to the cloud through
 * SaveData.
 */
#pragma warning disable 0168
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;
using Firebase;
using Firebase.Auth;
using Firebase.Extensions;
using Firebase.Analytics;
using Google;
using Facebook.Unity;


public class ModifyPlayerPrefs : MonoBehaviour
{
   
    public GameLogic gameLogic;
    public LevelButton levelButton;
    public GameObject runnerGame;
    /// <summary>
    /// When set in the Inspector, each of these toggles makes Awake rewrite one group of saved
    /// values before cloud saving is hooked up. The integer fields below hold the amounts those
    /// toggles and the public helper methods write.
    /// </summary>
    public bool coinsGive;
    public bool jewelsGive;
    public bool level;
    public bool allFishes;
    public bool allTreasures;
    public bool activateSlotCat2;
    public bool activateSlotCat3;
    public bool buscedaCount;
    public bool afterMiniGame;
    public bool rodLaunches;
    public bool deleteCloudBackUp;
    public int coins;
    public int jewels;
    public int levelNumber;

    /// <summary>
    /// fishCatch is the character index FishCapture marks. buscedaNumber, rodLaunchesNumber and
    /// daysLogged are written unchanged into TotalCapture, RodLaunches and DaysLogged.
    /// </summary>
    public int fishCatch;
    public int buscedaNumber;
    public int rodLaunchesNumber;
    public int daysLogged;

    /// <summary>
    /// Shared Firebase auth instance, assigned in Start and used by the Android sign-in chain.
    /// </summary>
    public static FirebaseAuth auth;

    /// <summary>
    /// Text meshes rebuilt in Awake once the language has been chosen.
    /// </summary>
    public EasyFontTextMesh[] texts;

    /// <summary>
    /// Keys SaveData copies to the cloud. The entry at index 3 is merged as a per-character digit
    /// string; every other entry is sent as an integer.
    /// </summary>
    public List<string> keys;

    /// <summary>
    /// Device model captured once in Awake; static so other code can read it without a reference to
    /// this component.
    /// </summary>
    public static string devModel;

    /// <summary>
    /// Raised while SaveData walks the key list and lowered when it returns.
    /// </summary>
    bool saving;

    /// <summary>
    /// Values written by SetFish and SetTreasure into the suffix-1 keys.
    /// </summary>
    public int fish;
    public int treasure;
    public int fishLevel;

    [Header("Climate")]
    [Range(1,11)]public int climate;
    public ClimateLogic climateLogic;

    void Start ()
    {
        EncryptedPlayerPrefs.Init();

        auth = FirebaseAuth.DefaultInstance;

        // Sets the key and app id, initialises with the name of the callback object, then loads
        // conversion data for this object and records the app launch.
        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID ("YOUR_APP_ID"); 
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");
        AppsFlyer.loadConversionData("ModifyPlayerPrefs");
        AppsFlyer.trackAppLaunch ();

        // Subscribed before either Initialise call in this method, so the handler is already in
        // place whenever the store reports that it is ready.
        CloudServices.KeyValueStoreDidInitialiseEvent += KeyValueStoreDidInitialiseEvent;

        if(Application.platform == RuntimePlatform.Android)
        {
            // Sign-in is tried when the flag was never written or is 1. A cancelled sign-in writes
            // 0 below, which skips this whole block on later launches. A faulted one leaves the
            // flag untouched, so it is tried again next time.
            if(!EncryptedPlayerPrefs.HasKey("GoogleSignIn") || EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1)
            {
                // RestoreSuccess starts at 0 on the first run; RestoreData later sets it to 1.
                if(!EncryptedPlayerPrefs.HasKey("RestoreSuccess"))
                {
                    EncryptedPlayerPrefs.SetInt("RestoreSuccess",0);
                }

                // Configuration is assigned only once per process. An ID token is requested
                // because the Firebase credential below is built from it.
                if (!GoogleSignIn.configured)
                {
                    GoogleSignIn.Configuration = new GoogleSignInConfiguration
                    {
                        RequestIdToken = true,
                        // Copy this value from the google-service.json file.
                        // oauth_client with type == 3
                        WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com",
                        AdditionalScopes = null
                    };
                }

                // Each step continues through ContinueWithOnMainThread, so the callbacks can call
                // Unity APIs and EncryptedPlayerPrefs directly.
                var signIn = GoogleSignIn.DefaultInstance.SignIn();
                // Mirrors the outcome of the chain: cancelled, faulted, or the signed-in Firebase
                // user.
                var signInCompleted = new TaskCompletionSource<FirebaseUser>();

                signIn.ContinueWithOnMainThread(task1 =>
                {
                    Debug.Log("EMTRA 1");
                    if (task1.IsCanceled)
                    {
                        signInCompleted.SetCanceled();
                        EncryptedPlayerPrefs.SetInt("GoogleSignIn",0);
                    } else if (task1.IsFaulted) {
                        Debug.Log("EMTRA 2");
                        signInCompleted.SetException(task1.Exception);
                    }
                    else
                    {
                        Debug.Log("EMTRA 3");
                        // Only the ID token is passed; the access-token argument is null.
                        Credential credential = GoogleAuthProvider.GetCredential(task1.Result.IdToken, null);
                        // Second step: exchange the Google token for a Firebase session.
                        // Cancelling here also turns off future sign-in attempts.
                        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(authTask => {
                            if (authTask.IsCanceled)
                            {
                                signInCompleted.SetCanceled();
                                EncryptedPlayerPrefs.SetInt("GoogleSignIn",0);
                            }
                            else if (authTask.IsFaulted)
                            {
                                signInCompleted.SetException(authTask.Exception);
                            }
                            else
                            {
                                Debug.Log("EMTRA 4");
                                signInCompleted.SetResult(authTask.Result);
                                Debug.Log("EMTRA 4.5");

                                // Third step: platform game-services login. The cloud store is
                                // initialised only when this succeeds. After a failure, this run
                                // gets no restore offer and no cloud saving, because both depend
                                // on the store being initialised.
                                NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
                                    Debug.Log("EMTRA 4.9");
                                    if(_success)
                                    {
                                        Debug.Log("EMTRA 5");
                                        Debug.Log("Sign-In Successfully");
                                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);

                                        NPBinding.CloudServices.Initialise();
                                    }
                                    else
                                    {
                                        Debug.Log("EMTRA 6");
                                        Debug.Log("Sign-In Failed with error " + _error);

                                        // On failure only an alert is shown, and the button it
                                        // returns is just logged.
                                        NPBinding.UI.ShowAlertDialogWithSingleButton("Error",LocalizationText.GetText("ConnectFail"), LocalizationText.GetText("Ok"), (_buttonPressed) => {
                                            // Called when alert dialog is dismissed.
                                            Debug.Log("Alert dialog closed");
                                            Debug.Log("ButtonPressed=" + _buttonPressed);
                                        });
                                    }
                                });

                                Debug.Log("EMTRA 7");

                                // Written as soon as the Firebase sign-in succeeds, without
                                // waiting for the game-services callback above.
                                EncryptedPlayerPrefs.SetInt("GoogleSignIn",1);
                            }
                        });
                    }
                });
            }
        }
        
        // Non-Android platforms skip the sign-in chain and initialise the cloud store at once.
        if(Application.platform != RuntimePlatform.Android)
        {
            NPBinding.CloudServices.Initialise();
        }
    }

    /// <summary>
    /// Called when the cloud store finishes initialising, and does nothing on failure. On success
    /// it synchronises the store. Then, if the tutorial counter is below 9 and the cloud holds a
    /// coin balance, it either wipes the cloud (deleteCloudBackUp) or asks the player whether to
    /// restore.
    /// </summary>
    private void KeyValueStoreDidInitialiseEvent(bool _success)
    {
        if(_success)
        {
            Debug.Log("EMTRA 6");
            NPBinding.CloudServices.Synchronise();
            // Restore is offered only in this range. At 9 the data flows the other way, with local
            // changes pushed by SaveData.
            if(EncryptedPlayerPrefs.GetInt("Tutorial") < 9)
            {
                Debug.Log("EMTRA 7");
                // The coin key is the marker that a backup exists; without it no dialog is shown.
                if(NPBinding.CloudServices.HasKey("coin_currency_ID"))
                {
                    if(deleteCloudBackUp)
                    {
                        NPBinding.CloudServices.RemoveAllKeys();
                    }
                    else
                    {
                        int fishQuantity = 0;
                        string[] options = new string[] { LocalizationText.GetText("No"), LocalizationText.GetText("Yes") };

                        string table;

                        // Counts every character of the cloud fish string that is not '0', so a 2
                        // or 3 counts the same as a 1. For example, "1030" gives 2. With no fish
                        // string the count stays 0.
                        if(NPBinding.CloudServices.HasKey("FishNumbers"))
                        {
                            table =  NPBinding.CloudServices.GetString("FishNumbers");

                            for(int i = 0; i < table.Length; i++)
                            {
                                if(table[i] != '0')
                                {
                                    fishQuantity++;
                                }
                            }
                        }

                        string restoreMsg = LocalizationText.GetText("SavedFile");

                        // Fills the localized template: # becomes the fish count, $ the coins and
                        // @ the jewels. The last two use N0 group separators, so 12345 shows as
                        // 12,345 in an English culture.
                        restoreMsg = restoreMsg.Replace("#",fishQuantity.ToString()).Replace("$",NPBinding.CloudServices.GetLong("coin_currency_ID").ToString("N0")).Replace("@",NPBinding.CloudServices.GetLong("jewel_currency_ID").ToString("N0"));

                        // The buttons are No then Yes. OnButtonPressed compares the pressed label
                        // with the localized Yes text.
                        NPBinding.UI.ShowAlertDialogWithMultipleButtons(LocalizationText.GetText("Restore"), restoreMsg, options, OnButtonPressed);
                    }
                }
                Debug.Log("EMTRA 8");
            }
        }
    }

    /// <summary>
    /// Runs before Start. It activates the Facebook SDK, fixes the language, applies the debug
    /// toggles and finally hooks cloud saving.
    /// </summary>
    void Awake ()
    {
        // ActivateApp needs an initialised SDK, so when the SDK is not yet initialised the call is
        // made from the Init callback.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }

    	devModel = SystemInfo.deviceModel;

        // First launch: the first matching system language wins, and its index 1–10 is stored in
        // plain PlayerPrefs under "language" so later launches skip detection. Any other system
        // language stores 0 and uses English.
        if (Application.systemLanguage == SystemLanguage.Spanish && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 1);
            LocalizationText.SetLanguage("ES");
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 2);
            LocalizationText.SetLanguage("PO");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 3);
            LocalizationText.SetLanguage("CHS");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 4);
            LocalizationText.SetLanguage("CHT");
        }
        else if (Application.systemLanguage == SystemLanguage.German && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 5);
            LocalizationText.SetLanguage("GER");
        }
        else if (Application.systemLanguage == SystemLanguage.Russian && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 6);
            LocalizationText.SetLanguage("RU");
        }
        else if (Application.systemLanguage == SystemLanguage.Turkish && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 7);
            LocalizationText.SetLanguage("TRK");
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 8);
            LocalizationText.SetLanguage("JP");
        }
        else if (Application.systemLanguage == SystemLanguage.French && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 9);
            LocalizationText.SetLanguage("FR");
        }
        else if (Application.systemLanguage == SystemLanguage.Korean && !PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 10);
            LocalizationText.SetLanguage("KR");
        }
        else if (!PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetInt("language", 0);
            LocalizationText.SetLanguage("EN");
        }
        else
        {
            // Later launches map the stored index back to a language code. No branch above stores
            // 11, and an unknown value leaves the current language as it is.
            switch (PlayerPrefs.GetInt("language"))
            {
                case 0:
                    LocalizationText.SetLanguage("EN");
                    break;
                case 1:
                    LocalizationText.SetLanguage("ES");
                    break;
                case 2:
                    LocalizationText.SetLanguage("PO");
                    break;
                case 3:
                    LocalizationText.SetLanguage("CHS");
                    break;
                case 4:
                    LocalizationText.SetLanguage("CHT");
                    break;
                case 5:
                    LocalizationText.SetLanguage("GER");
                    break;
                case 6:
                    LocalizationText.SetLanguage("RU");
                    break;
                case 7:
                    LocalizationText.SetLanguage("TRK");
                    break;
                case 8:
                    LocalizationText.SetLanguage("JP");
                    break;
                case 9:
                    LocalizationText.SetLanguage("FR");
                    break;
                case 10:
                    LocalizationText.SetLanguage("KR");
                    break;
                case 11:
                    LocalizationText.SetLanguage("HD");
                    break;
                default:
                    break;
            }
        }

        // Rebuilds each text mesh so it shows strings in the chosen language. Every element must
        // be assigned, or the loop throws.
        for(int i = 0; i < texts.Length; i++)
        {
            texts[i].RefreshMesh(true,true);
        }

        EncryptedPlayerPrefs.Init();

        // The debug toggles run before the OnValueChanged subscription at the end of Awake, so
        // none of their writes triggers SaveData.
        if (coinsGive)
        {
            GiveCoins();
        }

        if (jewelsGive)
        {
            GiveJewels();
        }

        if (level)
        {
            LevelUp();
        }

        // Builds a 206-character string of '3' and overwrites the saved fish string with it.
        if (allFishes)
        {
            string quantities = "";
            for(int i = 0; i < 206; i++)
            {
                if(i < 195)
                {
                    quantities += "3";
                }
                else
                {
                    quantities += "3";
                }
            }

            EncryptedPlayerPrefs.SetString ("FishNumbers", quantities);
        }

        // Writes one '1' per entry in the treasure list, replacing any existing treasure string.
        if (allTreasures)
        {
            string quantities = "";
            for(int i = 0; i < gameLogic.GetComponent<GameLogic>().treasures.Count; i++)
            {
                quantities += "1";
            }

            EncryptedPlayerPrefs.SetString ("Treasures", quantities);
        }

        // Unlocks slot 2 with the first rod and line. Its cat is 1 when slot 1 uses cat 2, and 2
        // otherwise, so slots 1 and 2 end up with different cats.
        if (activateSlotCat2)
        {
            EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
            EncryptedPlayerPrefs.SetInt("CatCharacter2", 1);

            if (EncryptedPlayerPrefs.GetInt("CatSelected1") == 2)
            {
                EncryptedPlayerPrefs.SetInt("CatSelected2", 1);
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("CatSelected2", 2);
            }

            EncryptedPlayerPrefs.SetInt("Slot2Rod1", 1);
            EncryptedPlayerPrefs.SetInt("SlotSelectedRod2", 1);
            EncryptedPlayerPrefs.SetInt("Slot2Line1", 1);
            EncryptedPlayerPrefs.SetInt("SlotSelectedLine2", 1);

            // The bait selection is -1 when no bait of type 0 is held, and type 0 otherwise.
            if(EncryptedPlayerPrefs.GetInt("BaitQuantity0") == 0)
            {
                EncryptedPlayerPrefs.SetInt("SelectedBait2", -1);
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("SelectedBait2", 0);
            }
        }

        // Slot 3 takes the cat that slots 1 and 2 leave free: {2,3} gives 1 and {1,3} gives 2. Any
        // other pair, for example 1 and 2, gives 3.
        if (activateSlotCat3)
        {
            EncryptedPlayerPrefs.SetInt("ExtraSlot", 2);
            EncryptedPlayerPrefs.SetInt("CatCharacter3", 1);

            if (EncryptedPlayerPrefs.GetInt("CatSelected1") == 3 && EncryptedPlayerPrefs.GetInt("CatSelected2") == 2 ||
                EncryptedPlayerPrefs.GetInt("CatSelected1") == 2 && EncryptedPlayerPrefs.GetInt("CatSelected2") == 3)
            {
                EncryptedPlayerPrefs.SetInt("CatSelected3", 1);
            }
            else if (EncryptedPlayerPrefs.GetInt("CatSelected1") == 1 && EncryptedPlayerPrefs.GetInt("CatSelected2") == 3 ||
                EncryptedPlayerPrefs.GetInt("CatSelected1") == 3 && EncryptedPlayerPrefs.GetInt("CatSelected2") == 1)
            {
                EncryptedPlayerPrefs.SetInt("CatSelected3", 2);
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("CatSelected3", 3);
            }

            EncryptedPlayerPrefs.SetInt("Slot3Rod1", 1);
            EncryptedPlayerPrefs.SetInt("SlotSelectedRod3", 1);
            EncryptedPlayerPrefs.SetInt("Slot3Line1", 1);
            EncryptedPlayerPrefs.SetInt("SlotSelectedLine3", 1);

            if(EncryptedPlayerPrefs.GetInt("BaitQuantity0") == 0)
            {
                EncryptedPlayerPrefs.SetInt("SelectedBait3", -1);
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("SelectedBait3", 0);
            }
        }

        if (buscedaCount)
        {
            EncryptedPlayerPrefs.SetInt("TotalCapture", buscedaNumber);
        }

        // Only applied to a save with no Tutorial key, so existing tutorial progress is not
        // overwritten.
        if (afterMiniGame)
        {
            if (!EncryptedPlayerPrefs.HasKey("Tutorial"))
            {
                AfterMinigame();
            }
        }

        if (rodLaunches)
        {
            EncryptedPlayerPrefs.SetInt("RodLaunches", rodLaunchesNumber);   
        }

        // Subscribed last. From here on, EncryptedPlayerPrefs writes can trigger a cloud save
        // through the handler.
        EncryptedPlayerPrefs.OnValueChanged += EncryptedPlayerPrefs_OnValueChanged;
    }

    /// <summary>
    /// Pushes local data to the cloud after a value change, but only when all of these hold: the
    /// store is initialised, the tutorial counter is exactly 9, the app is not running in the macOS
    /// editor, and the runner game object is inactive. The changed id is ignored, because SaveData
    /// copies the whole key list.
    /// </summary>
    private void EncryptedPlayerPrefs_OnValueChanged(string id)
    {
        if(NPBinding.CloudServices.IsInitialised() && EncryptedPlayerPrefs.GetInt("Tutorial") == 9 && Application.platform != RuntimePlatform.OSXEditor && !runnerGame.gameObject.activeSelf)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Only the localized Yes label starts a restore; No does nothing.
    /// </summary>
    private void OnButtonPressed(string _buttonPressed)
    {
        if (_buttonPressed == LocalizationText.GetText("Yes"))
        {
            RestoreData();
        }
    }

    /// <summary>
    /// Clears every plain PlayerPrefs entry, including the language index read in Awake.
    /// </summary>
    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Adds coins to the stored balance; a negative value subtracts.
    /// </summary>
    public void GiveCoins()
    {
        EncryptedPlayerPrefs.Init();
        EncryptedPlayerPrefs.SetInt ("coin_currency_ID", EncryptedPlayerPrefs.GetInt ("coin_currency_ID") + coins);
    }

    public void GiveJewels()
    {
        EncryptedPlayerPrefs.Init();
        EncryptedPlayerPrefs.SetInt ("jewel_currency_ID", EncryptedPlayerPrefs.GetInt ("jewel_currency_ID") + jewels);
    }

    /// <summary>
    /// Moves the saved level to levelNumber - 1, but only when the current level is below
    /// levelNumber. It then sets the fish-to-level target from levelButton.quantities and calls
    /// CheckLevelUp. For example, levelNumber 10 stores Level 9 and quantities[9]. levelNumber 150
    /// stores 149 and falls back to quantities[98].
    /// </summary>
    public void LevelUp()
    {
        EncryptedPlayerPrefs.Init();

        if (EncryptedPlayerPrefs.GetInt("Level") < levelNumber)
        {
            EncryptedPlayerPrefs.SetInt("Level",levelNumber - 1);
            if(EncryptedPlayerPrefs.GetInt("Level") < 99)
            {
                EncryptedPlayerPrefs.SetInt("FishestoLevel",levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
            }
            else
            {
                EncryptedPlayerPrefs.SetInt("FishestoLevel",levelButton.quantities[98]);
            }

            levelButton.CheckLevelUp();
        }
    }

    /// <summary>
    /// Marks fish fishCatch as caught and counts one more capture. A missing fish string is first
    /// created as all zeros, with TotalCapture reset to 0. fishCatch must be a valid index into the
    /// string or the assignment throws. A higher digit already at that index is overwritten with
    /// '1'.
    /// </summary>
    public void FishCapture()
    {
        EncryptedPlayerPrefs.Init();

        if (!EncryptedPlayerPrefs.HasKey("FishNumbers"))
        {
            EncryptedPlayerPrefs.SetString("FishNumbers", "000000000000000000000000000000000000000000000000000000000000000000000000000000000");
            EncryptedPlayerPrefs.SetInt("TotalCapture", 0);
        }

        char[] characters = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

        characters[fishCatch] = '1';

        EncryptedPlayerPrefs.SetString("FishNumbers", new string(characters));

        EncryptedPlayerPrefs.SetInt("TotalCapture", EncryptedPlayerPrefs.GetInt("TotalCapture") + 1);
    }

    /// <summary>
    /// Puts a fresh save at tutorial stage 7. It creates the fish string if it is missing, with
    /// fish 0 marked, removes IdleTime1 and PossibleCaptureFish1, and sets both the fish-to-level
    /// target and the capture count to 1.
    /// </summary>
    public void AfterMinigame()
    {
        EncryptedPlayerPrefs.Init();

        if (!EncryptedPlayerPrefs.HasKey("FishNumbers"))
        {
            EncryptedPlayerPrefs.SetString("FishNumbers", "100000000000000000000000000000000000000000000000000000000000000000000000000000000");
        }

        EncryptedPlayerPrefs.SetInt("Tutorial", 7);
        EncryptedPlayerPrefs.DeleteKey("IdleTime1");
        EncryptedPlayerPrefs.DeleteKey("PossibleCaptureFish1");
        EncryptedPlayerPrefs.SetInt("FishestoLevel",1);
        EncryptedPlayerPrefs.SetInt("TotalCapture", 1);

        char[] characters = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

        EncryptedPlayerPrefs.SetString("FishNumbers", new string(characters));
    }

    /// <summary>
    /// Finishes the tutorial: sets the counter to 9 and seeds starter gear, nine bait of type 0 and
    /// level 1. Once Tutorial is 9, each later write here can trigger SaveData through the
    /// value-changed handler if its other conditions hold.
    /// </summary>
    public void EndTutorial()
    {
        EncryptedPlayerPrefs.Init();

        if (!EncryptedPlayerPrefs.HasKey("FishNumbers"))
        {
            // A new fish string is a leading '1' plus one '0' per fish, so its length is the fish
            // count plus one.
            string quantities = "1";
            for(int i = 0; i < gameLogic.fishes.Count; i++)
            {
                quantities += "0";
            }
            EncryptedPlayerPrefs.SetString("FishNumbers", quantities);
        }

        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        EncryptedPlayerPrefs.SetInt("TotalCapture", 1);
        EncryptedPlayerPrefs.SetInt("RodLaunches", 0);
        EncryptedPlayerPrefs.SetInt("SlotSelectedRod1", 1);
        EncryptedPlayerPrefs.SetInt("SlotSelectedLine1", 1);
        EncryptedPlayerPrefs.SetInt("Slot1LineLife1", 3);
        EncryptedPlayerPrefs.SetInt("BaitQuantity0", 9);
        EncryptedPlayerPrefs.SetInt("SelectedBait1", 0);

        char[] characters = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        // Fish 0 is marked whether the string was just built or already existed.
        characters[0] = '1';
        EncryptedPlayerPrefs.SetString("FishNumbers", new string(characters));

        EncryptedPlayerPrefs.SetInt("Level",1);
        // The target is read from quantities[1], the entry for the level just stored.
        EncryptedPlayerPrefs.SetInt("FishestoLevel",levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
    }

    public void PescasHechas()
    {
        EncryptedPlayerPrefs.SetInt("RodLaunches", rodLaunchesNumber);
    }

    public void DaysLogged()
    {
        EncryptedPlayerPrefs.SetInt("DaysLogged", daysLogged);
    }

    /// <summary>
    /// Pushes local values to the cloud. Integer keys are overwritten with their local values. The
    /// string at index 3 is merged: at each position the cloud keeps the higher digit of cloud and
    /// local, and the string grows to the local length. For example, cloud "120" and local "3011"
    /// become "3211". Keys missing locally stay as they are in the cloud.
    /// </summary>
    public void SaveData()
    {
        Debug.Log("ENTRA A SALVAR 2");

        if(!saving)
        {
            Debug.Log("ENTRA A SALVAR 3");
            saving = true;

            for(int i = 0; i < keys.Count; i++)
            {
                if (i != 3)
                {
                    if (EncryptedPlayerPrefs.HasKey(keys[i]))
                    {
                        NPBinding.CloudServices.SetLong(keys[i], EncryptedPlayerPrefs.GetInt(keys[i]));
                    }
                }
                else
                {
                    if (EncryptedPlayerPrefs.HasKey(keys[i]))
                    {
                        if (NPBinding.CloudServices.HasKey(keys[i]))
                        {
                            char[] cloudSave = NPBinding.CloudServices.GetString(keys[i]).ToCharArray();
                            char[] playerPrefs = EncryptedPlayerPrefs.GetString(keys[i]).ToCharArray();

                            // Past the end of the cloud copy, the array is widened once to the
                            // local length. The new slots hold '\0', whose numeric value is -1, so
                            // later positions take any local digit. Cloud characters beyond the
                            // local length are kept.
                            for(int j = 0; j < playerPrefs.Length; j++)
                            {
                                if(j < cloudSave.Length)
                                {
                                    if(char.GetNumericValue(cloudSave[j]) < char.GetNumericValue(playerPrefs[j]))
                                    {
                                        cloudSave[j] = playerPrefs[j];
                                    }
                                }
                                else
                                {
                                    char[] editedCloudSave = new char[playerPrefs.Length];
                                    for(int k = 0; k < cloudSave.Length; k++)
                                    {
                                        editedCloudSave[k] = cloudSave[k];
                                    }
                                    cloudSave = editedCloudSave;
                                    cloudSave[j] = playerPrefs[j];
                                }

                            }

                            if (keys [i] == "FishNumbers") {
                                Debug.Log("PP: " + EncryptedPlayerPrefs.GetString (keys [i]));
                            }

                            NPBinding.CloudServices.SetString(keys[i], new string(cloudSave));
                            Debug.Log("NUBE: " + NPBinding.CloudServices.GetString(keys[i]));
                        }
                        else
                        {
                            NPBinding.CloudServices.SetString(keys[i], EncryptedPlayerPrefs.GetString(keys[i]));
                        }
                    }
                }
            }

            Debug.Log("ENTRA A SALVAR 4");
        }

        Debug.Log("TERMINA DE SALVAR 5");

        // Set and cleared within one synchronous call; it is lowered even when the loop was
        // skipped.
        saving = false;
    }

    /// <summary>
    /// Copies the cloud backup into local storage. The restoring flag stays raised for the whole
    /// copy and is lowered just before scene 0 reloads.
    /// </summary>
    void RestoreData()
    {
        EncryptedPlayerPrefs.restoring = true;
        EncryptedPlayerPrefs.SetInt ("coin_currency_ID", (int)NPBinding.CloudServices.GetLong("coin_currency_ID"));
        // The promotion change date is set three days from now, as a local date-time string.
        EncryptedPlayerPrefs.SetString ("ChangeDayPromo", DateTime.Now.AddDays(3).ToString());

        if(NPBinding.CloudServices.HasKey("FishNumbers"))
        {
            string copy =  NPBinding.CloudServices.GetString("FishNumbers");
            // The fish string is reconciled by its length. For length 111, 141 or any other
            // length, the last 6, 7 or 8 characters stay at the end. When the part before them is
            // shorter than the fish list, zeros are inserted at that point to match the fish
            // count.
            if(copy.Length == 111)
            {
                // The insert position reduces to copy.Length - 6. For example, with 120 fishes:
                // 111 - 6 = 105 < 120, so 15 zeros go in at index 105 and one more '0' is
                // appended, giving 127 characters. In this case the cloud string replaces the
                // local one with no merge.
                if(copy.Length - 6 < gameLogic.fishes.Count && copy.Length != 0)
                {
                    string agregar = "";
                    for(int j = 0; j < gameLogic.fishes.Count - (copy.Length - 6); j++)
                    {
                        agregar += "0";
                    }

                    copy = copy.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (copy.Length - 6)),agregar);
                    copy += "0";
                }
                else
                {
                    // Otherwise the local string, padded with '0' to the cloud length, takes the
                    // higher digit at each position. For example, cloud "0210" and local "12" give
                    // "1210". Local characters beyond the cloud length are kept.
                    string playerPrefs = EncryptedPlayerPrefs.GetString("FishNumbers").PadRight(copy.Length, '0');
                    char[] playerPrefsChar = playerPrefs.ToCharArray();

                    for(int i = 0; i < copy.Length; i++)
                    {
                        if(char.GetNumericValue(copy[i]) > char.GetNumericValue(playerPrefs[i]))
                        {
                            playerPrefsChar[i] = copy[i];
                        }
                    }
                    copy = new string(playerPrefsChar);
                }
            }
            else if(copy.Length == 141)
            {
                // Same as the 111 case, but with 7 trailing characters and no extra '0' appended.
                if(copy.Length - 7 < gameLogic.fishes.Count && copy.Length != 0)
                {
                    string agregar = "";
                    for(int j = 0; j < gameLogic.fishes.Count - (copy.Length - 7); j++)
                    {
                        agregar += "0";
                    }

                    copy = copy.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (copy.Length - 7)),agregar);
                }
                else
                {
                    string playerPrefs = EncryptedPlayerPrefs.GetString("FishNumbers").PadRight(copy.Length, '0');
                    char[] playerPrefsChar = playerPrefs.ToCharArray();

                    for(int i = 0; i < copy.Length; i++)
                    {
                        if(char.GetNumericValue(copy[i]) > char.GetNumericValue(playerPrefs[i]))
                        {
                            playerPrefsChar[i] = copy[i];
                        }
                    }
                    copy = new string(playerPrefsChar);
                }
            }
            else
            {
                // Any other length uses 8. An empty cloud string fails the Length != 0 test and
                // falls through to the merge, which leaves the local string unchanged.
                if(copy.Length - 8 < gameLogic.fishes.Count && copy.Length != 0)
                {
                    string agregar = "";
                    for(int j = 0; j < gameLogic.fishes.Count - (copy.Length - 8); j++)
                    {
                        agregar += "0";
                    }

                    copy = copy.Insert(gameLogic.fishes.Count - (gameLogic.fishes.Count - (copy.Length - 8)),agregar);
                }
                else
                {
                    string playerPrefs = EncryptedPlayerPrefs.GetString("FishNumbers").PadRight(copy.Length, '0');
                    char[] playerPrefsChar = playerPrefs.ToCharArray();

                    for(int i = 0; i < copy.Length; i++)
                    {
                        if(char.GetNumericValue(copy[i]) > char.GetNumericValue(playerPrefs[i]))
                        {
                            playerPrefsChar[i] = copy[i];
                        }
                    }
                    copy = new string(playerPrefsChar);
                }
            }
            
            EncryptedPlayerPrefs.SetString("FishNumbers", copy);
        }
        
        if(NPBinding.CloudServices.HasKey("Treasures"))
        {
            // Treasures are copied as they are, with no per-character merge.
            EncryptedPlayerPrefs.SetString("Treasures", NPBinding.CloudServices.GetString("Treasures"));
        }

        // The cloud stores integers as longs, and each is narrowed back with an int cast. A key is
        // copied only when the cloud has it; otherwise the local value stays.
        if(NPBinding.CloudServices.HasKey("coin_currency_ID"))
        {
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", (int)NPBinding.CloudServices.GetLong("coin_currency_ID"));
        }

        if(NPBinding.CloudServices.HasKey("jewel_currency_ID"))
        {
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", (int)NPBinding.CloudServices.GetLong("jewel_currency_ID"));
        }

        if(NPBinding.CloudServices.HasKey("Tutorial"))
        {
            EncryptedPlayerPrefs.SetInt("Tutorial", (int)NPBinding.CloudServices.GetLong("Tutorial"));
        }

        if(NPBinding.CloudServices.HasKey("CatCollection"))
        {
            EncryptedPlayerPrefs.SetInt("CatCollection", (int)NPBinding.CloudServices.GetLong("CatCollection"));
        }

        if(NPBinding.CloudServices.HasKey("GearUnlock"))
        {
            EncryptedPlayerPrefs.SetInt("GearUnlock", (int)NPBinding.CloudServices.GetLong("GearUnlock"));
        }

        if(NPBinding.CloudServices.HasKey("TotalBait"))
        {
            EncryptedPlayerPrefs.SetInt("TotalBait", (int)NPBinding.CloudServices.GetLong("TotalBait"));
        }

        if(NPBinding.CloudServices.HasKey("RepairGear"))
        {
            EncryptedPlayerPrefs.SetInt("RepairGear", (int)NPBinding.CloudServices.GetLong("RepairGear"));
        }

        if(NPBinding.CloudServices.HasKey("RodLaunches"))
        {
            EncryptedPlayerPrefs.SetInt("RodLaunches", (int)NPBinding.CloudServices.GetLong("RodLaunches"));
        }

        if(NPBinding.CloudServices.HasKey("FishPorcentage"))
        {
            EncryptedPlayerPrefs.SetInt("FishPorcentage", (int)NPBinding.CloudServices.GetLong("FishPorcentage"));
        }

        if(NPBinding.CloudServices.HasKey("ShareApp"))
        {
            EncryptedPlayerPrefs.SetInt("ShareApp", (int)NPBinding.CloudServices.GetLong("ShareApp"));
        }

        if(NPBinding.CloudServices.HasKey("Later"))
        {
            EncryptedPlayerPrefs.SetInt("Later", (int)NPBinding.CloudServices.GetLong("Later"));
        }

        if(NPBinding.CloudServices.HasKey("DailyRewards"))
        {
            EncryptedPlayerPrefs.SetInt("DailyRewards", (int)NPBinding.CloudServices.GetLong("DailyRewards"));
        }

        if(NPBinding.CloudServices.HasKey("VIPMember"))
        {
            EncryptedPlayerPrefs.SetInt("VIPMember", (int)NPBinding.CloudServices.GetLong("VIPMember"));
        }

        if(NPBinding.CloudServices.HasKey("NewFish"))
        {
            EncryptedPlayerPrefs.SetInt("NewFish", (int)NPBinding.CloudServices.GetLong("NewFish"));
        }

        if(NPBinding.CloudServices.HasKey("NewTreasure"))
        {
            EncryptedPlayerPrefs.SetInt("NewTreasure", (int)NPBinding.CloudServices.GetLong("NewTreasure"));
        }

        if(NPBinding.CloudServices.HasKey("FishestoLevel"))
        {
            EncryptedPlayerPrefs.SetInt("FishestoLevel", (int)NPBinding.CloudServices.GetLong("FishestoLevel"));
        }

        if(NPBinding.CloudServices.HasKey("Level"))
        {
            EncryptedPlayerPrefs.SetInt("Level", (int)NPBinding.CloudServices.GetLong("Level"));
        }

        if(NPBinding.CloudServices.HasKey("ExtraSlot"))
        {
            EncryptedPlayerPrefs.SetInt("ExtraSlot", (int)NPBinding.CloudServices.GetLong("ExtraSlot"));
        }

        if(NPBinding.CloudServices.HasKey("TotalCapture"))
        {
            EncryptedPlayerPrefs.SetInt("TotalCapture", (int)NPBinding.CloudServices.GetLong("TotalCapture"));
        }

        if(NPBinding.CloudServices.HasKey("PromoNumber"))
        {
            EncryptedPlayerPrefs.SetInt("PromoNumber", (int)NPBinding.CloudServices.GetLong("PromoNumber"));
        }

        if(NPBinding.CloudServices.HasKey("PromoNotif"))
        {
            EncryptedPlayerPrefs.SetInt("PromoNotif", (int)NPBinding.CloudServices.GetLong("PromoNotif"));
        }

        if(NPBinding.CloudServices.HasKey("DayNight"))
        {
            EncryptedPlayerPrefs.SetInt("DayNight", (int)NPBinding.CloudServices.GetLong("DayNight"));
        }

        if(NPBinding.CloudServices.HasKey("UsedCode1"))
        {
            EncryptedPlayerPrefs.SetInt("UsedCode1", (int)NPBinding.CloudServices.GetLong("UsedCode1"));
        }

        if(NPBinding.CloudServices.HasKey("MaxScore1"))
        {
            EncryptedPlayerPrefs.SetInt("MaxScore1", (int)NPBinding.CloudServices.GetLong("MaxScore1"));
        }

        if(NPBinding.CloudServices.HasKey("MaxScore2"))
        {
            EncryptedPlayerPrefs.SetInt("MaxScore2", (int)NPBinding.CloudServices.GetLong("MaxScore2"));
        }

        if(NPBinding.CloudServices.HasKey("MaxScore3"))
        {
            EncryptedPlayerPrefs.SetInt("MaxScore3", (int)NPBinding.CloudServices.GetLong("MaxScore3"));
        }

        if(NPBinding.CloudServices.HasKey("DaysLogged"))
        {
            EncryptedPlayerPrefs.SetInt("DaysLogged", (int)NPBinding.CloudServices.GetLong("DaysLogged"));
        }

        if(NPBinding.CloudServices.HasKey("ShareLater"))
        {
            EncryptedPlayerPrefs.SetInt("ShareLater", (int)NPBinding.CloudServices.GetLong("ShareLater"));
        }

        if(NPBinding.CloudServices.HasKey("FirstLegendary"))
        {
            EncryptedPlayerPrefs.SetInt("FirstLegendary", (int)NPBinding.CloudServices.GetLong("FirstLegendary"));
        }

        if(NPBinding.CloudServices.HasKey("MagnetTutorial"))
        {
            EncryptedPlayerPrefs.SetInt("MagnetTutorial", (int)NPBinding.CloudServices.GetLong("MagnetTutorial"));
        }

        if(NPBinding.CloudServices.HasKey("Medals"))
        {
            EncryptedPlayerPrefs.SetInt("Medals", (int)NPBinding.CloudServices.GetLong("Medals"));
        }

        // Indexed keys: DailyFishes 0–4, MasteryAchievement and MaxLevel 1–8, BaitQuantity 1–7 and
        // PowerUp 1–6.
        for(int i = 0; i < 5; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("DailyFishes", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("DailyFishes", i),(int)NPBinding.CloudServices.GetLong(string.Concat("DailyFishes", i)));
            }
        }

        for(int i = 1; i < 9; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("MasteryAchievement", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("MasteryAchievement", i),(int)NPBinding.CloudServices.GetLong(string.Concat("MasteryAchievement", i)));
            }

            if(NPBinding.CloudServices.HasKey(string.Concat("MaxLevel", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("MaxLevel", i),(int)NPBinding.CloudServices.GetLong(string.Concat("MaxLevel", i)));
            }
        }

        for(int i = 1; i < 8; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("BaitQuantity", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("BaitQuantity", i),(int)NPBinding.CloudServices.GetLong(string.Concat("BaitQuantity", i)));
            }
        }

        for(int i = 1; i < 7; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("PowerUp", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("PowerUp", i),(int)NPBinding.CloudServices.GetLong(string.Concat("PowerUp", i)));
            }
        }

        // Per-slot keys for slots 1–3. ExtraSlot was restored above, so the slot tests below
        // already read the cloud value.
        for(int i = 1; i < 4; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("CatSelected", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("CatSelected", i),(int)NPBinding.CloudServices.GetLong(string.Concat("CatSelected", i)));
            }
            if(NPBinding.CloudServices.HasKey(string.Concat("SelectedBait", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("SelectedBait", i),(int)NPBinding.CloudServices.GetLong(string.Concat("SelectedBait", i)));
            }
            if(NPBinding.CloudServices.HasKey(string.Concat("SlotSelectedRod", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("SlotSelectedRod", i),(int)NPBinding.CloudServices.GetLong(string.Concat("SlotSelectedRod", i)));
                Debug.Log((int)NPBinding.CloudServices.GetLong(string.Concat("SlotSelectedRod", i)));
            }
            // Slot i is restored only while i - 1 <= ExtraSlot: slot 1 when ExtraSlot is 0, slots
            // 1–2 when it is 1, and all three when it is 2. A missing line selection defaults to
            // 1.
            if(i-1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
            {
                if(NPBinding.CloudServices.HasKey(string.Concat("SlotSelectedLine", i)))
                {
                    EncryptedPlayerPrefs.SetInt(string.Concat("SlotSelectedLine", i),(int)NPBinding.CloudServices.GetLong(string.Concat("SlotSelectedLine", i)));
                }
                else
                {
                    EncryptedPlayerPrefs.SetInt(string.Concat("SlotSelectedLine", i),1);
                }
            }
            if(NPBinding.CloudServices.HasKey(string.Concat("RodLaunchCat", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("RodLaunchCat", i),(int)NPBinding.CloudServices.GetLong(string.Concat("RodLaunchCat", i)));
            }

            for(int j = 1; j < 7; j++)
            {
                if(i-1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
                {
                    if(NPBinding.CloudServices.HasKey(string.Concat("Slot",i,"Rod",j)))
                    {
                        EncryptedPlayerPrefs.SetInt(string.Concat("Slot",i,"Rod",j),(int)NPBinding.CloudServices.GetLong(string.Concat("Slot",i,"Rod",j)));
                    }
                    if(NPBinding.CloudServices.HasKey(string.Concat("Slot",i,"Line",j)))
                    {
                        EncryptedPlayerPrefs.SetInt(string.Concat("Slot",i,"Line",j),(int)NPBinding.CloudServices.GetLong(string.Concat("Slot",i,"Line",j)));
                    }
                }
            }

            // Line life 1–7 for each unlocked slot. Missing values default to 3, the same value
            // EndTutorial writes for slot 1.
            for(int j = 1; j < 8; j++)
            {
                if(i-1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
                {
                    if(NPBinding.CloudServices.HasKey(string.Concat("Slot",i,"LineLife",j)))
                    {
                        EncryptedPlayerPrefs.SetInt(string.Concat("Slot",i,"LineLife",j),(int)NPBinding.CloudServices.GetLong(string.Concat("Slot",i,"LineLife",j)));
                    }
                    else
                    {
                        EncryptedPlayerPrefs.SetInt(string.Concat("Slot",i,"LineLife",j),3);
                    }
                }
            }
        }

        // Cat unlock flags 1–9.
        for(int i = 1; i < 10; i++)
        {
            if(NPBinding.CloudServices.HasKey(string.Concat("CatCharacter", i)))
            {
                EncryptedPlayerPrefs.SetInt(string.Concat("CatCharacter", i),(int)NPBinding.CloudServices.GetLong(string.Concat("CatCharacter", i)));
            }
        }

        EncryptedPlayerPrefs.SetInt("RestoreSuccess", 1);
        EncryptedPlayerPrefs.restoring = false;
        // Single mode replaces the current scene, so scene 0 starts again from the restored
        // values.
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    /// <summary>
    /// Writes the debug fish and its level into the suffix-1 capture keys.
    /// </summary>
    public void SetFish()
    {
        EncryptedPlayerPrefs.SetInt(string.Concat("PossibleCaptureFish", 1), fish);
        EncryptedPlayerPrefs.SetInt(string.Concat("PossibleLevelFish", 1), fishLevel);
    }

    public void SetTreasure()
    {
        EncryptedPlayerPrefs.SetInt(string.Concat("PossibleTreasure", 1), treasure);
    }

    public void ResetJetCat()
    {
        EncryptedPlayerPrefs.DeleteKey ("BrownEnvelope");
    }

    /// <summary>
    /// Stores the climate, sets an event end date one day ahead for ids above 7, then calls
    /// climateLogic.ChangeComponents, so climateLogic must be assigned.
    /// </summary>
    public void SetClimate()
    {
        EncryptedPlayerPrefs.SetInt("ActualClimate", climate);
        if(climate > 7)
        {
            EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddDays(1).ToString());
        }
        climateLogic.ChangeComponents();
    }

    public void DeleteCardsTime()
    {
        EncryptedPlayerPrefs.Init();
        EncryptedPlayerPrefs.DeleteKey("CardsTime");
    }
}
