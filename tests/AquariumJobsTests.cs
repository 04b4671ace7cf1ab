/*
 * xUnit tests that drive the aquarium's tap-driven behaviours through the TestScene harness. Each
 * test follows the same pattern. It seeds EncryptedPlayerPrefs, builds a small GameObject
 * hierarchy inside Host.Load, and then taps objects with Host.Tap or StandInTouch.Touch. It then
 * moves time on with Host.Advance or Host.Frame and checks active flags, prefs and component
 * fields. The instance fields hold the objects that the scene builders (Aquarium, TanksScene,
 * CollectionScene) create, so the assertions can reach them after loading. The order in which
 * children are created matters, because the tests and the wired components address children by
 * index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>The aquarium: tapping fish, more tanks, home, the fish and treasure collections, starting the mini games.</summary>
public class AquariumJobsTests
{
    /// <summary>
    /// Filled by Aquarium() and then read by the later scene builders and by the assertions. They
    /// are null in tests that never call Aquarium().
    /// </summary>
    GameObject ui, fishes, backgrounds, bg, mainMenu, touchParticles;
    AquariumScroll scroll;
    Animator fade;

    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test.
    /// TanksButton.isTank is static and would otherwise keep the value left by a previous test that
    /// entered a tank.
    /// </summary>
    public AquariumJobsTests()
    {
        TestScene.Fresh();
        TanksButton.isTank = false;
    }

    /// <summary>
    /// Appends T after the extra component types, so T is added last and after any components it
    /// may need. Then returns that component from an active object.
    /// </summary>
    static T Add<T>(string name, GameObject parent, params Type[] more) where T : Component
    {
        return Obj(name, parent, true, more.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// Builds a tappable object through TestScene.Button with T as its component, passing the
    /// circle flag through, and returns the T instance.
    /// </summary>
    static T Tap<T>(string name, GameObject parent, bool circle = false) where T : Component
    {
        return Button(name, parent, typeof(T), circle).GetComponent<T>();
    }

    /// <summary>
    /// Calls make for indexes 0 to n-1 in order and returns the results as an array. Any parenting
    /// happens inside make, so the children appear in index order.
    /// </summary>
    static GameObject[] Children(GameObject parent, int n, Func<int, GameObject> make)
    {
        return Enumerable.Range(0, n).Select(make).ToArray();
    }

    /// <summary>What every aquarium panel looks up: the aquarium buttons (child 0 the scroll), its fish, the backgrounds.</summary>
    void Aquarium()
    {
        // The creation order fixes the indexes used later. Scroll is child 0 of the aquarium UI.
        // BgMainMenu (inactive) is child 0 of backgrounds and BgAquarium is child 1, so tanks
        // added later become children 2 and 3. One Fade animator is shared as every fade
        // reference.
        MainCamera();
        ui = Obj("Aquarium");
        scroll = Add<AquariumScroll>("Scroll", ui);
        fishes = Obj("AquariumFishes");
        Obj("Fish", fishes, true, typeof(CircleCollider2D));
        backgrounds = Obj("Backgrounds");
        mainMenu = Obj("MainMenu", null, false);
        Obj("BgMainMenu", backgrounds, false);
        bg = Obj("BgAquarium", backgrounds);
        touchParticles = Obj("TouchParticles");
        fade = Add<Animator>("Fade", null);
    }

    /// <summary>An aquarium fish: child 0 (Animator) holds child 0 (Animator) with the part slots.</summary>
    static FishBehaviour Swimmer(string name, GameObject parent, bool active = true)
    {
        // FishBehaviour is added last, after the collider, particle system and audio components.
        // Speed() and the name checks walk child 0 (Move), then child 0 (Puppet), then the three
        // Part renderers.
        GameObject f = Obj(name, parent, active, typeof(CircleCollider2D), typeof(ParticleSystem), typeof(AudioFromAnim), typeof(FishBehaviour));
        GameObject inner = Obj("Puppet", Obj("Move", f, true, typeof(Animator)), true, typeof(Animator));
        for (int i = 0; i < 3; i++) Obj("Part", inner, true, typeof(SpriteRenderer));
        return f.GetComponent<FishBehaviour>();
    }

    static Vector3 Local(GameObject go) { return go.transform.localPosition; }

    /// <summary>
    /// The prefs are written before Host.Load so that anything reading ActualTask and Steps while
    /// the scene loads sees these values. The swimmers array is filled inside the callback, so it
    /// is non-null only if Host.Load runs the callback before returning.
    /// </summary>
    FishBehaviour[] TapScene(int task, int steps)
    {
        EncryptedPlayerPrefs.SetInt("ActualTask", task);
        EncryptedPlayerPrefs.SetInt("Steps", steps);
        FishBehaviour[] swimmers = null;
        Host.Load(() =>
        {
            MainCamera();
            Catalog.Particles();
            Camera bgCamera = Add<Camera>("BgCamera", null);
            bgCamera.transform.position = new Vector3(0, 0, -10);
            Animator count = Add<Animator>("Count", null);
            // Three fish are placed at x 0, 1 and 5 on the same height and given ids 7, 8 and 9.
            // Tapping fish 0 therefore leaves fish 1 one unit away and fish 2 five units away. The
            // scare assertions rely on that gap. All three share the one Count animator.
            swimmers = new[] { 0f, 1f, 5f }.Select((x, i) =>
            {
                FishBehaviour f = Swimmer("Fish" + i, null);
                f.transform.localPosition = new Vector3(x, 1, 0);
                f.id = 7 + i;
                f.speed = 0.2f;
                f.startHeight = 1;
                f.bgCamera = bgCamera;
                f.jewelCoinCount = count;
                return f;
            }).ToArray();
        });
        return swimmers;
    }

    /// <summary>
    /// Tries seeds 0, 1, 2 and so on until the first integer Range(0, 600) draw, which gives 0 to
    /// 599, satisfies wanted. It then re-seeds with that seed, so the next such draw repeats the
    /// accepted value if it is the first draw made. If no seed ever satisfies wanted, the loop
    /// never ends.
    /// </summary>
    static void Roll(Func<int, bool> wanted)
    {
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (!wanted(UnityEngine.Random.Range(0, 600))) continue;
            UnityEngine.Random.InitState(seed);
            return;
        }
    }

    /// <summary>
    /// Returns the inner Puppet animator, whose speed the scare logic changes.
    /// </summary>
    static Animator Speed(FishBehaviour f) { return f.transform.GetChild(0).GetChild(0).GetComponent<Animator>(); }

    [Fact]
    public void AFishTapStepsTheTaskChoosesTheFishRewardsAndScaresNearbyFish()
    {
        // Task 1 with 3 steps left, so one counted tap should leave 2.
        FishBehaviour[] swimmers = TapScene(1, 3);
        // A roll from 1 to 119 is the coin band, which is 119 of the 600 values. 0 is the jewel
        // and 120 to 599 give nothing.
        Roll(r => r >= 1 && r < 120);
        Assert.True(StandInTouch.Touch(swimmers[0].gameObject, swimmers[0].transform.position));

        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("Steps"));
        // Both mini-game logics record the tapped fish's id: 7 for swimmers[0].
        Assert.Equal(7, AquariumGameLogic2.fishSelected);
        Assert.Equal(7, AquariumGameLogic3.fishSelected);
        Assert.True(swimmers[0].transform.GetChild(0).GetComponent<Animator>().IsTriggered("Boing"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("jewel_currency_ID"));
        Assert.True(swimmers[0].jewelCoinCount.GetBool("Enter"));
        // Fish 1, one unit away, has its inner animator sped to 15. Fish 2, five units away, keeps
        // speed 1. Fish 1's negative x scale flips it to face away from the tap.
        Assert.Equal(15f, Speed(swimmers[1]).speed);
        Assert.Equal(1f, Speed(swimmers[2]).speed);
        Assert.True(swimmers[1].transform.localScale.x < 0);

        // Half a second later the scared fish has moved past its start x of 1, away from the
        // tapped fish at x 0.
        Host.Advance(0.5f);
        Assert.True(swimmers[1].transform.localPosition.x > 1f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheRewardRollGivesAJewelOnceInSixHundredElseACoinOrNothing(bool jewel)
    {
        // Task 0 with 0 steps isolates the reward from the step counting.
        FishBehaviour[] swimmers = TapScene(0, 0);
        // The jewel case forces a roll of 0. The other case forces 120 or more, where neither
        // currency rises. The coin count stays 0 in both.
        Roll(r => jewel ? r == 0 : r >= 120);
        StandInTouch.Touch(swimmers[0].gameObject, swimmers[0].transform.position);
        Assert.Equal(jewel ? 1 : 0, EncryptedPlayerPrefs.GetInt("jewel_currency_ID"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("coin_currency_ID"));
        Assert.Equal(jewel, swimmers[0].jewelCoinCount.GetBool("Enter"));
    }

    [Theory]
    [InlineData(2, 0, 0)]
    [InlineData(3, 5, 5)]
    public void OnlyTasksOneAndTwoCountATapAndNeverBelowZero(int task, int steps, int left)
    {
        // With (2, 0, 0), task 2 counts the tap but steps stay at 0 instead of going to -1. With
        // (3, 5, 5), task 3 leaves steps untouched. In both cases tapping fish 2 still selects id
        // 9.
        FishBehaviour[] swimmers = TapScene(task, steps);
        StandInTouch.Touch(swimmers[2].gameObject, swimmers[2].transform.position);
        Assert.Equal(left, EncryptedPlayerPrefs.GetInt("Steps"));
        Assert.Equal(9, AquariumGameLogic3.fishSelected);
    }

    GameObject tanksButton, home, tanksHolder;
    GameObject[] tags, tanks, tankButtons;

    /// <summary>The aquarium with the tanks button, the more-tanks banner (child 0 close, 1-4 tanks) and two tanks (backgrounds 2 and 3).</summary>
    void TanksScene(string caught)
    {
        // The caught-fish string is stored before loading so that the tank tallies and the tank
        // contents are built from it.
        EncryptedPlayerPrefs.SetString("FishNumbers", caught);
        Host.Load(() =>
        {
            Aquarium();
            Catalog.Logic(195);
            CoinParticle[] particles = { Catalog.Particles().GetComponent<CoinParticle>(), GameObject.Find("Jewels").GetComponent<CoinParticle>() };
            // Child 0 of the main camera receives both audio filters before the tank buttons run.
            Camera.main.transform.GetChild(0).gameObject.AddComponent<AudioReverbFilter>();
            Camera.main.transform.GetChild(0).gameObject.AddComponent<AudioLowPassFilter>();
            // Each tank is inactive, with TankBg as child 0 and TankFishes as child 1. TankFishes
            // holds 15 inactive fish slots at indexes 0 to 14 and the Legendary object at index
            // 15.
            tanks = Children(backgrounds, 2, t =>
            {
                GameObject tank = Obj("Tank" + t, backgrounds, false);
                Obj("TankBg", tank);
                GameObject swimmers = Obj("TankFishes", tank);
                for (int i = 0; i < 15; i++) Swimmer("Fish", swimmers, false);
                Obj("Legendary", swimmers, false);
                return tank;
            });
            var touch = Add<ParticlesAquarium>("TouchAnimation", null, typeof(ParticleSystem));
            var button = Tap<TanksButton>("Tanks", ui);
            tanksButton = button.gameObject;
            Obj("Badge", tanksButton);
            tanksHolder = Obj("TanksHolder", null, false);
            GameObject banner = Obj("TanksBanner", tanksHolder, true, typeof(Animator));
            var close = Tap<CancelMoreTanks>("Close", banner, true);
            // The four tags have no parent. Each has child 0 New, which starts inactive and is
            // shown for a new catch, and child 1 holding the count text that the tally test reads.
            tags = Children(null, 4, i => Obj("Tag" + i));
            foreach (GameObject tag in tags) { Obj("New", tag, false); Obj("Count", tag, true, typeof(EasyFontTextMesh)); }
            // Close is already child 0 of the banner, so these tank buttons become children 1 to
            // 4, as the summary describes. Each button gets its tank index t, its tag and the full
            // tanks array.
            tankButtons = Children(banner, 4, t =>
            {
                var b = Tap<ButtonTanks>("Tank" + t, banner);
                b.tank = t; b.bgAquarium = bg; b.aquarium = ui; b.aquariumFishesParent = fishes; b.buttonTankBanner = tanksButton;
                b.botTag = tags[t]; b.aquariumScroll = scroll; b.fadeBlack = fade; b.fadeMoreTanks = fade; b.tanks = tanks;
                return b.gameObject;
            });
            // The same Fade animator is passed as both fadeMoreTanks and fadeBlack, so a single
            // animator receives every fade this scene asks for.
            button.bGAquarium = bg; button.aquarium = ui; button.aquariumFishesParent = fishes; button.moreTanksBanner = banner;
            button.botTag1 = tags[0]; button.botTag2 = tags[1]; button.botTag3 = tags[2]; button.botTag4 = tags[3];
            button.aquariumScroll = scroll; button.moreTanksText = Add<EasyFontTextMesh>("Title", banner);
            button.touchAnimation = touch; button.fadeMoreTanks = fade; button.fadeBlack = fade; button.tanks = tanks;
            close.aquarium = ui; close.aquariumFishesParent = fishes; close.aquariumScroll = scroll; close.touchAnimation = touch; close.fadeMoreTanks = fade;
            var homeButton = Tap<HomeAquariumButton>("Home", ui, true);
            home = homeButton.gameObject;
            // backgrounds child 0 is the inactive BgMainMenu, which Aquarium() creates before
            // BgAquarium.
            homeButton.bGMainMenu = backgrounds.transform.GetChild(0).gameObject; homeButton.bGAquarium = bg; homeButton.mainMenu = mainMenu;
            homeButton.aquariumScroll = scroll; homeButton.fadeBlack = fade; homeButton.coinParticles = particles[0]; homeButton.jewelParticles = particles[1];
            homeButton.storeCount = Obj("StoreCount");
            // storeCount gets five Counter children for the home button.
            for (int i = 0; i < 5; i++) Obj("Counter", homeButton.storeCount);
        });
    }

    /// <summary>
    /// Waits 0.4 s after opening the banner and 0.6 s after choosing a tank. These are the same
    /// waits the tally test uses before it checks the tank.
    /// </summary>
    void EnterTank(int tank)
    {
        Assert.True(Host.Tap(tanksButton));
        Host.Advance(0.4f);
        Assert.True(Host.Tap(tankButtons[tank]));
        Host.Advance(0.6f);
    }

    /// <summary>
    /// Marks fish 135, 140, 202, 150 and 194 out of 206 entries. These give the per-tank tallies 3,
    /// 1, 0 and 1 that the next test expects.
    /// </summary>
    static string TankCatch() { return Catalog.Numbers(206, (135, '1'), (140, '3'), (202, '1'), (150, '2'), (194, '1')); }

    [Fact]
    public void MoreTanksCountsTheCatchEnteringFillsTheTankAndTheButtonReturns()
    {
        // NewFish set to 140 should light tag 0's New marker. Entering tank 0 should then clear
        // NewFish to 0.
        EncryptedPlayerPrefs.SetInt("NewFish", 140);
        TanksScene(TankCatch());
        Assert.True(Host.Tap(tanksButton));
        Host.Advance(0.4f);
        Assert.True(tanksHolder.activeSelf);
        // Each tally is shown out of 16, which equals each tank's 15 fish slots plus its Legendary
        // object.
        Assert.Equal(new[] { "3/16", "1/16", "0/16", "1/16" }, tags.Select(t => t.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text));
        Assert.True(tags[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(scroll.enabled);

        // A non-zero scroll position, so the assertion below shows that entering a tank resets it
        // to 0.
        scroll.fPosy = 4;
        Assert.True(Host.Tap(tankButtons[0]));
        Host.Advance(0.6f);
        Assert.True(TanksButton.isTank);
        Assert.True(tanks[0].activeSelf);
        Assert.False(bg.activeSelf);
        Assert.False(fishes.activeSelf);
        Assert.False(tanksHolder.activeSelf);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("NewFish"));
        Assert.Equal(0f, scroll.fPosy);
        Transform swimmers = tanks[0].transform.GetChild(1);
        // Tank 0 fills its first two slots with fish 135 and 140, leaves slot 2 off, and turns on
        // the Legendary object at index 15.
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(j => swimmers.GetChild(j).gameObject.activeSelf));
        Assert.True(swimmers.GetChild(15).gameObject.activeSelf);
        Assert.Equal(135, swimmers.GetChild(0).GetComponent<FishBehaviour>().id);
        Assert.Equal(140, swimmers.GetChild(1).GetComponent<FishBehaviour>().id);
        Assert.Equal(-0.5f, swimmers.GetChild(0).localScale.x);
        Assert.Equal(0.8f, swimmers.GetChild(1).localScale.x);
        // The path is Move, Puppet, then the first Part. Its renderer slot is renamed after the
        // fish it now draws.
        Assert.Equal("F140Body", swimmers.GetChild(1).GetChild(0).GetChild(0).GetChild(0).name);

        // The same tanks button acts as a back button while isTank is set, and undoes each change
        // made on entry.
        Assert.True(Host.Tap(tanksButton));
        Host.Advance(0.6f);
        Assert.False(TanksButton.isTank);
        Assert.False(tanks[0].activeSelf);
        Assert.True(bg.activeSelf);
        Assert.True(fishes.activeSelf);
        Assert.True(scroll.enabled);
    }

    [Fact]
    public void HomeFromATankHidesItAndShowsTheMainMenu()
    {
        TanksScene(TankCatch());
        EnterTank(1);
        // Fish 150 is the only tank-1 catch, so it fills slot 0.
        Assert.Equal(150, tanks[1].transform.GetChild(1).GetChild(0).GetComponent<FishBehaviour>().id);
        Assert.True(Host.Tap(home));
        // The home transition is given 0.8 s, longer than the tank transitions, before its result
        // is checked.
        Host.Advance(0.8f);
        Assert.False(TanksButton.isTank);
        Assert.False(tanks[1].activeSelf);
        Assert.False(bg.activeSelf);
        Assert.True(mainMenu.activeSelf);
        Assert.False(ui.activeSelf);
    }

    GameObject inventory, collectionHolder, descHolder, puppetParent, leftColl, rightColl, leftDesc, rightDesc, closeDesc, dots, commons, legends;
    EasyFontTextMesh nameText;
    SpriteRenderer climate;
    Transform stars;
    /// <summary>
    /// Three distinct sprites, compared by reference. Fish 3 must get climates[0] and fish 20 must
    /// get climates[2].
    /// </summary>
    Sprite[] climates = { new Sprite(), new Sprite(), new Sprite() };

    /// <summary>30 common fish (two pages of 15), then the legendary pages of 7 and 4.</summary>
    void CollectionScene()
    {
        // 41 entries, with fish 3, 20, 22 and 30 marked. Fish 30 is the first legendary after the
        // 30 commons.
        EncryptedPlayerPrefs.SetString("FishNumbers", Catalog.Numbers(41, (3, '2'), (20, '3'), (22, '1'), (30, '1')));
        Host.Load(() =>
        {
            Aquarium();
            Catalog.Logic(30);
            collectionHolder = Obj("CollectionHolder", null, false);
            GameObject banner = Obj("CollectionBanner", collectionHolder, true, typeof(Animator));
            var close = Tap<CancelFishCollection>("Close", banner, true);
            GameObject arrows = Obj("Arrows", banner);
            dots = Obj("Dots", banner);
            commons = Obj("Commons", banner);
            legends = Obj("Legendaries", banner);
            GameObject legends2 = Obj("Legendaries2", banner);
            // One dot for each of the four pages: common pages 0 and 1, and legendary pages 2 and
            // 3.
            Children(dots, 4, i => Obj("Dot", dots, true, typeof(SpriteRenderer)));
            foreach (bool right in new[] { false, true })
            {
                var a = Add<ArrowsFishCollection>(right ? "Right" : "Left", arrows, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioFromAnim));
                a.leftRight = right; a.circlePages = dots; a.commonFishesButtons = commons;
                a.legendaryFishesButtons = legends; a.legendaryFishesButtons2 = legends2;
            }
            // Left is child 0 and Right is child 1, matching the order of the loop above.
            leftColl = arrows.transform.GetChild(0).gameObject;
            rightColl = arrows.transform.GetChild(1).gameObject;

            descHolder = Obj("DescriptionHolder", null, false);
            GameObject desc = Obj("DescriptionBanner", descHolder, true, typeof(Animator));
            var cancel = Tap<CancelFishDescription>("Close", desc, true);
            closeDesc = cancel.gameObject;
            GameObject descArrows = Obj("Arrows", desc);
            puppetParent = Obj("PuppetParent", desc);
            GameObject info = Obj("Info", desc);
            climate = Add<SpriteRenderer>("Climate", info);
            nameText = Add<EasyFontTextMesh>("Name", info);
            var description = Add<EasyFontTextMesh>("Description", info);
            stars = Obj("Stars", desc).transform;
            for (int i = 0; i < 3; i++) Obj("Star", stars.gameObject, true, typeof(SpriteRenderer));
            foreach (bool right in new[] { false, true })
            {
                var a = Add<ArrowsFishDescription>(right ? "Right" : "Left", descArrows, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioFromAnim));
                a.leftRight = right; a.puppetFishParent = puppetParent; a.commonFishesButtons = commons; a.legendaryFishesButtons = legends;
                // Every description arrow points at the left collection arrow and shares the
                // collection's dots and tile holders. Stepping between fish can therefore turn the
                // collection page as well.
                a.legendaryFishesButtons2 = legends2; a.stars = stars.gameObject; a.circlePages = dots; a.arrowCollection = leftColl.GetComponent<ArrowsFishCollection>();
                a.cancelFishDescription = cancel; a.typeFishImage = climate; a.nameFish = nameText; a.descriptionFish = description;
                a.poings = new Animator[0]; a.climateSprites = climates;
            }
            leftDesc = descArrows.transform.GetChild(0).gameObject;
            rightDesc = descArrows.transform.GetChild(1).gameObject;

            // The 15 common tiles are reused for both common pages. On page 1, tile i shows fish
            // 15 + i, so tile 3 shows fish 18 and tile 5 shows fish 20. Each tile has Frame as
            // child 0 and Puppet as child 1, and Puppet is active only for caught fish.
            foreach (var (holder, count, name) in new[] { (commons, 15, "Tile"), (legends, 7, "Leg1"), (legends2, 4, "Leg2") })
                for (int i = 0; i < count; i++)
                {
                    var tile = Add<FishButton>(name, holder, typeof(BoxCollider2D), typeof(Animator), typeof(AudioFromAnim));
                    Obj("Frame", tile.gameObject);
                    GameObject slots = Obj("Parts", Obj("Puppet", tile.gameObject, true, typeof(Animator)), true, typeof(Animator));
                    for (int k = 0; k < 3; k++) Obj("Part", slots, true, typeof(SpriteRenderer));
                    tile.fishDescriptionBanner = desc; tile.fishCollectorBanner = banner; tile.arrowsFishDescription = descArrows;
                    tile.puppetFishParent = puppetParent; tile.cancelFishDescription = cancel; tile.typeFishImage = climate;
                    tile.nameFish = nameText; tile.descriptionFish = description; tile.fadeFishDescription = fade; tile.climateSprites = climates;
                }

            cancel.fishCollectionBanner = banner; cancel.commonFishesButtons = commons; cancel.legendaryFishesButtons = legends;
            cancel.legendaryFishesButtons2 = legends2; cancel.arrowsFishCollection = arrows; cancel.puppetFishParent = puppetParent; cancel.fadeFishDescription = fade;
            close.backGrounds = backgrounds.transform; close.aquarium = ui; close.touchParticles = touchParticles; close.fishDescriptionBanner = desc;
            close.fadeFishColllection = fade; close.aquariumFishesParent = fishes.transform; close.bakuLeech = fade;
            var open = Tap<FishInventory>("Collection", ui);
            inventory = open.gameObject;
            open.fishCollectionBanner = banner; open.arrowsFishCollection = arrows; open.touchParticles = touchParticles; open.aquariumScroll = scroll;
            open.fadeFishCollection = fade; open.aquariumFishesParent = fishes.transform; open.backGrounds = backgrounds.transform; open.bakuLeech = fade;
        });
        // Every collection test starts with the collection already open after 0.4 s.
        Assert.True(Host.Tap(inventory));
        Host.Advance(0.4f);
    }

    GameObject Tile(int i) { return commons.transform.GetChild(i).gameObject; }
    /// <summary>
    /// True only when both the renderer and the collider are enabled.
    /// </summary>
    static bool Shown(GameObject arrow) { return arrow.GetComponent<SpriteRenderer>().enabled && arrow.GetComponent<BoxCollider2D>().enabled; }
    /// <summary>
    /// Counts the stars whose alpha is exactly 1.
    /// </summary>
    int Lit() { return stars.Cast<Transform>().Count(s => s.GetComponent<SpriteRenderer>().color.a == 1f); }
    /// <summary>
    /// Name of the first part slot of the puppet copy placed under puppetParent.
    /// </summary>
    string Shown() { return puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).name; }

    [Fact]
    public void TheFishCollectionDescribesACaughtFishStepsAcrossPagesAndClosePutsItBack()
    {
        CollectionScene();
        Assert.True(collectionHolder.activeSelf);
        // On page 0, tile 3 is fish 3, which is caught, so its puppet child is active. Tile 4 is
        // fish 4, which is not caught.
        Assert.Equal(3, Tile(3).GetComponent<FishButton>().fishNumber);
        Assert.True(Tile(3).transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Tile(4).transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Shown(leftColl));
        Assert.True(Shown(rightColl));

        // Tapping an uncaught fish must not open the description.
        Assert.True(Host.Tap(Tile(4)));
        Host.Advance(0.4f);
        Assert.False(descHolder.activeSelf);

        Assert.True(Host.Tap(Tile(3)));
        Host.Advance(0.4f);
        Assert.True(descHolder.activeSelf);
        Assert.Equal(LocalizationText.GetText("FishName3"), nameText.Text);
        Assert.Same(climates[0], climate.sprite);
        // Fish 3, marked '2', lights 2 stars. Fish 20, marked '3', lights 3.
        Assert.Equal(2, Lit());
        Assert.Equal("F3Body", Shown());
        Assert.False(Shown(leftDesc));
        Assert.True(Shown(rightDesc));

        // The right arrow skips from fish 3 to the next caught fish, 20. It crosses into page 1,
        // so the collection page moves to section 1 and both arrows show.
        Assert.True(Host.Tap(rightDesc));
        Host.Frame();
        Assert.Equal(1, ArrowsFishCollection.pagesSection);
        Assert.Equal(20, ArrowsFishDescription.currentFish);
        Assert.Equal("F20Body", Shown());
        Assert.Equal(LocalizationText.GetText("FishName20"), nameText.Text);
        Assert.Same(climates[2], climate.sprite);
        Assert.Equal(3, Lit());
        Assert.True(Shown(leftDesc) && Shown(rightDesc));
        Assert.Equal("F18Body", Tile(3).transform.GetChild(1).GetChild(0).GetChild(0).name);

        // Going left returns to fish 3 on page 0, where the left arrow hides again.
        Assert.True(Host.Tap(leftDesc));
        Host.Frame();
        Assert.Equal((0, 3), (ArrowsFishCollection.pagesSection, ArrowsFishDescription.currentFish));
        Assert.Equal("F3Body", Shown());
        Assert.Equal(LocalizationText.GetText("FishName3"), nameText.Text);
        Assert.Equal(2, Lit());
        Assert.False(Shown(leftDesc));
        // This leaves the description on fish 20, so closing shows page 1.
        Assert.True(Host.Tap(rightDesc));
        Host.Frame();

        Assert.True(Host.Tap(closeDesc));
        Host.Advance(0.5f);
        Assert.False(descHolder.activeSelf);
        // Closing removes the puppet copy, leaves tile 5 showing fish 20, lights dot 1, and shows
        // the left arrow because page 1 is not the first page.
        Assert.Equal(0, puppetParent.transform.childCount);
        Assert.Equal("F20Body", Tile(5).transform.GetChild(1).GetChild(0).GetChild(0).name);
        Assert.Equal(20, Tile(5).GetComponent<FishButton>().fishNumber);
        Assert.Equal(1f, dots.transform.GetChild(1).GetComponent<SpriteRenderer>().color.a);
        Assert.True(Shown(leftColl));
        // Each name and description key from 0 to 194 must resolve to something other than the key
        // itself.
        foreach (string key in new[] { "FishName", "FishDescription" })
            for (int i = 0; i < 195; i++)
                Assert.NotEqual(key + i, LocalizationText.GetText(key + i));
    }

    [Fact]
    public void CollectionArrowsPageToTheLegendariesAndCloseGivesTheAquariumBack()
    {
        CollectionScene();
        // Two right taps with no time advanced move from page 0 to page 2, the first legendary
        // page.
        Assert.True(Host.Tap(rightColl));
        Assert.True(Host.Tap(rightColl));
        Assert.Equal(2, ArrowsFishCollection.pagesSection);
        Assert.False(commons.activeSelf);
        Assert.True(legends.activeSelf);
        // Legendary tile 0 is fish 30, which is caught. Tile 1 is fish 31, which is not.
        Assert.True(legends.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(legends.transform.GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.True(Shown(rightColl));
        // Page 3 is the last page, so the right arrow hides.
        Assert.True(Host.Tap(rightColl));
        Assert.False(Shown(rightColl));
        Assert.True(Shown(leftColl));

        // Child 0 of the banner is its Close button.
        Assert.True(Host.Tap(collectionHolder.transform.GetChild(0).GetChild(0).gameObject));
        Host.Advance(0.4f);
        Assert.False(collectionHolder.activeSelf);
        Assert.True(scroll.enabled);
        // Closing re-enables the aquarium fish's collider as well as the scroll.
        Assert.True(fishes.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void TheTreasureCollectionCountsTheFoundPagesAndCloses()
    {
        // Treasures 0, 2 and 19 are found out of 20, which produces "3/20".
        EncryptedPlayerPrefs.SetString("Treasures", Catalog.Numbers(20, (0, '1'), (2, '1'), (19, '1')));
        // A pending NewTreasure shows the badge. Opening the collection clears the pref and hides
        // the badge.
        EncryptedPlayerPrefs.SetInt("NewTreasure", 1);
        GameObject open = null, holder = null, grid = null, right = null;
        EasyFontTextMesh found = null;
        Host.Load(() =>
        {
            Aquarium();
            Catalog.Logic(0, 20);
            holder = Obj("TreasureHolder", null, false);
            GameObject banner = Obj("TreasureBanner", holder, true, typeof(Animator));
            var close = Tap<CancelTreasureCollection>("Close", banner, true);
            GameObject arrows = Obj("Arrows", banner);
            GameObject dots2 = Obj("Dots", banner);
            Children(dots2, 2, i => Obj("Dot", dots2, true, typeof(SpriteRenderer)));
            grid = Obj("Grid", banner);
            // 15 slots per page, so 20 treasures span two pages: 0 to 14, then 15 to 19.
            Children(grid, 15, i => Obj("Slot", grid, true, typeof(SpriteRenderer), typeof(Animator)));
            foreach (bool r in new[] { false, true })
            {
                var a = Add<ArrowsTreasure>(r ? "Right" : "Left", arrows, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioFromAnim));
                a.leftRight = r; a.treasureComponents = grid; a.circlePages = dots2;
            }
            right = arrows.transform.GetChild(1).gameObject;
            var button = Tap<TreasureCollection>("Treasures", ui);
            open = button.gameObject;
            Obj("Badge", open);
            found = Add<EasyFontTextMesh>("Found", banner);
            button.backgrounds = backgrounds; button.aquariumFishesParent = fishes; button.treasureCollectorBanner = banner; button.touchParticles = touchParticles;
            button.aquariumScroll = scroll; button.treasureCollectorText = found; button.fadeTreasureCollection = fade; button.bakuLeech = fade;
            close.aquarium = ui; close.aquariumScroll = scroll; close.touchParticles = touchParticles; close.fadeTreasureColllection = fade;
            close.aquariumFishesParent = fishes.transform; close.backGrounds = backgrounds.transform; close.bakuLeech = fade;
        });
        Assert.True(open.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Host.Tap(open));
        Host.Advance(0.4f);
        Assert.Equal("3/20", found.Text);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("NewTreasure"));
        Assert.False(open.transform.GetChild(0).gameObject.activeSelf);
        SpriteRenderer Slot(int i) => grid.transform.GetChild(i).GetComponent<SpriteRenderer>();
        // Unfound treasure 1 keeps its sprite but is tinted black. Found treasure 2 is white.
        Assert.Equal("T1", Slot(1).sprite.name);
        Assert.Equal(Color.black, Slot(1).color);
        Assert.Equal(Color.white, Slot(2).color);

        Assert.True(Host.Tap(right));
        // On page 2, slot i shows treasure 15 + i, so slot 4 is T19. Slot 5 would be treasure 20,
        // past the count, so it has no sprite, and the right arrow hides.
        Assert.Equal("T19", Slot(4).sprite.name);
        Assert.Equal(Color.white, Slot(4).color);
        Assert.Null(Slot(5).sprite);
        Assert.False(right.GetComponent<SpriteRenderer>().enabled);

        Assert.True(Host.Tap(holder.transform.GetChild(0).GetChild(0).gameObject));
        Host.Advance(0.4f);
        Assert.False(holder.activeSelf);
        Assert.True(scroll.enabled);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void PlayMiniGamesStartsTheChosenMiniGame(int n)
    {
        GameObject menu = null, play = null, bg3 = null, mountains = null;
        GameObject[] games = null;
        Host.Load(() =>
        {
            Aquarium();
            // Nine layers under the aquarium background. Layer 8 is the one that mini game 2
            // switches off.
            for (int i = 0; i < 9; i++) Obj("Layer", bg);
            menu = Obj("MiniGamesMenu");
            GameObject panel = Obj("Panel", menu, true, typeof(Animator));
            Obj("Close", panel, true, typeof(CircleCollider2D));
            var button = Tap<PlayMiniGames>("Play", panel);
            play = button.gameObject;
            Obj("Other", panel, true, typeof(BoxCollider2D));
            // Each game starts inactive, with child 0 Part and child 1 Start, and Start is also
            // inactive. Games 1 and 2 get their Start child turned on.
            games = Children(null, 3, i => Obj("MiniGame" + (i + 1), null, false));
            foreach (GameObject g in games) { Obj("Part", g); Obj("Start", g, false); }
            bg3 = Obj("BgMiniGame3", null, false);
            mountains = Obj("Mountains", null, false);
            button.miniGame = n; button.aquarium = ui; button.bgAquarium = bg; button.bgMiniGame3 = bg3; button.mountainsMiniGames = mountains;
            button.aquariumFishesParent = fishes; button.miniGame1Aquarium = games[0]; button.miniGame2Aquarium = games[1]; button.miniGame3Aquarium = games[2];
            button.aquariumScroll = scroll; button.fadeBlack = fade; button.fadeMiniGames = fade; button.deactivateComponents = new[] { touchParticles };
        });
        // Position 2 shows that games 1 and 2 reset the scroll to 0, while game 3 leaves it at 2.
        scroll.fPosy = 2;
        Assert.True(Host.Tap(play));
        Host.Advance(0.6f);

        Assert.Equal(new[] { n == 1, n == 2, n == 3 }, games.Select(g => g.activeSelf));
        Assert.False(menu.activeSelf);
        Assert.False(ui.activeSelf);
        Assert.False(fishes.activeSelf);
        // Games 1 and 2 keep the aquarium background and show the mountains. Game 3 swaps in
        // BgMiniGame3 and leaves the mountains off.
        Assert.Equal(n != 3, bg.activeSelf);
        Assert.Equal(n == 3, bg3.activeSelf);
        Assert.Equal(n != 3, mountains.activeSelf);
        Assert.Equal(n == 3 ? 2f : 0f, scroll.fPosy);
        if (n != 3) Assert.True(games[n - 1].transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(n != 2, bg.transform.GetChild(8).gameObject.activeSelf);
    }
}
