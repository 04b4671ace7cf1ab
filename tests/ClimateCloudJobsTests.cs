/*
 * Drives the climate, cloud-save, restore and sign-in behaviours through scenes built on a shared
 * static host, then checks the saved prefs, the cloud values, the dialogs and the views they leave
 * behind. Each test starts from TestScene.Fresh in the constructor. It builds a scene with
 * BuildStart or BuildMenu inside Host.Load, then acts through Host.Tap, Host.Advance and
 * Host.Frame. Sign-in finishes on a later frame, so tests that depend on it poll with WaitFor,
 * which keeps running frames until a condition holds. Host.SceneLoader is replaced where a reload
 * must either rebuild the scene or only record the scene index it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Google;
using GoogleMobileAds.Api;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;
using static TestScene;

/// <summary>
/// First-run language and cloud start, the language panel and task text, weather and events, the
/// remember banner, the cloud save and restore, and Google sign-in.
/// </summary>
public class ClimateCloudJobsTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this reset runs before each one and clears the
    /// shared scene and stored data; the fields below only ever hold objects of the current test.
    /// </summary>
    public ClimateCloudJobsTests()
    {
        TestScene.Fresh();
    }

    /// <summary>
    /// Switches the active language as a side effect, so any later lookup that does not set a
    /// language uses the code passed here last. Tests use it to work out the expected string for a
    /// key in a given language.
    /// </summary>
    static string Text(string code, string key)
    {
        LocalizationText.SetLanguage(code);
        return LocalizationText.GetText(key);
    }

    /// <summary>
    /// Reads the clock as an HHmm number, so 06:00 gives 600 and 17:59 gives 1759, and both ends
    /// count as day; 18:00 (1800) and 05:59 (559) count as night. The climate tests expect climate
    /// 1 by day and 2 by night from this.
    /// </summary>
    static bool Day()
    {
        int now = int.Parse(DateTime.Now.ToString("HHmm"));
        return now >= 600 && now <= 1759;
    }

    // Sign-in continuations run on the main thread at a later frame, as the SDK's do.
    static void WaitFor(Func<bool> done)
    {
        // Each poll sleeps 5 ms and runs one host frame before checking, so a continuation queued
        // for a later frame gets its chance to run. The assertion fails if the condition is still
        // false after 10 seconds.
        Assert.True(SpinWait.SpinUntil(() => { Thread.Sleep(5); Host.Frame(); return done(); }, 10000));
    }

    /// <summary>
    /// True when every 2D collider found under the root is enabled; the tests use it after a banner
    /// closes to check that input was handed back to the whole menu.
    /// </summary>
    static bool AllEnabled(GameObject root) { return root.GetComponentsInChildren<Collider2D>().All(c => c.enabled); }

    // ------------------------------------------------------------------ start, cloud, sign-in scene

    GameObject connect, achievements, leaderboard;
    /// <summary>
    /// GoogleConnect receives these two as its pixelPerfect and blackWhite materials. Tests compare
    /// the renderer's shared material by reference to tell the signed-in look (on) from the
    /// signed-out look (off).
    /// </summary>
    Material on = new Material(), off = new Material();

    /// <summary>
    /// Loads a start scene around ModifyPlayerPrefs, with five tracked keys and a GameLogic holding
    /// four fish. With google set it also adds a settings panel holding the connect, achievements
    /// and leaderboard buttons, which are kept in the fields above. The more callback runs inside
    /// the same Host.Load, so the objects it adds exist before the scene starts. The returned
    /// component is the one the load callback assigned, and callers use it right after the call.
    /// </summary>
    ModifyPlayerPrefs BuildStart(bool google = false, Action more = null)
    {
        ModifyPlayerPrefs mod = null;
        Host.Load(() =>
        {
            MainCamera();
            mod = Obj("ModifyPlayerPrefs", null, true, typeof(ModifyPlayerPrefs)).GetComponent<ModifyPlayerPrefs>();
            mod.runnerGame = Obj("Runner", null, false);
            // Only these keys take part in cloud saving. The save test still expects
            // jewel_currency_ID to be absent from the cloud, because it never had a local value.
            mod.keys = new List<string> { "coin_currency_ID", "jewel_currency_ID", "Tutorial", "FishNumbers", "Level" };
            mod.gameLogic = Obj("GameLogic", null, true, typeof(GameLogic)).GetComponent<GameLogic>();
            for (int i = 0; i < 4; i++) mod.gameLogic.fishes.Add(new FishData());
            if (google)
            {
                GameObject settings = Obj("Settings");
                connect = Button("GoogleConnect", settings, typeof(GoogleConnect));
                connect.AddComponent<SpriteRenderer>();
                connect.GetComponent<GoogleConnect>().pixelPerfect = on;
                connect.GetComponent<GoogleConnect>().blackWhite = off;
                achievements = Button("Achievements", Obj("AchievementsRow", settings), typeof(GoogleAchievementButton));
                leaderboard = Button("Leaderboard", Obj("LeaderboardRow", settings), typeof(GoogleLeaderboardButton));
            }
            more?.Invoke();
        });
        return mod;
    }

    [Fact]
    public void FirstRun_TakesTheSystemLanguage_AndStartsTheCloudAfterSigningIn()
    {
        // A German system language on a first run should be stored as language index 5 and make
        // labels read the GER texts.
        Application.systemLanguage = SystemLanguage.German;
        EasyFontTextMesh label = null;
        BuildStart(more: () =>
        {
            GameObject go = Obj("Label", null, true, typeof(EasyFontTextMesh), typeof(Language));
            go.GetComponent<Language>().id = "Yes";
            label = go.GetComponent<EasyFontTextMesh>();
        });

        Assert.Equal(5, PlayerPrefs.GetInt("language"));
        // Sign-in completes on a later frame, so the test waits for the stored GoogleSignIn flag
        // to turn 1 before checking the user and the cloud store.
        WaitFor(() => EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1);
        Assert.NotNull(StandInGoogleSignIn.SignedInUser);
        Assert.True(NPBinding.CloudServices.IsInitialised());
        Assert.Equal(Text("GER", "Yes"), label.Text);
        // Guards against the GER and EN texts being equal, which would let the previous assertion
        // pass without any language switch.
        Assert.NotEqual(Text("EN", "Yes"), label.Text);
    }

    [Fact]
    public void CancelledSignInAtStart_StoresZero_AndTheNextStartDoesNotSignIn()
    {
        // The next sign-in request is cancelled. The start must then store GoogleSignIn as 0
        // rather than leave it unset, and a second start that reads this 0 must neither sign in
        // nor initialise the cloud store.
        StandInGoogleSignIn.CancelNextSignIn();
        BuildStart();
        WaitFor(() => EncryptedPlayerPrefs.HasKey("GoogleSignIn"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("GoogleSignIn"));

        BuildStart();
        Assert.Null(StandInGoogleSignIn.SignedInUser);
        Assert.False(NPBinding.CloudServices.IsInitialised());
    }

    [Fact]
    public void GoogleConnect_AfterAStartWithoutSignIn_TogglesSignInOnAndOff()
    {
        // A stored 0 makes the start skip sign-in, so the connect button begins with the off
        // material and the first tap is the one that signs in.
        EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
        BuildStart(google: true);
        Assert.Same(off, connect.GetComponent<SpriteRenderer>().sharedMaterial);
        int initialised = 0;
        // Counts store initialisations across both connects; the final assertion expects 1 even
        // though the store is initialised twice.
        CloudServices.KeyValueStoreDidInitialiseEvent += _ => initialised++;

        Assert.True(Host.Tap(connect));
        Assert.NotNull(StandInGoogleSignIn.SignedInUser);
        Assert.Same(on, connect.GetComponent<SpriteRenderer>().sharedMaterial);
        WaitFor(() => EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1);

        // A tap while signed in signs out at once: the material, the stored flag and the user all
        // change without waiting for a frame.
        Assert.True(Host.Tap(connect));
        Assert.Same(off, connect.GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("GoogleSignIn"));
        Assert.Null(StandInGoogleSignIn.SignedInUser);

        // Connecting again initialises the store again, which raises its event only the first time.
        Assert.True(Host.Tap(connect));
        WaitFor(() => EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1);
        Assert.Equal(1, initialised);
    }

    [Fact]
    public void AchievementsAndLeaderboard_SignInIfNeeded_AndShowTheirViews()
    {
        // Starts signed out so that the first achievements tap has to sign in before it shows its
        // view.
        EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
        BuildStart(google: true);
        Assert.Null(StandInGoogleSignIn.SignedInUser);

        // GoogleConnect, awake in the scene, authenticates the game-services user on the sign-in event.
        Assert.True(Host.Tap(achievements));
        // Waits for the log line announcing the dismissed view, so the list of shown views is
        // filled before it is indexed.
        WaitFor(() => Host.Logs.Contains("Achievements view dismissed."));
        Assert.Equal("Achievements", StandInNative.ViewsShown[0]);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("GoogleSignIn"));

        Assert.True(Host.Tap(leaderboard));
        // The leaderboard view is recorded with its board name and time scope; the user is already
        // signed in here, so it shows at once.
        Assert.Equal("Leaderboard Captured Fishes ALL_TIME", StandInNative.ViewsShown[1]);

        // Signed out again: the leaderboard signs in before its view; signed in, achievements show at once.
        Assert.True(Host.Tap(connect));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("GoogleSignIn"));
        Assert.True(Host.Tap(leaderboard));
        // A third view means the leaderboard's own sign-in finished and its view followed, with
        // the stored flag back at 1.
        WaitFor(() => StandInNative.ViewsShown.Count == 3);
        Assert.Equal("Leaderboard Captured Fishes ALL_TIME", StandInNative.ViewsShown[2]);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("GoogleSignIn"));
        Assert.True(Host.Tap(achievements));
        Assert.Equal("Achievements", StandInNative.ViewsShown[3]);
    }

    [Fact]
    public void CloudSave_AfterTheTutorial_SavesTheKeys_MergingTheFishString()
    {
        // On this platform the tests expect cloud work right at start with no sign-in wait, while
        // on the default platform the restore prompt only comes after the first sign-in.
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Tutorial 9 sets up the after-the-tutorial state the test name refers to; Level and
        // FishNumbers give the save something to push.
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        EncryptedPlayerPrefs.SetInt("Level", 3);
        EncryptedPlayerPrefs.SetString("FishNumbers", "1020");
        NPBinding.CloudServices.SetString("FishNumbers", "0110");
        BuildStart();

        // Writing one tracked key triggers the save, and every tracked key with a local value is
        // pushed. Fish strings merge digit by digit to the larger digit: local 1020 and cloud 0110
        // give 1, 1, 2, 0, which is 1120.
        EncryptedPlayerPrefs.SetInt("coin_currency_ID", 150);
        Assert.Equal(150L, StandInNative.Cloud["coin_currency_ID"]);
        Assert.Equal(9L, StandInNative.Cloud["Tutorial"]);
        Assert.Equal(3L, StandInNative.Cloud["Level"]);
        Assert.Equal("1120", StandInNative.Cloud["FishNumbers"]);
        Assert.False(StandInNative.Cloud.ContainsKey("jewel_currency_ID"));
    }

    /// <summary>
    /// Merging strings of unequal length: cloud 01203 with local 110 gives 1, 1, 2 for the shared
    /// digits and keeps the cloud's tail 03, so 11203; cloud 01 with local 1020 gives 1, 1 and
    /// keeps the local tail 20, so 1120.
    /// </summary>
    [Theory]
    [InlineData("01203", "110", "11203")] // the cloud's longer string keeps its extra digits
    [InlineData("01", "1020", "1120")]    // a longer local string grows the cloud's
    public void CloudSave_MergesFishStringsOfDifferentLengths(string cloud, string local, string saved)
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        EncryptedPlayerPrefs.SetString("FishNumbers", local);
        NPBinding.CloudServices.SetString("FishNumbers", cloud);
        BuildStart();

        EncryptedPlayerPrefs.SetInt("coin_currency_ID", 1);
        Assert.Equal(saved, StandInNative.Cloud["FishNumbers"]);
    }

    /// <summary>
    /// Fills the cloud with a backup that differs from the device: 1234 coins, 56 gems, Level 7,
    /// and CatCharacter2, a key ModifyPlayerPrefs does not list. It also sets a fish string that
    /// differs digit by digit from the local one.
    /// </summary>
    void CloudBackup()
    {
        NPBinding.CloudServices.SetLong("coin_currency_ID", 1234);
        NPBinding.CloudServices.SetLong("jewel_currency_ID", 56);
        NPBinding.CloudServices.SetLong("Tutorial", 9);
        NPBinding.CloudServices.SetLong("Level", 7);
        NPBinding.CloudServices.SetLong("CatCharacter2", 1);
        NPBinding.CloudServices.SetString("FishNumbers", "120100000000");
        EncryptedPlayerPrefs.SetString("FishNumbers", "010200000000");
    }

    [Fact]
    public void RestorePromptAtStart_Yes_CopiesTheBackup_AndReloadsSceneZero()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        CloudBackup();
        int loaded = -1;
        // Replaces scene loading with a recorder, so the reload after a restore only stores its
        // index and the scene is not rebuilt.
        Host.SceneLoader = i => loaded = i;
        BuildStart();

        StandInNative.AlertDialog prompt = Assert.Single(StandInNative.Dialogs);
        Assert.Equal(Text("EN", "Restore"), prompt.Title);
        Assert.Equal(new[] { Text("EN", "No"), Text("EN", "Yes") }, prompt.Buttons);
        // The expected message fills the SavedFile text: # becomes 3, $ becomes the backup's 1234
        // coins with N0 group separators for the current culture, and @ becomes the 56 gems.
        Assert.Equal(Text("EN", "SavedFile").Replace("#", "3").Replace("$", 1234L.ToString("N0")).Replace("@", "56"), prompt.Message);
        StandInNative.Press(Text("EN", "Yes"));

        // Yes copies every cloud key, including CatCharacter2, which is outside the tracked list.
        // It merges the fish strings (120100000000 and 010200000000 give 120200000000), sets
        // RestoreSuccess, clears the restoring flag and reloads scene 0.
        Assert.Equal(0, loaded);
        Assert.Equal(1234, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.Equal(56, EncryptedPlayerPrefs.GetInt("jewel_currency_ID"));
        Assert.Equal(9, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt("Level"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCharacter2"));
        Assert.Equal("120200000000", EncryptedPlayerPrefs.GetString("FishNumbers"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("RestoreSuccess"));
        Assert.False(EncryptedPlayerPrefs.restoring);
        // The restore finished the tutorial, yet its writes saved nothing back (nothing is saved while restoring).
        Assert.Equal("120100000000", StandInNative.Cloud["FishNumbers"]);
    }

    [Fact]
    public void RestorePromptAfterSignIn_Yes_ReloadsWithOnePromptAndSignsInAgain()
    {
        CloudBackup();
        int signIns = 0;
        // Counts changes to GoogleSignIn; Interlocked keeps the count exact whichever thread
        // raises the event.
        EncryptedPlayerPrefs.OnValueChanged += key => { if (key == "GoogleSignIn") Interlocked.Increment(ref signIns); };
        // Each reload rebuilds the full start scene, so sign-in and the restore check run again
        // just as they would after a real restart.
        Host.SceneLoader = i => BuildStart(google: true);
        BuildStart(google: true);
        WaitFor(() => signIns == 1);

        Assert.Single(StandInNative.Dialogs);
        StandInNative.Press(Text("EN", "Yes"));
        // The reloaded start signs in a second time, yet no new prompt may appear, because the
        // restore has already happened.
        WaitFor(() => signIns == 2);
        Assert.Empty(StandInNative.Dialogs);
        Assert.Equal(1234, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
    }

    [Fact]
    public void RestorePromptAtStart_No_KeepsTheLocalGame()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        CloudBackup();
        int loaded = -1;
        Host.SceneLoader = i => loaded = i;
        BuildStart();

        // No closes the prompt without loading a scene or copying anything: no coin key appears
        // locally, and the local fish string stays unmerged.
        StandInNative.Press(Text("EN", "No"));
        Assert.Empty(StandInNative.Dialogs);
        Assert.Equal(-1, loaded);
        Assert.False(EncryptedPlayerPrefs.HasKey("coin_currency_ID"));
        Assert.Equal("010200000000", EncryptedPlayerPrefs.GetString("FishNumbers"));
    }

    [Fact]
    public void RestoreButton_RestoresOnce_AndOfflineShowsTheError()
    {
        CloudBackup();
        GameObject restore = null;
        // Builds a scene for the restore button without ModifyPlayerPrefs; the scene loader below
        // reuses it, so each reload produces a fresh button in the restore field.
        Action build = () => Host.Load(() =>
        {
            MainCamera();
            GameLogic logic = Obj("GameLogic", null, true, typeof(GameLogic)).GetComponent<GameLogic>();
            for (int i = 0; i < 4; i++) logic.fishes.Add(new FishData());
            restore = Button("Restore", Obj("Settings"), typeof(RestoreButton));
            restore.AddComponent<EasyFontTextMesh>();
        });
        var loaded = new List<int>();
        Host.SceneLoader = i => { loaded.Add(i); build(); };
        build();

        Assert.True(Host.Tap(restore));
        StandInNative.AlertDialog prompt = Assert.Single(StandInNative.Dialogs);
        // The button uses the SavedFile2 text, with the same three placeholders as the start
        // prompt.
        Assert.Equal(Text("EN", "SavedFile2").Replace("#", "3").Replace("$", 1234L.ToString("N0")).Replace("@", "56"), prompt.Message);
        StandInNative.Press(Text("EN", "Yes"));
        Assert.Equal(new[] { 0 }, loaded);
        Assert.Equal(1234, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.Equal("120200000000", EncryptedPlayerPrefs.GetString("FishNumbers"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("RestoreSuccess"));

        // Once RestoreSuccess is 1, a further tap opens no dialog.
        Assert.True(Host.Tap(restore));
        Assert.Empty(StandInNative.Dialogs);

        // With no network, a tap shows an Error dialog with the ConnectFail text, even though
        // RestoreSuccess is already set.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Tap(restore));
        StandInNative.AlertDialog error = Assert.Single(StandInNative.Dialogs);
        Assert.Equal("Error", error.Title);
        Assert.Equal(Text("EN", "ConnectFail"), error.Message);
    }

    /// <summary>
    /// Runs both restore paths, the start prompt and the settings button, over two local states.
    /// With no local fish string, the cloud's string is taken unchanged. With local 01020000000003,
    /// the first twelve digits merge with 120100000000 to 120200000000 and the local tail 03 is
    /// kept.
    /// </summary>
    [Theory]
    [InlineData(false, null, "120100000000")]              // a fresh device takes the cloud's collection
    [InlineData(true, null, "120100000000")]
    [InlineData(false, "01020000000003", "12020000000003")] // a longer local string keeps its extra digits
    [InlineData(true, "01020000000003", "12020000000003")]
    public void Restore_MergesFishStringsOfDifferentLengths(bool button, string local, string restored)
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        CloudBackup();
        // Deleting the key gives the fresh-device case. The button case never calls BuildStart, so
        // the only prompt comes from the tap.
        if (local == null) EncryptedPlayerPrefs.DeleteKey("FishNumbers"); else EncryptedPlayerPrefs.SetString("FishNumbers", local);
        if (button)
        {
            GameObject restore = null;
            Host.Load(() =>
            {
                MainCamera();
                GameLogic logic = Obj("GameLogic", null, true, typeof(GameLogic)).GetComponent<GameLogic>();
                for (int i = 0; i < 4; i++) logic.fishes.Add(new FishData());
                restore = Button("Restore", Obj("Settings"), typeof(RestoreButton));
                restore.AddComponent<EasyFontTextMesh>();
            });
            Assert.True(Host.Tap(restore));
        }
        else
            BuildStart();

        // Either path leaves exactly one prompt, and Yes answers it.
        StandInNative.Press(Text("EN", "Yes"));
        Assert.Equal(restored, EncryptedPlayerPrefs.GetString("FishNumbers"));
        Assert.False(EncryptedPlayerPrefs.restoring);
    }

    // ------------------------------------------------------------------ language panel

    [Fact]
    public void LanguagePanel_StepsTheLanguage_AndEveryLabelAndTheTaskTextFollow()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Starts at language 0, so one right tap gives 1 (Spanish), and two left taps from there
        // go to 0 and then wrap to 11.
        PlayerPrefs.SetInt("language", 0);
        // With ActualTask 3 and Steps 4, the expected task text is the Mission2 entry with #
        // replaced by 4.
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        EncryptedPlayerPrefs.SetInt("Steps", 4);
        string[] ids = { "Ok", "Yes", "No", "Restore", "ConnectFail", "TodaysFishes", "YouCanWatch", "SoccerEvent", "HaveOneHour", "SomeFish", "TaskComplete" };
        GameObject left = null, right = null;
        EasyFontTextMesh languageText = null, taskText = null, tag = null;
        Language[] labels = null;
        ModifyPlayerPrefs mod = BuildStart(more: () =>
        {
            GameObject panel = Obj("LanguageBanner");
            labels = ids.Select(id =>
            {
                Language label = Obj(id, panel, true, typeof(EasyFontTextMesh), typeof(Language)).GetComponent<Language>();
                label.id = id;
                return label;
            }).ToArray();
            languageText = Obj("LanguageName", panel, true, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>();
            taskText = Obj("TaskText", panel, true, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>();
            GameObject task = Obj("Task", null, true, typeof(TaskButton));
            tag = Obj("Tag", task, true, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>();
            left = Button("Left", panel, typeof(LanguageButtons));
            right = Button("Right", panel, typeof(LanguageButtons));
            foreach (GameObject go in new[] { left, right })
            {
                LanguageButtons buttons = go.GetComponent<LanguageButtons>();
                buttons.left = go == left;
                buttons.languageText = languageText;
                buttons.taskText = taskText;
                buttons.taskButton = task.GetComponent<TaskButton>();
                buttons.changeLocalization = labels;
            }
        });

        // The panel buttons only receive the ModifyPlayerPrefs after the load, taken from
        // BuildStart's return value.
        left.GetComponent<LanguageButtons>().mod = mod;
        right.GetComponent<LanguageButtons>().mod = mod;

        Assert.True(Host.Tap(right));
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Assert.Equal("Español", languageText.Text);
        string mission = Text("ES", "Mission2").Replace("#", "4");
        Assert.Equal(mission, taskText.Text);
        Assert.Equal(mission, tag.Text);
        // Every label carrying a Language id is refreshed to the Spanish text of its id, not only
        // the visible language name.
        Assert.Equal(ids.Select(id => Text("ES", id)), labels.Select(l => l.GetComponent<EasyFontTextMesh>().Text));
        Assert.NotEqual(Text("EN", "Mission2").Replace("#", "4"), mission);

        Assert.True(Host.Tap(left));
        Assert.True(Host.Tap(left));
        // Stepping left from 0 wraps to the last index, 11, whose labels read the HD texts.
        Assert.Equal(11, PlayerPrefs.GetInt("language"));
        Assert.Equal(Text("HD", "Ok"), labels[0].GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(Text("HD", "Mission2").Replace("#", "4"), tag.Text);
    }

    // ------------------------------------------------------------------ weather and events scene

    GameObject mainMenu, weather, clock, weatherHolder, weatherBanner, changeClimate, climates;
    GameObject eventsHolder, eventsPages, accept, closeRunning, decline, extend, rememberHolder, closeRemember, taskButton;
    Animator fade;

    /// <summary>
    /// Loads the main menu scene: twelve menu items, a weather button with a hidden clock, eleven
    /// hidden climate objects under ClimateLogic, a GameLogic with six fish, the weather banner,
    /// the events banner and the remember banner. Tests reach objects by child index, so creation
    /// order matters. EventsBanner's children are Close, Offer, Running and TimeOver, so
    /// GetChild(3) is the time-over page, and its Title is child 2. The weather banner holds Close,
    /// ChangeClimate and then Text2 to Text8 at indices 2 to 8.
    /// </summary>
    void BuildMenu()
    {
        Host.Load(() =>
        {
            MainCamera();
            fade = Obj("Fade", null, true, typeof(Animator)).GetComponent<Animator>();
            SpriteRenderer plus = Obj("Plus", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Animator jetCat = Obj("Cat", Obj("JetCat"), true, typeof(Animator)).GetComponent<Animator>();
            mainMenu = Obj("MainMenu");
            for (int i = 0; i < 12; i++) Obj("Item" + i, mainMenu, true, typeof(BoxCollider2D));
            weather = Button("Weather", mainMenu, typeof(WeatherButton));
            clock = Obj("Clock", weather, false, typeof(EasyFontTextMesh));
            taskButton = Obj("Task", mainMenu, false, typeof(BoxCollider2D));

            climates = Obj("Climates", null, true, typeof(ClimateLogic));
            // Climate n is child n - 1 of Climates, the index OnlyClimateShown relies on.
            for (int i = 1; i <= 11; i++) Obj("Climate" + i, climates, false);
            ClimateLogic logic = climates.GetComponent<ClimateLogic>();
            logic.weatherButton = weather.GetComponent<WeatherButton>();
            GameLogic game = Obj("GameLogic", null, true, typeof(GameLogic)).GetComponent<GameLogic>();
            game.climateLogic = logic;
            for (int i = 0; i < 6; i++) game.fishes.Add(new FishData());

            weatherHolder = Obj("WeatherHolder");
            weatherBanner = Obj("WeatherBanner", weatherHolder, true, typeof(Animator));
            CancelWeather close = Button("Close", weatherBanner, typeof(CancelWeather), true).GetComponent<CancelWeather>();
            changeClimate = Button("ChangeClimate", weatherBanner, typeof(ChangeClimate));
            changeClimate.AddComponent<SpriteRenderer>();
            for (int i = 2; i <= 8; i++) Obj("Text" + i, weatherBanner, true, typeof(EasyFontTextMesh));
            close.mainMenu = mainMenu;
            close.climateLogic = logic;
            close.fadeWeather = fade;
            ChangeClimate change = changeClimate.GetComponent<ChangeClimate>();
            change.climateLogic = logic;
            change.cancelWeather = close;

            eventsHolder = Obj("EventsHolder", null, false);
            eventsPages = Obj("EventsBanner", eventsHolder, true, typeof(Animator));
            CancelEventBanner closeEvents = Button("Close", eventsPages, typeof(CancelEventBanner), true).GetComponent<CancelEventBanner>();
            closeEvents.mainMenu = mainMenu;
            closeEvents.jetCat = jetCat;
            closeEvents.fadeEvent = fade;
            closeEvents.plusSprite = plus;
            Func<string, GameObject, int, GameObject> eventButton = (name, page, interaction) =>
            {
                GameObject go = Button(name, page, typeof(SoccerEventButton));
                Obj("Label", go, true, typeof(EasyFontTextMesh));
                SoccerEventButton button = go.GetComponent<SoccerEventButton>();
                button.interaction = interaction;
                button.mainMenu = mainMenu;
                button.cancelEvents = closeEvents;
                button.climateLogic = logic;
                button.plusSprite = plus;
                button.jetCat = jetCat;
                button.fadeEvent = fade;
                return go;
            };
            accept = eventButton("Accept", Obj("Offer", eventsPages), 1);
            // Accepting this offer switches to climate 8, as the event test asserts.
            accept.GetComponent<SoccerEventButton>().climate = 8;
            GameObject running = Obj("Running", eventsPages);
            closeRunning = eventButton("Ok", running, 2);
            Obj("Title", running, true, typeof(EasyFontTextMesh));
            Obj("Image", running, true, typeof(SpriteRenderer));
            GameObject over = Obj("TimeOver", eventsPages);
            decline = eventButton("BackToWeather", over, 3);
            extend = eventButton("Extend", over, 4);
            Obj("Title", over, true, typeof(EasyFontTextMesh));
            Obj("Image", over, true, typeof(SpriteRenderer));

            WeatherButton button = weather.GetComponent<WeatherButton>();
            button.weatherBanner = weatherBanner;
            // The store button is the first menu item, Item0; the weather test expects its
            // collider to be on again once the banner has opened.
            button.storeButton = mainMenu.transform.GetChild(0).gameObject;
            button.fadeWeather = fade;
            button.mainMenu = mainMenu;
            button.plusSprite = plus;
            button.allEventsBanner = eventsPages.transform;
            button.fadeEvent = fade;
            button.events = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };

            rememberHolder = Obj("RememberHolder");
            GameObject rememberBanner = Obj("RememberBanner", rememberHolder, true, typeof(Animator));
            closeRemember = Button("Close", rememberBanner, typeof(CancelRemember), true);
            Obj("Text", rememberBanner, true, typeof(EasyFontTextMesh));
            CancelRemember remember = closeRemember.GetComponent<CancelRemember>();
            remember.mainMenu = mainMenu;
            remember.taskButton = taskButton;
            remember.climateLogic = logic;
            remember.fadeRemember = fade;
        });
    }

    bool OnlyClimateShown(int climate)
    {
        // True only if the object for the given climate (child climate - 1) is active and the
        // other ten are inactive; for example, climate 9 checks child 8.
        return Enumerable.Range(0, 11).All(i => climates.transform.GetChild(i).gameObject.activeSelf == (i == climate - 1));
    }

    [Fact]
    public void Start_TakesTheClearClimateOfTheTimeOfDay_AndARestartShowsTheSavedEventWithItsClock()
    {
        // The loader rebuilds the menu, so LoadScene(0) below acts as a restart that reads the
        // saved ActualClimate and EventEnd.
        Host.SceneLoader = i => BuildMenu();
        BuildMenu();
        Assert.Equal(Day() ? 1 : 2, EncryptedPlayerPrefs.GetInt("ActualClimate"));
        Assert.True(OnlyClimateShown(Day() ? 1 : 2));
        Assert.False(clock.activeSelf);

        EncryptedPlayerPrefs.SetInt("ActualClimate", 9);
        EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddHours(2).ToString());
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Assert.True(OnlyClimateShown(9));
        Assert.True(clock.activeSelf);
        // EventEnd was set two hours ahead a moment earlier, so the remaining time reads 01:59 and
        // some seconds.
        Assert.StartsWith("01:59:", clock.GetComponent<EasyFontTextMesh>().Text);
    }

    [Fact]
    public void WeatherButton_OpensTheBannerOfAWeatherClimate_WithTodaysFishes()
    {
        EncryptedPlayerPrefs.SetInt("ActualClimate", 3);
        EncryptedPlayerPrefs.SetString("FishNumbers", "000000");
        BuildMenu();
        Assert.False(weatherHolder.activeSelf);

        Assert.True(Host.Tap(weather));
        Assert.True(weatherHolder.activeSelf);
        Assert.True(weatherBanner.GetComponent<Animator>().GetBool("Grow"));
        Assert.Equal(Text("EN", "TodaysFishes"), weatherBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(Text("EN", "YouCanWatch"), weatherBanner.transform.GetChild(8).GetComponent<EasyFontTextMesh>().Text);
        // Five daily fish are picked and stored as DailyFishes0 to DailyFishes4, all different.
        Assert.Equal(5, Enumerable.Range(0, 5).Select(i => EncryptedPlayerPrefs.GetInt("DailyFishes" + i)).Distinct().Count());
        Assert.False(weather.GetComponent<Collider2D>().enabled);

        // After the 0.35 s opening, the banner's close and change buttons and the store item take
        // input again.
        Host.Advance(0.35f);
        Assert.True(weatherBanner.transform.GetChild(0).GetComponent<Collider2D>().enabled);
        Assert.True(changeClimate.GetComponent<Collider2D>().enabled);
        Assert.True(mainMenu.transform.GetChild(0).GetComponent<Collider2D>().enabled);
    }

    /// <summary>
    /// Climates pair up as 1-2, 3-4 and 5-6, with (n + 1) / 2 giving the pair; by day the odd
    /// member is taken and by night the even one. For before = 4 in daytime, pair 2 is excluded, so
    /// the result is 1 or 5. ChangeClimateAds counts only the ad that paid.
    /// </summary>
    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    [InlineData(6)]
    public void ChangeClimateByAd_TakesAnotherPairAtTheTimeOfDay_AndCloseAppliesIt(int before)
    {
        EncryptedPlayerPrefs.SetInt("ActualClimate", before);
        EncryptedPlayerPrefs.SetString("FishNumbers", "000000");
        BuildMenu();
        Assert.True(Host.Tap(weather));
        Host.Advance(0.35f);

        // An ad closed before its reward changes nothing, and the next one pays once.
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(changeClimate));
        Assert.Equal(before, EncryptedPlayerPrefs.GetInt("ActualClimate"));
        Assert.True(Host.Tap(changeClimate));
        int after = EncryptedPlayerPrefs.GetInt("ActualClimate");
        Assert.InRange(after, 1, 6);
        Assert.NotEqual((before + 1) / 2, (after + 1) / 2);
        Assert.Equal(Day() ? 1 : 0, after % 2);
        Assert.Equal(1, PlayerPrefs.GetInt("ChangeClimateAds"));
        // The change button hides itself. Closing the banner 0.35 s later applies the new climate
        // and hands input back to the whole menu.
        Assert.False(changeClimate.activeSelf);

        Host.Advance(0.35f);
        Assert.False(weatherHolder.activeSelf);
        Assert.True(OnlyClimateShown(after));
        Assert.True(AllEnabled(mainMenu));
    }

    /// <summary>
    /// Needs the menu scene with an event saved; afterwards the events holder shows the time-over
    /// page, as the event test then checks.
    /// </summary>
    void ReachTimeOver()
    {
        // The event's end passes while the window is not open; the weather button then opens the
        // running event's page, whose close restarts the countdown.
        EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddSeconds(-1).ToString());
        Assert.True(Host.Tap(weather));
        Host.Advance(0.35f);
        Assert.True(Host.Tap(closeRunning));
        Host.Advance(0.35f);
    }

    [Fact]
    public void Event_Accepted_CountsDownToTheTimeOverWindow_AnAdExtendsIt_AndItEndsBackToTheWeather()
    {
        EncryptedPlayerPrefs.SetInt("ActualClimate", 1);
        BuildMenu();
        // The events holder starts inactive in BuildMenu, so it is switched on by hand to reach
        // the offer page.
        eventsHolder.SetActive(true);

        Assert.True(Host.Tap(accept));
        Assert.Equal(8, EncryptedPlayerPrefs.GetInt("ActualClimate"));
        Assert.True(OnlyClimateShown(8));
        Assert.True(clock.activeSelf);
        // Accepting starts a 24-hour event, so the clock reads 23:59 and some seconds.
        Assert.StartsWith("23:59:", clock.GetComponent<EasyFontTextMesh>().Text);
        Host.Advance(0.35f);
        Assert.False(eventsHolder.activeSelf);

        // The app is closed while the event runs out; at the restart its clock is hidden.
        EncryptedPlayerPrefs.SetString("EventEnd", DateTime.Now.AddSeconds(-1).ToString());
        Host.SceneLoader = i => BuildMenu();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        ReachTimeOver();
        Assert.True(eventsHolder.activeSelf);
        Assert.True(eventsPages.transform.GetChild(3).gameObject.activeSelf);
        Assert.False(eventsPages.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(Text("EN", "SoccerEvent"), eventsPages.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Text);
        // The time-over page is shown instead of the running page, the red-envelope flag is set,
        // and the clock stops at 00:00:00.
        Assert.True(ClimateLogic.redEnvelopeActive);
        Assert.Equal("00:00:00", clock.GetComponent<EasyFontTextMesh>().Text);

        // Extend pays through an ad counted in ContinueEventAds and moves EventEnd about 24 hours
        // ahead. The holder closes after 1.4 s and the menu takes input again.
        Assert.True(Host.Tap(extend));
        Assert.Equal(1, PlayerPrefs.GetInt("ContinueEventAds"));
        Assert.InRange(DateTime.Parse(EncryptedPlayerPrefs.GetString("EventEnd")), DateTime.Now.AddHours(23.9), DateTime.Now.AddDays(1));
        Assert.True(clock.activeSelf);
        Assert.StartsWith("23:59:", clock.GetComponent<EasyFontTextMesh>().Text);
        Host.Advance(1.4f);
        Assert.False(eventsHolder.activeSelf);
        Assert.True(AllEnabled(mainMenu));

        ReachTimeOver();
        // Declining deletes EventEnd and hides the clock. After the close animation it returns to
        // the clear climate for the time of day, 1 by day and 2 by night.
        Assert.True(Host.Tap(decline));
        Assert.False(EncryptedPlayerPrefs.HasKey("EventEnd"));
        Assert.False(clock.activeSelf);
        Host.Advance(0.35f);
        Assert.False(ClimateLogic.redEnvelopeActive);
        Assert.Equal(Day() ? 1 : 2, EncryptedPlayerPrefs.GetInt("ActualClimate"));
        Assert.True(OnlyClimateShown(Day() ? 1 : 2));
        Assert.True(AllEnabled(mainMenu));
        Host.Advance(1.05f);
        Assert.False(eventsHolder.activeSelf);
    }

    [Fact]
    public void RememberBannerClose_ShowsTheTaskButton_AndTheIdleCheckKeepsTheWeatherWithTheClock()
    {
        // Climate 4 by day, or 3 by night, is the wrong member of the 3-4 pair for the time of
        // day; one frame later the idle check swaps it to 3 or 4.
        EncryptedPlayerPrefs.SetInt("ActualClimate", Day() ? 4 : 3);
        BuildMenu();
        // Switches off every menu collider, so the final check proves that closing the remember
        // banner switched them back on.
        foreach (Collider2D c in mainMenu.GetComponentsInChildren<Collider2D>()) c.enabled = false;

        Assert.True(Host.Tap(closeRemember));
        Assert.True(taskButton.activeSelf);
        Host.Frame();
        Assert.Equal(Day() ? 3 : 4, EncryptedPlayerPrefs.GetInt("ActualClimate"));
        Assert.True(OnlyClimateShown(Day() ? 3 : 4));

        Host.Advance(0.35f);
        Assert.False(rememberHolder.activeSelf);
        Assert.True(AllEnabled(mainMenu));
    }
}
