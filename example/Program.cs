/*
 * A command-line harness builds a small game scene, steps its time forward, performs the taps and
 * key releases given as arguments, and prints how the scene changed. Main keeps control
 * throughout. It points PlayerPrefs at the save folder, loads the objects from BuildMainMenu, and
 * takes a Snapshot after each step. Report then compares that snapshot with the one before, so
 * only differences are printed. FindPath resolves each tap target among the currently active
 * roots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It builds the start objects (what the game's scene holds: the splash with
/// GameLogic, ModifyPlayerPrefs, IAPManager, and the main menu the splash fades to), lets the scripts wake, runs
/// the splash's four seconds, then taps the objects named on the command line in order (a path such as
/// SettingsHolder/SettingsBanner/Close, or key:Escape for the back key), and prints what changed after each.
/// Saved preferences are kept in the folder given by --save (default ./save), so a second run sees the first's.
/// </summary>
static class Program
{
    /// <summary>
    /// Returns 1 as soon as a path resolves to nothing and 0 otherwise; a tap that is refused is
    /// only reported, and the run goes on.
    /// </summary>
    static int Main(string[] args)
    {
        string save = "save";
        var steps = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            // A trailing "--save" with no value is not consumed here, so it becomes a step and
            // ends the run as "no such object".
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else steps.Add(args[i]);
        }
        Host.Reset();
        // The folder is set after Reset and before Load, so everything built in Load reads and
        // writes preferences in that folder.
        PlayerPrefs.Folder = save;
        Host.Load(BuildMainMenu);
        var before = Snapshot();
        Report("start (splash)", before, null);
        // Five seconds is one more than the splash's four, so the splash has finished before this
        // snapshot is taken.
        Host.Advance(5f);
        var after = Snapshot();
        Report("after the splash's four seconds", after, before);
        before = after;
        foreach (string step in steps)
        {
            if (step.StartsWith("key:"))
            {
                // "key:Escape" parses to KeyCode.Escape; Enum.Parse is case-sensitive here and
                // throws on an unknown name instead of returning 1.
                Host.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), step.Substring(4)));
            }
            else
            {
                GameObject target = FindPath(step);
                if (target == null) { Console.WriteLine(step + ": no such object"); return 1; }
                if (!Host.Tap(target)) Console.WriteLine(step + ": can't be tapped now");
            }
            // Each step gets one second of time before its snapshot.
            Host.Advance(1f);
            after = Snapshot();
            Report(step, after, before);
            before = after;
        }
        return 0;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var go = new GameObject(name, components);
        // Passing false keeps the child's local position, rotation and scale instead of converting
        // them to keep its world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Button(string name, GameObject parent, Type script, bool circle = false)
    {
        // A circle selects CircleCollider2D and anything else BoxCollider2D; the twelve-slot array
        // starts with every clip null.
        GameObject go = Obj(name, parent, true, circle ? typeof(CircleCollider2D) : typeof(BoxCollider2D), typeof(AudioFromAnim), script);
        go.GetComponent<AudioFromAnim>().sound = new AudioClip[12];
        return go;
    }

    static GameObject Panel(string holder)
    {
        // "SettingsHolder" yields an inactive root SettingsHolder holding an active SettingsBanner
        // with an Animator; the banner is returned.
        return Obj(holder.Replace("Holder", "Banner"), Obj(holder, null, false), true, typeof(Animator));
    }

    /// <summary>The main menu's objects whose scripts are in the build.</summary>
    static void BuildMainMenu()
    {
        GameObject cam = Obj("Main Camera", null, true, typeof(Camera));
        cam.tag = "MainCamera";
        for (int i = 0; i < 6; i++) cam.AddComponent<AudioSource>();
        // Snapshot reads the music state from the camera's child 0, so Music must stay the
        // camera's first child.
        Obj("Music", cam, true, typeof(AudioSource));
        Animator fade = Obj("Fade", null, true, typeof(Animator)).GetComponent<Animator>();

        // GameLogic sleeps until the splash wakes it; its fish and treasures are the scene's data.
        GameObject logicObject = Obj("GameLogic", null, false);
        var logic = logicObject.AddComponent<GameLogic>();
        for (int n = 0; n < 12; n++)
            logic.fishes.Add(new FishData { partName = new[] { "Body", "FinRight" }, assetsPositions = new Vector3[2], sprites = new Sprite[2], sortLayer = new int[2], isMirrored = true, climateNumber = 1 + n % 6 });
        for (int t = 0; t < 4; t++) logic.treasures.Add(new TreasureData());
        logic.balloons = new[] { Obj("Balloon0", logicObject), Obj("Balloon1", logicObject) };

        var prefs = Obj("ModifyPlayerPrefs").AddComponent<ModifyPlayerPrefs>();
        prefs.gameLogic = logic;
        prefs.runnerGame = Obj("Runner", null, false);
        prefs.keys = new List<string> { "coin_currency_ID", "jewel_currency_ID", "Tutorial", "FishNumbers", "Level" };

        GameObject mainMenu = Obj("MainMenu", null, false);
        GameObject splash = Obj("Splash");
        GameObject fishes = Obj("Fishes", Obj("Holder", splash));
        fishes.AddComponent<AudioSource>();
        for (int i = 0; i < 3; i++)
        {
            // Each slot starts inactive and nests Slot, Fish and Puppet, with Fish and Puppet each
            // carrying an Animator, plus three sprite parts, one more than each fish's two part
            // names.
            GameObject puppet = Obj("Puppet", Obj("Fish", Obj("Slot" + i, fishes, false), true, typeof(Animator)), true, typeof(Animator));
            for (int j = 0; j < 3; j++) Obj("Part" + j, puppet, true, typeof(SpriteRenderer));
        }
        var build = fishes.AddComponent<FishBuild>();
        build.gameLogic = logic;
        build.fade = fade;
        build.backGround = Obj("Background", null, false);
        build.mainMenu = mainMenu;

        Obj("IAPManager", null, true, typeof(AudioFromAnim), typeof(IAPManager));

        GameObject settingsBanner = Panel("SettingsHolder");
        GameObject aboutBanner = Panel("AboutHolder");
        GameObject languageBanner = Panel("LanguageHolder");
        GameObject exitBanner = Panel("ExitHolder");
        GameObject musicTexts = Obj("Music", settingsBanner), sfxTexts = Obj("SFX", settingsBanner);
        // Numbers the toggles in loop order: Music/On 1, Music/Off 2, SFX/On 3, SFX/Off 4.
        int toggleNumber = 1;
        foreach (GameObject toggle in new[] { musicTexts, sfxTexts })
            foreach (string state in new[] { "On", "Off" })
                Button(state, toggle, typeof(MusicSFX)).AddComponent<EasyFontTextMesh>().GetComponent<MusicSFX>().musicSfx = toggleNumber++;

        var settings = Button("Settings", mainMenu, typeof(SettingsButton)).GetComponent<SettingsButton>();
        settings.mainMenu = mainMenu;
        settings.settingsBanner = settingsBanner;
        settings.musicTexts = musicTexts;
        settings.sfxTexts = sfxTexts;
        settings.fadeSettings = fade;
        var closeSettings = Button("Close", settingsBanner, typeof(CancelSettings), true).GetComponent<CancelSettings>();
        closeSettings.mainMenu = mainMenu;
        closeSettings.fadeSettings = fade;

        var about = Button("AboutUs", settingsBanner, typeof(AboutUs)).GetComponent<AboutUs>();
        about.aboutUsBanner = aboutBanner;
        about.fadeAboutUs = fade;
        var closeAbout = Button("Close", aboutBanner, typeof(CancelAboutUs), true).GetComponent<CancelAboutUs>();
        closeAbout.settingsBanner = settingsBanner;
        closeAbout.musicTexts = musicTexts;
        closeAbout.sfxTexts = sfxTexts;
        closeAbout.fadeAboutUs = fade;
        Button("Facebook", aboutBanner, typeof(SocialMedia)).GetComponent<SocialMedia>().socialButton = 1;
        Button("Twitter", aboutBanner, typeof(SocialMedia)).GetComponent<SocialMedia>().socialButton = 2;

        var language = Button("Language", settingsBanner, typeof(ChangeLanguage)).GetComponent<ChangeLanguage>();
        language.languageBanner = languageBanner;
        // Unlike the About panel's Facebook button, this one is a bare collider with no script.
        language.facebookButton = Obj("Facebook", languageBanner, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        language.fadeLanguage = fade;
        var closeLanguage = Button("Close", languageBanner, typeof(CancelLanguageBanner), true).GetComponent<CancelLanguageBanner>();
        closeLanguage.settingsBanner = settingsBanner;
        closeLanguage.musicTexts = musicTexts;
        closeLanguage.sfxTexts = sfxTexts;
        closeLanguage.fadeLanguage = fade;

        Button("Yes", exitBanner, typeof(YesExit));
    }

    /// <summary>An object by its path from a root, e.g. SettingsHolder/SettingsBanner/Close.</summary>
    static GameObject FindPath(string path)
    {
        // Splits only at the first slash: "SettingsHolder/SettingsBanner/Close" gives the root
        // name and "SettingsBanner/Close" for Transform.Find, and a bare name returns the root
        // itself.
        string[] parts = path.Split(new[] { '/' }, 2);
        // FindObjectsOfType skips inactive objects, so a closed holder or the hidden MainMenu
        // cannot be reached and reports "no such object".
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct())
        {
            if (root.name != parts[0]) continue;
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Dictionary<string, string> Snapshot()
    {
        var s = new Dictionary<string, string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.name.EndsWith("Holder")) s["panel " + t.name] = "open";
        // Each key gets its string value, with its int value as the fallback default.
        foreach (string key in PlayerPrefs.Keys) s["pref " + key] = PlayerPrefs.GetString(key, PlayerPrefs.GetInt(key).ToString());
        for (int i = 0; i < Host.OpenedUrls.Count; i++) s["url " + i] = Host.OpenedUrls[i];
        if (Host.Quitted) s["quit"] = "yes";
        // Camera.main relies on the MainCamera tag set when the camera is built.
        s["music"] = Camera.main.transform.GetChild(0).GetComponent<AudioSource>().isPlaying ? "playing" : "off";
        // GameObject.Find also ignores inactive objects, so this reads "hidden" until the splash
        // activates MainMenu.
        s["main menu"] = GameObject.Find("MainMenu") != null ? "shown" : "hidden";
        s["store"] = IAPManager.m_StoreController != null ? "initialised" : "not initialised";
        return s;
    }

    static void Report(string step, Dictionary<string, string> now, Dictionary<string, string> before)
    {
        Console.WriteLine("== " + step);
        foreach (var kv in now.OrderBy(k => k.Key))
            if (before == null || !before.TryGetValue(kv.Key, out string old) || old != kv.Value) Console.WriteLine("  " + kv.Key + " = " + kv.Value);
        if (before != null)
            foreach (string gone in before.Keys.Except(now.Keys).OrderBy(k => k)) Console.WriteLine("  " + gone + " (gone)");
    }
}
