/*
 * Runs mini game 3 through its scene scripts and checks the score, level, medal, coin, task,
 * continue, retry, share and pause results, mostly through `EncryptedPlayerPrefs` and object
 * states. `Catalog` builds the scene data the fish scripts read: a `GameLogic` with generated fish
 * and treasure entries set as `GameLogic.Instance`, the two particle systems, and "FishNumbers"
 * strings. `LoadRun` wires a whole run once per test. Child order under the root, the continue
 * panel, the results and the pause panel matters, because tests pick buttons by index. Static
 * fields such as `fishSelected`, `attempts` and `MountainMoveRunner.level` live outside the scene.
 * Later tests cover the treasure runner barriers, the hooked fish's animation events and the
 * runner scenery placement, each in its own small scene.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;
using static TestScene;

/// <summary>Scene data the fish scripts read: GameLogic's fish and treasure lists, the coin and jewel particles.</summary>
static class Catalog
{
    /// <summary>GameLogic as the splash leaves it (its lists are scene data); fish n's parts are named "F{n}...".</summary>
    public static GameLogic Logic(int fishes, int treasures = 0)
    {
        // Creates the `GameLogic` object inactive, then fills its lists. Fish n gets three parts
        // named "F{n}Body", "F{n}FinRight" and "F{n}Mouth", and its first sprite is named "F{n}"
        // so tests can tell which fish was built. Odd n is mirrored. `climateNumber` cycles 1, 2,
        // 3 (n=0→1, n=1→2, n=2→3).
        GameLogic gl = Obj("GameLogic", null, false, typeof(GameLogic)).GetComponent<GameLogic>();
        for (int n = 0; n < fishes; n++)
            gl.fishes.Add(new FishData
            {
                partName = new[] { "F" + n + "Body", "F" + n + "FinRight", "F" + n + "Mouth" },
                assetsPositions = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(-1, 0, 0) },
                sprites = new[] { new Sprite { name = "F" + n }, new Sprite(), new Sprite() },
                sortLayer = new[] { 0, 1, 2 },
                isMirrored = n % 2 == 1,
                climateNumber = n % 3 + 1
            });
        for (int t = 0; t < treasures; t++) gl.treasures.Add(new TreasureData { img = new Sprite { name = "T" + t } });
        // Sets the static `Instance` so scripts that read it directly see this object.
        GameLogic.Instance = gl;
        return gl;
    }

    /// <summary>The coin (kind 1) and jewel (kind 0) particle systems; returns the coins'.</summary>
    public static ParticleSystem Particles()
    {
        ParticleSystem coins = null;
        // Makes the jewels (kind 0) first and the coins (kind 1) second. `coins` is overwritten
        // each pass, so the coins' system is what is returned. Each system flies to its own
        // "Counter0" or "Counter1" target.
        for (int kind = 0; kind < 2; kind++)
        {
            var p = Obj(kind == 0 ? "Jewels" : "Coins", null, true, typeof(ParticleSystem), typeof(CoinParticle)).GetComponent<CoinParticle>();
            p.kind = kind;
            p.Target = Obj("Counter" + kind).transform;
            coins = p.GetComponent<ParticleSystem>();
        }
        return coins;
    }

    /// <summary>A "FishNumbers"-like string of zeros with the given characters set.</summary>
    public static string Numbers(int length, params (int at, char c)[] set)
    {
        // Starts from `length` zeros and overwrites the given indexes. For example, `Numbers(14,
        // (2, '1'))` gives "00100000000000".
        char[] s = new string('0', length).ToCharArray();
        foreach (var (at, c) in set) s[at] = c;
        return new string(s);
    }
}

/// <summary>Mini game 3 (run, coins, levels, medals, results, continue, retry, share, quit), the treasure runner, the hooked fish and the runner scenery.</summary>
public class MiniGameJobsTests
{
    GameObject root, fish, strip, cont, end, pausePanel, spikes;
    Transform parts;
    AquariumGameLogic3 logic;
    ParticleSystem coins;

    public MiniGameJobsTests()
    {
        TestScene.Fresh();
        // `fishSelected` is static and persists between tests, so each test starts with fish 0
        // unless it sets another value.
        AquariumGameLogic3.fishSelected = 0;
    }

    static T Add<T>(string name, GameObject parent, params Type[] more) where T : Component
    {
        // Adds `T` after the extra component types and returns it. The extras let a caller
        // request, for example, a collider that `T` needs.
        return Obj(name, parent, true, more.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    static Animator Anim(string name, GameObject parent = null) { return Add<Animator>(name, parent); }

    /// <summary>Mini game 3 as PlayMiniGames switches it on: root children 0 logic, 1 fish, 2 mountains, 3 continue, 4 results, 5 pause, 6 obstacles, 7 background.</summary>
    void LoadRun(int fishes = 3)
    {
        Host.Load(() =>
        {
            MainCamera();
            // Builds `fishes` catalog entries (3 by default), so fish indexes 0 to 2 exist.
            GameLogic gl = Catalog.Logic(fishes);
            coins = Catalog.Particles();
            root = Obj("MiniGame3");
            logic = Add<AquariumGameLogic3>("Logic", root, typeof(AudioFromAnim));
            var runner = Add<FishGame3Aquarium>("FishRunner", root, typeof(CircleCollider2D), typeof(ParticleSystem), typeof(Rigidbody2D), typeof(AudioFromAnim));
            fish = runner.gameObject;
            GameObject body = Obj("Body", fish, true, typeof(Animator), typeof(ParticleSystem));
            parts = Obj("Parts", body, true, typeof(Animator), typeof(ParticleSystem)).transform;
            // Four renderer slots for a fish with only three parts. The first test expects three
            // slots renamed to the chosen fish's parts and the fourth to keep "Part".
            for (int i = 0; i < 4; i++) Add<SpriteRenderer>("Part", parts.gameObject);
            runner.sprites = parts.GetComponentsInChildren<SpriteRenderer>();
            runner.gameLogic3 = logic;
            GameObject mountains = Obj("Mountains", root);
            var mover = Add<MountainMoveRunner>("Strip1", mountains, typeof(Animator));
            strip = mover.gameObject;
            Anim("Strip2", mountains);
            mover.gameLogic3 = logic;
            mover.fishRunner = runner;

            // Continue panel children in order: Text 0, Text2 1, WatchAd 2, NoThanks 3, Fade 4.
            // `CrashAndContinue` taps index 2, the ad button.
            cont = Obj("Continue", root, false);
            Anim("Text", cont); Anim("Text2", cont);
            var ad = Add<WatchAdContinue>("WatchAd", cont, typeof(BoxCollider2D), typeof(Animator), typeof(SpriteRenderer));
            Obj("NoThanks", cont, true, typeof(BoxCollider2D), typeof(Animator));
            Anim("Fade", cont);
            ad.aquariumGameLogic3 = logic; ad.fishRunner = runner; ad.mountainMoveRunner = mover;

            // Results children in order: Retry 0, Share 1, Home 2, Record 3, Label 4, Score 5,
            // Fade 6. Tests read the score at 5 and the new-record "Fade" flag at 3.
            end = Obj("End", root, false);
            Add<RetryMiniGames>("Retry", end, typeof(CircleCollider2D), typeof(Animator), typeof(AudioFromAnim)).miniGame = 3;
            Add<ShareMiniGames>("Share", end, typeof(CircleCollider2D), typeof(Animator), typeof(AudioFromAnim));
            Obj("Home", end, true, typeof(CircleCollider2D), typeof(Animator));
            Anim("Record", end); Anim("Label", end);
            Obj("Score", end, true, typeof(Animator), typeof(EasyFontTextMesh));
            Anim("Fade", end);
            // One "FadeBlack" animator is shared by retry and the game logic.
            Animator fade = Anim("FadeBlack");
            end.transform.GetChild(0).GetComponent<RetryMiniGames>().fadeBlack = fade;

            var pause = Add<PauseButton>("PauseButton", root, typeof(CircleCollider2D), typeof(Animator), typeof(AudioFromAnim));
            GameObject obstacles = Obj("Obstacles", root);
            spikes = Add<SpikesRunner>("Spikes", obstacles, typeof(BoxCollider2D)).gameObject;
            spikes.GetComponent<SpikesRunner>().gameLogic3 = logic;
            Anim("Bg", root);

            // Pause panel children in order: FadePause 0, PauseText 1, QuitText 2, Resume 3,
            // Release 4, NoQuit 5, YesQuit 6. The quit test taps index 4.
            pausePanel = Obj("PausePanel", root, false);
            Animator fadePause = Anim("FadePause", pausePanel), pauseText = Anim("PauseText", pausePanel), quitText = Anim("QuitText", pausePanel);
            var resume = Add<ResumeButton>("Resume", pausePanel, typeof(BoxCollider2D), typeof(Animator), typeof(AudioFromAnim));
            var release = Add<ReleaseButton>("Release", pausePanel, typeof(BoxCollider2D), typeof(Animator), typeof(AudioFromAnim));
            Obj("Icon", release.gameObject); Obj("Text", release.gameObject, true, typeof(EasyFontTextMesh));
            GameObject noQuit = Obj("NoQuit", pausePanel, true, typeof(BoxCollider2D), typeof(Animator));
            GameObject yesQuit = Obj("YesQuit", pausePanel, true, typeof(BoxCollider2D), typeof(Animator));
            // Pause type 3 links the pause button to this game. It still gets a `MiniGame1` at the
            // scene root so every field it holds is set.
            pause.pauseType = 3;
            pause.miniGame1 = Add<MiniGame1>("MiniGame1", null);
            pause.resumeButton = resume.gameObject; pause.releaseButton = release.gameObject;
            pause.tapTutorial = Obj("TapTutorial"); pause.arrowMiniGame = Anim("Arrow");
            pause.fadePause = fadePause; pause.pauseText = pauseText;
            resume.resumeType = 2; resume.releaseButton = release.gameObject; resume.pauseButton = pause.gameObject;
            resume.fadePause = fadePause; resume.pauseText = pauseText;
            release.resumeButton = resume.gameObject; release.noQuitButton = noQuit; release.yesQuitButton = yesQuit;
            release.pauseText = pauseText; release.quitText = quitText;

            logic.gameLogic = gl;
            // The game logic's "home" button is the pause button object, so tests pause through
            // `logic.homeButton`.
            logic.homeButton = pause.gameObject;
            logic.mountainsRunner = mountains;
            logic.shineWater = Obj("Shine");
            Anim("Shine1", logic.shineWater);
            logic.continueComponents = cont;
            logic.endComponents = end;
            logic.fishRunner = runner;
            logic.coinJewelCount = Anim("CoinCount");
            logic.readyGoText = Add<Animator>("ReadyGo", null, typeof(EasyFontTextMesh));
            logic.scoreText = Anim("ScoreLabel");
            logic.scoreNumberText = Add<Animator>("ScoreNumber", null, typeof(EasyFontTextMesh));
            logic.bgMountain1 = Anim("Bg1");
            logic.bgMountain2 = Anim("Bg2");
            logic.fadeBlack = fade;
        });
    }

    /// <summary>
    /// Reads the live score label, so asserts compare text such as "101" and not numbers.
    /// </summary>
    string Score { get { return logic.scoreNumberText.GetComponent<EasyFontTextMesh>().Text; } }
    Collider2D FishCollider { get { return fish.GetComponent<CircleCollider2D>(); } }

    /// <summary>Moves the mountains to the given loop count, from where the clip plays on.</summary>
    void Mountains(float loops)
    {
        // Jumps the strip's "MoveMountains" clip to a normalized time, where the whole part counts
        // loops. Three frames let the scripts react to the new time before the asserts.
        strip.GetComponent<Animator>().Play("MoveMountains", 0, loops);
        Host.Frame(3);
    }

    void Crash()
    {
        // A crash is a spikes trigger against the fish's circle collider. The 1.5 s wait lets the
        // continue or results panel appear.
        Host.Trigger(spikes, FishCollider);
        Host.Advance(1.5f);
    }

    /// <summary>Reaches level 2, crashes and continues by the ad.</summary>
    void CrashAndContinue()
    {
        Crash();
        Assert.True(cont.activeSelf);
        // Taps WatchAd (continue child 2) and waits for the ad flow to return to the run.
        Assert.True(Host.Tap(cont.transform.GetChild(2).gameObject));
        Host.Advance(1f);
    }

    [Fact]
    public void RunBuildsTheChosenFishCountsTheScoreAndSteers()
    {
        // Fish 1 is odd, so its catalog entry is mirrored, and the asserts below expect its "F1"
        // sprite and a flipped part at index 1.
        AquariumGameLogic3.fishSelected = 1;
        LoadRun();
        Assert.Equal(new[] { "F1Body", "F1FinRight", "F1Mouth", "Part" }, parts.Cast<Transform>().Select(p => p.name));
        Assert.Equal("F1", parts.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(parts.GetChild(1).GetComponent<SpriteRenderer>().flipX);

        // 2.5 s passes the ready/go intro. After it the label reads "Go" and the pause button
        // takes input.
        Host.Advance(2.5f);
        Assert.Equal(LocalizationText.GetText("Go"), logic.readyGoText.GetComponent<EasyFontTextMesh>().Text);
        Assert.True(logic.homeButton.GetComponent<CircleCollider2D>().enabled);
        // At three mountain loops the score is expected to read "101".
        Mountains(3f);
        Assert.Equal("101", Score);

        // A touch at (0, 2) steers the fish. After 3 s it must sit within 0.2 of that point on
        // both axes.
        Assert.True(StandInTouch.Touch(null, new Vector3(0, 2, 0)));
        Host.Advance(3f);
        Assert.InRange(fish.transform.localPosition.x, -0.2f, 0.2f);
        Assert.InRange(fish.transform.localPosition.y, 1.8f, 2.2f);
    }

    [Fact]
    public void WithNoFishChosenARunTakesACaughtOne()
    {
        // With no fish chosen, the run picks from "FishNumbers". Here 14 characters with only
        // index 2 nonzero, so fish 2's parts are expected.
        AquariumGameLogic3.fishSelected = -1;
        EncryptedPlayerPrefs.SetString("FishNumbers", Catalog.Numbers(3 + 11, (2, '1')));
        LoadRun();
        Assert.Equal("F2Body", parts.GetChild(0).name);
    }

    [Fact]
    public void ACoinPaysOneCoinToTheFishOnly()
    {
        LoadRun();
        GameObject holder = Obj("CoinHolder", root);
        var coin = Add<CoinsMiniGame3>("Coin", holder, typeof(CircleCollider2D), typeof(ParticleSystem), typeof(AudioFromAnim));
        coin.coinJewelCount = logic.coinJewelCount;

        // A coin touched by spikes pays nothing. Only the fish's collider adds one coin, hides the
        // coin's holder and emits a single coin particle.
        Host.Trigger(coin.gameObject, spikes.GetComponent<Collider2D>());
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Host.Trigger(coin.gameObject, FishCollider);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.False(holder.activeSelf);
        Assert.Equal(new[] { 1 }, coins.emitted);
    }

    [Fact]
    public void LevelsFollowTheScoreMedalsRiseAtOneThreeFiveAndLevelFiveWins()
    {
        LoadRun();
        // Each medal gets its own new holder under the root, so hiding one holder leaves the
        // others alone.
        var medals = Enumerable.Range(0, 4).Select(i =>
            Add<MedalsRunner>("Medal", Obj("MedalHolder", root), typeof(BoxCollider2D), typeof(ParticleSystem), typeof(Animator), typeof(AudioFromAnim)).gameObject).ToArray();
        Host.Advance(2.5f);

        Host.Trigger(medals[0], FishCollider);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Medals"));
        // Loop 6.1 reaches level 2 at phase 12, and the fish is put back at x = -6.38.
        Mountains(6.1f);
        Assert.Equal(2, MountainMoveRunner.level);
        Assert.Equal(12, MountainMoveRunner.phase);
        Assert.Equal(-6.38f, fish.transform.localPosition.x);
        // The medal taken at level 2 leaves the count at 1. Counted medals come at levels 1, 3 and
        // 5, giving 1, 2 and 3.
        Host.Trigger(medals[1], FishCollider);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Medals"));

        Mountains(12.2f);
        Assert.Equal(3, MountainMoveRunner.level);
        Assert.Equal("405", Score);
        Host.Trigger(medals[2], FishCollider);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("Medals"));
        Mountains(18.3f);
        // Two more jumps, through loops 18.3 and 24.4, reach level 5.
        Mountains(24.4f);
        Assert.Equal(5, MountainMoveRunner.level);
        Host.Trigger(medals[3], FishCollider);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Medals"));

        // Passing loop 30.4 at level 5 ends the run as a win: results without a continue offer,
        // score "1000", best 1000 and 100 coins.
        Mountains(30.4f);
        Host.Advance(1.5f);
        Assert.True(end.activeSelf);
        Assert.False(cont.activeSelf);
        Assert.Equal("1000", end.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("MaxScore3"));
        Assert.Equal(100, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Vector3 at = fish.transform.localPosition;
        // After the end, touches must not move the fish.
        StandInTouch.Touch(null, new Vector3(3, 3, 0));
        Host.Advance(0.5f);
        Assert.Equal(at, fish.transform.localPosition);
        // The last medal's holder is still shown right after the win and is hidden within 5 s
        // more.
        Assert.True(medals[3].transform.parent.gameObject.activeSelf);
        Host.Advance(5f);
        Assert.False(medals[3].transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ACrashAtLevelOneShowsTheResultsPaysCoinsKeepsTheBestAndLowersTheTask()
    {
        // The best starts at 10 and the task at 20 with 150 steps. A crash at score "101" is
        // expected to pay 10 coins, store 100 as the best, set the record flag and leave 50 steps.
        EncryptedPlayerPrefs.SetInt("MaxScore3", 10);
        EncryptedPlayerPrefs.SetInt("ActualTask", 20);
        EncryptedPlayerPrefs.SetInt("Steps", 150);
        LoadRun();
        Host.Advance(2.5f);
        Mountains(3f);
        Crash();

        Assert.True(end.activeSelf);
        Assert.False(cont.activeSelf);
        Assert.False(FishCollider.enabled);
        Assert.Equal("101", end.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(10, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.Equal(100, EncryptedPlayerPrefs.GetInt("MaxScore3"));
        Assert.True(end.transform.GetChild(3).GetComponent<Animator>().GetBool("Fade"));
        Assert.Equal(50, EncryptedPlayerPrefs.GetInt("Steps"));
    }

    [Fact]
    public void ALowerScoreKeepsTheBestAndTheStepsStopAtZero()
    {
        // A stored best of 500 is above this run's score, so it stays and the record flag stays
        // off. The 40 steps are expected to end at 0, not below.
        EncryptedPlayerPrefs.SetInt("MaxScore3", 500);
        EncryptedPlayerPrefs.SetInt("ActualTask", 19);
        EncryptedPlayerPrefs.SetInt("Steps", 40);
        LoadRun();
        Host.Advance(2.5f);
        Mountains(3f);
        Crash();

        Assert.Equal(500, EncryptedPlayerPrefs.GetInt("MaxScore3"));
        Assert.False(end.transform.GetChild(3).GetComponent<Animator>().GetBool("Fade"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Steps"));
    }

    [Theory]
    [InlineData("balloon")]
    [InlineData("jellyfish")]
    [InlineData("piranha")]
    [InlineData("edge")]
    public void EveryObstacleAndTheLeftEdgeEndTheRun(string what)
    {
        LoadRun();
        GameObject hit = null;
        // Each case builds one obstacle. For "edge", `hit` stays null and the fish is moved to x =
        // -10.5 instead.
        if (what == "balloon")
        {
            // The balloon holder starts inactive and is activated only after its fields are set,
            // so its enable step sees `gameLogic3` and the empty sprite list.
            GameObject holder = Obj("BalloonHolder", root, false, typeof(Animator));
            GameObject anim = Obj("Anim", holder, true, typeof(Animator), typeof(ParticleSystem));
            var balloon = Obj("Balloon", anim, true, typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(ParticleSystem), typeof(AudioFromAnim)).AddComponent<BalloonRunnerAquarium>();
            balloon.sprites = new GameObject[0];
            balloon.obstacleType = 1;
            balloon.gameLogic3 = logic;
            holder.SetActive(true);
            hit = balloon.gameObject;
        }
        else if (what == "jellyfish")
        {
            var jelly = Add<JellyfishMiniGame3>("Jellyfish", root, typeof(CircleCollider2D), typeof(Animator));
            jelly.gameLogic3 = logic;
            hit = jelly.gameObject;
        }
        else if (what == "piranha")
        {
            var piranha = Add<PiranhaMiniGame3>("Piranha", root, typeof(CircleCollider2D), typeof(ParticleSystem));
            Anim("Body", piranha.gameObject);
            piranha.direction = 1;
            piranha.gameLogic3 = logic;
            piranha.fishRunner = fish.GetComponent<FishGame3Aquarium>();
            hit = piranha.gameObject;
        }
        Host.Advance(2.5f);
        // Every case must give the same end: results shown, fish collider off and "Dead" set on
        // the fish's first child animator.
        if (hit != null) Host.Trigger(hit, FishCollider);
        else fish.transform.localPosition = new Vector3(-10.5f, 0, 0);
        Host.Advance(1.5f);

        Assert.True(end.activeSelf);
        Assert.False(FishCollider.enabled);
        Assert.True(fish.transform.GetChild(0).GetComponent<Animator>().GetBool("Dead"));
    }

    [Fact]
    public void AJellyfishSwingsUpAndDownOnItsOwnColumn()
    {
        LoadRun();
        // Created under an inactive holder so `direction` and `distance` are set before the
        // jellyfish first enables. After 3 s its x must still be 3 to three decimals.
        var jelly = Add<JellyfishMiniGame3>("Jellyfish", Obj("JellyHolder", root, false), typeof(CircleCollider2D), typeof(Animator));
        jelly.transform.localPosition = new Vector3(3, 0, 0);
        jelly.direction = 1; jelly.distance = 1;
        jelly.transform.parent.gameObject.SetActive(true);
        Host.Advance(3f);
        Assert.Equal(3f, jelly.transform.localPosition.x, 3);
    }

    [Fact]
    public void APooledPiranhaFacesItsDirectionWhenEnabledAgain()
    {
        LoadRun();
        var piranha = Add<PiranhaMiniGame3>("Piranha", Obj("PiranhaHolder", root, false), typeof(CircleCollider2D), typeof(ParticleSystem));
        piranha.direction = -1; piranha.distance = 1;
        piranha.transform.parent.gameObject.SetActive(true);
        // Disabling and re-enabling mimics reuse from a pool. Direction -1 must give an x scale of
        // -1 after the second enable.
        piranha.gameObject.SetActive(false);
        piranha.gameObject.SetActive(true);
        Assert.Equal(-1f, piranha.transform.localScale.x);
    }

    [Fact]
    public void TheContinueByAdTakesAnAttemptAndResumesTheLevel()
    {
        LoadRun();
        Host.Advance(2.5f);
        // Loop 11.6 is phase 23, still within level 2.
        Mountains(11.6f);
        Assert.Equal(23, MountainMoveRunner.phase);
        CrashAndContinue();

        // One watched ad takes one of the three attempts and is recorded once in
        // "MiniGame3ContinueAd". The run resumes at level 2 reset to its first phase, 12, with
        // score "205" and the fish live.
        Assert.Equal(2, AquariumGameLogic3.attempts);
        Assert.Equal(1, StandInAds.RewardedShown);
        Assert.Equal(1, PlayerPrefs.GetInt("MiniGame3ContinueAd"));
        Assert.False(cont.activeSelf);
        Assert.False(end.activeSelf);
        Assert.Equal(2, MountainMoveRunner.level);
        Assert.Equal(12, MountainMoveRunner.phase);
        Assert.True(strip.GetComponent<Animator>().enabled);
        Assert.True(FishCollider.enabled);
        Assert.True(fish.activeSelf);
        Assert.Equal("205", Score);
        // Steering works again after the continue: the fish moves right of x = -6.
        Assert.True(StandInTouch.Touch(null, new Vector3(0, 0, 0)));
        Host.Advance(1f);
        Assert.True(fish.transform.localPosition.x > -6f);
    }

    [Fact]
    public void AContinueAdClosedEarlyThenWatchedContinuesOnce()
    {
        LoadRun();
        Host.Advance(2.5f);
        Mountains(6.1f);
        Crash();
        // The first ad is closed early, so attempts stay at 3. Only the second, watched ad takes
        // one, and the pref is counted once.
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(cont.transform.GetChild(2).gameObject));
        Host.Advance(1f);
        Assert.Equal(3, AquariumGameLogic3.attempts);
        Assert.True(Host.Tap(cont.transform.GetChild(2).gameObject));
        Host.Advance(1f);
        Assert.Equal(2, AquariumGameLogic3.attempts);
        Assert.Equal(1, PlayerPrefs.GetInt("MiniGame3ContinueAd"));
    }

    [Fact]
    public void WithoutAttemptsACrashShowsTheResultsAndRetryRestartsWithThree()
    {
        // Marks fish 1 with '2' in "FishNumbers" before a run that goes through all three
        // continues.
        EncryptedPlayerPrefs.SetString("FishNumbers", Catalog.Numbers(3 + 11, (1, '2')));
        LoadRun();
        Host.Advance(2.5f);
        Mountains(6.1f);
        for (int i = 0; i < 3; i++) CrashAndContinue();
        Assert.Equal(0, AquariumGameLogic3.attempts);
        Crash();
        Assert.True(end.activeSelf);
        Assert.False(cont.activeSelf);

        // Retry is expected to reset `AquariumGameLogic2.fishSelected` to -1 as well, so it is set
        // to 4 first to make the change visible.
        AquariumGameLogic2.fishSelected = 4;
        Assert.True(Host.Tap(end.transform.GetChild(0).gameObject));
        Host.Advance(1f);
        Assert.Equal(3, AquariumGameLogic3.attempts);
        Assert.Equal(-1, AquariumGameLogic2.fishSelected);
        Assert.False(end.activeSelf);
        // Root child 7 is the background, whose animator retry leaves disabled. Retry also
        // restores 3 attempts, level 1, lapse 0 and the fish's start x.
        Assert.False(root.transform.GetChild(7).GetComponent<Animator>().enabled);
        Assert.Equal(1, MountainMoveRunner.level);
        Assert.Equal(0, logic.lapse);
        Assert.True(FishCollider.enabled);
        Assert.Equal(-6.38f, fish.transform.localPosition.x);
    }

    [Fact]
    public void SharingTheResultSendsAScreenshot()
    {
        LoadRun();
        Host.Advance(2.5f);
        Crash();
        // Share is results child 1. Two frames let the screenshot be taken before one sheet with
        // one screen-wide image is expected.
        Assert.True(Host.Tap(end.transform.GetChild(1).gameObject));
        Host.Frame(2);
        ShareSheet sheet = Assert.Single(StandInNative.SharedSheets);
        Assert.Equal(Screen.width, Assert.Single(StandInNative.ImagesOf(sheet)).width);
    }

    /// <summary>
    /// Columns are level, rod launches, "PowerUp10" and interstitials expected. Only level 5, 3
    /// launches and no "PowerUp10" show one; level 4, 4 launches or a set "PowerUp10" show none.
    /// </summary>
    [Theory]
    [InlineData(5, 3, 0, 1)]
    [InlineData(4, 3, 0, 0)]
    [InlineData(5, 4, 0, 0)]
    [InlineData(5, 6, 1, 0)]
    public void QuittingFromPauseShowsTheInterstitialFromLevelFiveEveryThirdCastWithoutNoMoreAds(int level, int launches, int noAds, int shown)
    {
        EncryptedPlayerPrefs.SetInt("Level", level);
        EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
        EncryptedPlayerPrefs.SetInt("PowerUp10", noAds);
        LoadRun();
        Host.Advance(2.5f);
        // Pausing stops time (`timeScale` 0) and touch input before Release (pause panel child 4)
        // is tapped.
        Assert.True(Host.Tap(logic.homeButton));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(StandInTouch.Enabled);
        Host.Advance(0.5f);
        Assert.True(Host.Tap(pausePanel.transform.GetChild(4).gameObject));
        Host.Advance(0.5f);
        Assert.Equal(shown, StandInAds.InterstitialsShown);
    }

    [Fact]
    public void TheBackKeyPausesMiniGame3LikeTheButton()
    {
        LoadRun();
        PauseButton pause = logic.homeButton.GetComponent<PauseButton>();
        // The arrow is set to unscaled time first, so the assert can see the pause set it back to
        // `Normal`.
        pause.arrowMiniGame.updateMode = AnimatorUpdateMode.UnscaledTime;
        Host.Advance(2.5f);
        Host.KeyUp(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(pause.tapTutorial.activeSelf);
        Assert.Equal(AnimatorUpdateMode.Normal, pause.arrowMiniGame.updateMode);
    }

    [Fact]
    public void TreasureRunnerBarriersPuffTheTutorialStopHandsOverAndACrashReachesThePlayer()
    {
        TreasurePlayer player = null;
        GameObject sensor = null, hit = null;
        Barrier3Controller barrier = null;
        Host.Load(() =>
        {
            // The player's sensor starts with its collider off and the tutorial value at 1.
            // Loading is expected to turn the sensor on and move the value to 2.
            player = Add<TreasurePlayer>("Player", null, typeof(Animator));
            sensor = Add<CrashScript>("Sensor", player.gameObject, typeof(CircleCollider2D)).gameObject;
            sensor.GetComponent<CircleCollider2D>().enabled = false;
            player.stopMovTutorial = 1;
            barrier = Add<Barrier3Controller>("Barrier", null);
            barrier.speed = 1;
            barrier.player = player;
            GameObject group = Obj("Group", barrier.gameObject);
            // Two balloons are made. `hit` keeps the last one, whose parent "Sprite" animator is
            // checked for "Puff".
            for (int i = 0; i < 2; i++)
                hit = Obj("Hit", Anim("Sprite", Obj("Balloon", group)).gameObject, true, typeof(CircleCollider2D), typeof(ParticleSystem));
        });
        Animator puff = hit.transform.parent.GetComponent<Animator>();
        Assert.Equal(2, player.stopMovTutorial);
        Assert.True(sensor.GetComponent<CircleCollider2D>().enabled);
        Assert.False(puff.GetBool("Puff"));
        // Within 3.6 s the barrier must puff its balloons, each puff emitting 5 particles.
        Host.Advance(3.6f);
        Assert.True(puff.GetBool("Puff"));
        Assert.Equal(new[] { 5 }, hit.GetComponent<ParticleSystem>().emitted);

        // A crash through the sensor turns the sensor off and sets "Dead" on the player, so a
        // second hit cannot count.
        Host.Trigger(sensor, hit.GetComponent<Collider2D>());
        Assert.False(sensor.GetComponent<CircleCollider2D>().enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("Dead"));
    }

    [Fact]
    public void RunnerBarriersPuffAsTheyComeOn()
    {
        Barrier1Controller single = null;
        Barrier2Controller pair = null;
        Host.Load(() =>
        {
            single = Add<Barrier1Controller>("Barrier1", null, typeof(Animator));
            // With `typeBarrier` 0.25 the single barrier is expected to start "Movement" at
            // normalized time 0.5.
            single.typeBarrier = 0.25f;
            single.barrierNumber = 2;
            pair = Add<Barrier2Controller>("Barrier2", null, typeof(Animator));
            pair.circleBalloon = 1;
            // Every balloon's hit collider starts off. Coming on is expected to enable each one,
            // set "Puff" and scale it to 0.9 in absolute x.
            foreach (GameObject barrier in new[] { single.gameObject, Obj("Balloon", pair.gameObject), Obj("Balloon", pair.gameObject) })
                Obj("Hit", Anim("Sprite", barrier).gameObject, true, typeof(CircleCollider2D), typeof(ParticleSystem)).GetComponent<Collider2D>().enabled = false;
        });
        // Sprites in order: the single barrier's child, then each child balloon's sprite in the
        // pair.
        Transform[] balloons = { single.transform.GetChild(0), pair.transform.GetChild(0).GetChild(0), pair.transform.GetChild(1).GetChild(0) };
        AnimatorStateInfo state = single.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Assert.True(state.IsName("Movement"));
        Assert.Equal(0.5f, state.normalizedTime);
        Assert.All(balloons, b => Assert.True(b.GetComponent<Animator>().GetBool("Puff")));
        Assert.All(balloons, b => Assert.True(b.GetChild(0).GetComponent<CircleCollider2D>().enabled));
        Assert.All(balloons, b => Assert.Equal(0.9f, Mathf.Abs(b.localScale.x)));
        Host.Advance(1f);
        Assert.All(balloons, b => Assert.Equal(new[] { 5 }, b.GetChild(0).GetComponent<ParticleSystem>().emitted));
        // 3.5 s in, the pair's balloon no longer puffs while the single barrier's still does.
        Host.Advance(2.5f);
        Assert.False(balloons[1].GetComponent<Animator>().GetBool("Puff"));
        Assert.True(balloons[0].GetComponent<Animator>().GetBool("Puff"));
    }

    [Fact]
    public void HookedFishAnimationEventsReachMiniGame1AndMoveTheBait()
    {
        MiniGame1 game = null;
        GameObject hooked = null;
        LineBehaviour line = null;
        Host.Load(() =>
        {
            game = Add<MiniGame1>("MiniGame1", null);
            game.difficulty = 2;
            game.arrow = Obj("Arrow");
            var events = Add<FishEvents>("Fish", game.gameObject);
            hooked = events.gameObject;
            Obj("Shadow", hooked, true, typeof(SpriteRenderer), typeof(Animator));
            Obj("Hook", hooked);
            Obj("Splash", hooked);
            GameObject fishParts = Obj("Parts", Obj("Puppet", hooked));
            Obj("F0Body", fishParts); Obj("F0Mouth", fishParts);
            // `bait` is read after each event to check where the line points: the "F0Mouth"
            // object, then "Splash".
            line = events.line = Add<LineBehaviour>("Line", null);
        });
        // The shadow (child 0) starts with its animator disabled.
        Assert.False(hooked.transform.GetChild(0).GetComponent<Animator>().enabled);

        // Events are sent as messages, the way animation events call them. `JumpStarted` turns on
        // swiping and halves time; `JumpEnded` turns both back.
        hooked.SendMessage("JumpStarted");
        Assert.True(game.swipe);
        Assert.Equal(0.5f, Time.timeScale);
        hooked.SendMessage("LineToMouth");
        Assert.Equal("F0Mouth", line.bait.name);
        hooked.SendMessage("LineToSplash");
        Assert.Equal("Splash", line.bait.name);
        hooked.SendMessage("DissapearArrow");
        Assert.False(game.arrow.activeSelf);
        hooked.SendMessage("JumpEnded");
        Assert.False(game.swipe);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RunnerSceneryPlacesCloudsWavesMountainsAndShine()
    {
        CloudController[] clouds = new CloudController[2];
        Animator wave = null, storm = null, mountain = null, shine = null, sparkle = null;
        Host.Load(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                // Each cloud gets its own "Lane" parent, since placement moves the lane. The two
                // lanes must land at different heights within 0 to 4.
                clouds[i] = Add<CloudController>("Cloud", Obj("Lane"), typeof(Animator));
                clouds[i].cloudNumber = i;
            }
            var stormCloud = Add<CloudController>("Storm", null, typeof(Animator));
            stormCloud.storm = true;
            storm = stormCloud.GetComponent<Animator>();
            wave = Add<WaveController>("Wave", null, typeof(Animator)).GetComponent<Animator>();
            mountain = Add<BgMountainRunner>("Mountain", Obj("MountainHolder"), typeof(Animator)).GetComponent<Animator>();
            var shineStrip = Add<BgMountainRunner>("ShineStrip", null, typeof(Animator));
            // The shine strip is a `BgMountainRunner` with `shineWaterRunner` set. Its speed must
            // fall in 1.4–1.8 and its "Row" child at a height of 1.5–4.
            shineStrip.shineWaterRunner = true;
            shineStrip.mountainSeccion = 2;
            Obj("Row", shineStrip.gameObject);
            shine = shineStrip.GetComponent<Animator>();
            var shineWater = Add<ShineWaterController>("ShineWater", null);
            shineWater.runnerShine = true;
            sparkle = Anim("Sparkle", Obj("Spot", shineWater.gameObject));
        });
        // Placement is random, so the checks below use ranges, except the storm's fixed speed of
        // 0.3.
        float lane0 = clouds[0].transform.parent.localPosition.y, lane1 = clouds[1].transform.parent.localPosition.y;
        Assert.InRange(lane0, 0, 4);
        Assert.InRange(lane1, 0, 4);
        Assert.NotEqual(lane0, lane1);
        Assert.All(clouds, c => Assert.Equal("CloudMovement", c.GetComponent<Animator>().LastPlayed));
        Assert.Equal("StormMovement", storm.LastPlayed);
        Assert.Equal(0.3f, storm.speed);
        Assert.Equal("WaveMovement", wave.LastPlayed);
        Assert.Equal("MoveMountain", mountain.LastPlayed);
        Assert.InRange(mountain.transform.parent.localPosition.y, -3f, -0.11f);
        Assert.InRange(shine.speed, 1.4f, 1.8f);
        Assert.InRange(shine.transform.GetChild(0).localPosition.y, 1.5f, 4f);
        Assert.Equal("Shine", sparkle.LastPlayed);
        Assert.InRange(sparkle.speed, 0.2f, 0.5f);
    }
}
