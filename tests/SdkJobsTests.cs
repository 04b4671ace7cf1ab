/*
 * Builds small scenes with TestScene helpers inside Host.Load, then drives them with touches, taps
 * and key-ups and checks particle counts, collider flags, animator bools, sort orders and label
 * sizes. The constructor calls TestScene.Fresh, so the mainMenu and fade fields are only set once
 * a test calls Menu inside its load. Panel and Prompt build the object trees that the close
 * scripts are wired to. Colliders, AssertClosed and Orders read back the state those scripts are
 * expected to leave once 0.4 seconds have been advanced.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>Jobs on the touch and text stand-ins: aquarium bubbles, the closes of the food-fish, next-update,
/// power-ups and tips panels, and the need-gems prompt's No.</summary>
public class SdkJobsTests
{
    /// <summary>
    /// Set by Menu. Its three MenuButton children start with disabled colliders, so AssertClosed
    /// can see that closing a panel turned every one back on.
    /// </summary>
    GameObject mainMenu;
    /// <summary>
    /// Set by Menu with its Fade bool raised, and shared by every panel a test wires it to. Closing
    /// is expected to clear the bool.
    /// </summary>
    Animator fade;

    public SdkJobsTests()
    {
        // xUnit builds a new instance for each test method, so every test starts from a freshly
        // reset scene.
        TestScene.Fresh();
    }

    // The main menu behind a panel, its input off while the panel is up.
    void Menu()
    {
        MainCamera().transform.position = new Vector3(0, 0, -10);
        // The Fade bool is raised at once, as if a panel had already darkened the menu behind it.
        fade = Obj("Fade", null, true, typeof(Animator)).GetComponent<Animator>();
        fade.SetBool("Fade", true);
        mainMenu = Obj("MainMenu");
        // Three buttons with disabled colliders model a menu whose input is off while a panel is
        // up.
        for (int i = 0; i < 3; i++) Obj("MenuButton" + i, mainMenu, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
    }

    // holder > panel (grown, with text labels) > close button.
    static GameObject Panel(string name, int labels, System.Type closeScript, bool active = true)
    {
        // The holder is the panel's parent, and AssertClosed checks that it goes inactive. Passing
        // active as false lets the tips test start with the panel hidden.
        GameObject holder = Obj(name + "Holder", null, active);
        GameObject panel = Obj(name, holder, true, typeof(Animator));
        panel.GetComponent<Animator>().SetBool("Grow", true);
        // Labels are added before the close button, so GetChild(n) on the panel reaches Label n.
        // With 2 labels, GetChild(1) is the second label and the close button is child 2.
        for (int i = 0; i < labels; i++) Obj("Label" + i, panel, true, typeof(EasyFontTextMesh));
        // Tests keep the returned close object and reach the panel through its parent and the
        // holder through the panel's parent.
        return Button("Close", panel, closeScript, true);
    }

    static bool[] Colliders(GameObject root)
    {
        // Passing true includes inactive children, and the flags come back in hierarchy order. A
        // test can therefore compare exact sequences, such as { false, true } for an On then Off
        // pair.
        return root.GetComponentsInChildren<Collider2D>(true).Select(c => c.enabled).ToArray();
    }

    void AssertClosed(GameObject close)
    {
        // Menu must have run first, because the fade and mainMenu fields are read here.
        Transform panel = close.transform.parent;
        Assert.False(panel.parent.gameObject.activeSelf);
        Assert.False(panel.GetComponent<Animator>().GetBool("Grow"));
        Assert.False(fade.GetBool("Fade"));
        Assert.All(Colliders(mainMenu), Assert.True);
    }

    [Fact]
    public void TouchOnAFishEmitsBubblesThereAndATouchElsewhereDoesNot()
    {
        GameObject fish = null, rock = null;
        ParticleSystem bubbles = null, touches = null;
        Host.Load(() =>
        {
            MainCamera().transform.position = new Vector3(0, 0, -10);
            fish = Obj("Fish7", null, true, typeof(CircleCollider2D));
            rock = Obj("Rock", null, true, typeof(BoxCollider2D));
            bubbles = Obj("Bubbles", null, true, typeof(ParticleSystem), typeof(BubbleAquarium)).GetComponent<ParticleSystem>();
            touches = Obj("Touches", null, true, typeof(ParticleSystem), typeof(ParticlesAquarium)).GetComponent<ParticleSystem>();
        });

        // A touch on a collider that is not the fish leaves both particle systems at zero.
        StandInTouch.Touch(rock, new Vector3(-3, 2, 0));
        Assert.Equal(0, bubbles.particleCount);
        Assert.Equal(0, touches.particleCount);

        // A touch that hits nothing emits one touch particle at the touch point and no bubbles.
        StandInTouch.Touch(null, new Vector3(4, -1, 0));
        Assert.Equal(0, bubbles.particleCount);
        Assert.Equal(1, touches.particleCount);
        Assert.Equal(new Vector3(4, -1, 0), touches.transform.position);

        // A hit on the fish emits 10 bubbles where it was touched. The touch system also emits
        // there, taking its count from 1 to 2.
        StandInTouch.Touch(fish, new Vector3(2, 1, 0));
        Assert.Equal(10, bubbles.particleCount);
        Assert.Equal(new Vector3(2, 1, 0), bubbles.transform.position);
        Assert.Equal(2, touches.particleCount);
        Assert.Equal(new Vector3(2, 1, 0), touches.transform.position);
    }

    [Fact]
    public void HiddenBubbleEmittersStopListening()
    {
        GameObject fish = null, bubbles = null, touches = null;
        Host.Load(() =>
        {
            MainCamera();
            fish = Obj("Fish1", null, true, typeof(CircleCollider2D));
            bubbles = Obj("Bubbles", null, true, typeof(ParticleSystem), typeof(BubbleAquarium));
            touches = Obj("Touches", null, true, typeof(ParticleSystem), typeof(ParticlesAquarium));
        });
        // The component is taken before its object is destroyed, so its count can still be read
        // after the touch.
        ParticleSystem touchParticles = touches.GetComponent<ParticleSystem>();
        // One emitter is deactivated and the other destroyed. The test then expects neither of
        // them to react to the touch.
        bubbles.SetActive(false);
        Object.Destroy(touches);
        // Unity carries out Destroy at the end of a frame, so a frame runs before the touch.
        Host.Frame();

        StandInTouch.Touch(fish, Vector3.zero);

        Assert.Equal(0, bubbles.GetComponent<ParticleSystem>().particleCount);
        Assert.Equal(0, touchParticles.particleCount);
    }

    [Fact]
    public void FoodFishPanelClosesAndGivesInputBack()
    {
        GameObject close = null;
        Host.Load(() =>
        {
            Menu();
            close = Panel("FoodFish", 2, typeof(CancelFoodFish));
            var cancel = close.GetComponent<CancelFoodFish>();
            cancel.mainMenu = mainMenu;
            cancel.fadeFoodFish = fade;
        });
        // With no language saved, the second label gets size 1.09. The theory below checks other
        // language values.
        Assert.Equal(1.09f, close.transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size);

        // The first tap is expected to be handled and an immediate second one refused, so the
        // close runs once.
        Assert.True(Host.Tap(close));
        Assert.False(Host.Tap(close));
        // Advancing 0.4 seconds lets the timed part of the close run before AssertClosed checks
        // the result.
        Host.Advance(0.4f);

        AssertClosed(close);
    }

    [Theory]
    [InlineData(9, 0.7f)]
    [InlineData(10, 1f)]
    public void FoodFishLabelFitsLongLanguages(int language, float size)
    {
        // The language is saved before Load, so it is already set when the scene is built.
        // Language 9 shrinks the second label to 0.7, and language 10 gives it 1.
        PlayerPrefs.SetInt("language", language);
        GameObject close = null;
        Host.Load(() =>
        {
            Menu();
            close = Panel("FoodFish", 2, typeof(CancelFoodFish));
        });
        Assert.Equal(size, close.transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size);
    }

    [Fact]
    public void NextUpdatePanelClosesAndGivesInputBack()
    {
        GameObject close = null;
        BoxCollider2D facebook = null;
        SpriteRenderer plus = null;
        Host.Load(() =>
        {
            Menu();
            close = Panel("NextUpdate", 3, typeof(CancelNextUpdate));
            // The Facebook collider sits inside the panel and starts enabled. The close is
            // expected to turn it off.
            facebook = Obj("Facebook", close.transform.parent.gameObject, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            plus = Obj("Plus", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // Plus starts hidden, and closing the panel is expected to show it.
            plus.enabled = false;
            var cancel = close.GetComponent<CancelNextUpdate>();
            cancel.mainMenu = mainMenu;
            cancel.facebookButton = facebook;
            cancel.plusStore = plus;
            cancel.fadeNextUpdate = fade;
        });
        // With 3 labels, the third label (child 2) is expected at size 0.95.
        Assert.Equal(0.95f, close.transform.parent.GetChild(2).GetComponent<EasyFontTextMesh>().Size);

        Host.Tap(close);
        Host.Advance(0.4f);

        AssertClosed(close);
        Assert.False(facebook.enabled);
        Assert.True(plus.enabled);
    }

    [Fact]
    public void PowerUpsBannerClosesOnTheBackKeyAndGivesInputBack()
    {
        GameObject close = null;
        SpriteRenderer plus = null;
        Host.Load(() =>
        {
            Menu();
            close = Panel("PowerUps", 0, typeof(CancelPowerupsBanner));
            // A Buy collider inside the panel lets the test see that the back key turns off every
            // collider in the panel at once, before any time passes.
            Obj("Buy", close.transform.parent.gameObject, true, typeof(BoxCollider2D));
            plus = Obj("Plus", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            plus.enabled = false;
            var cancel = close.GetComponent<CancelPowerupsBanner>();
            cancel.mainMenu = mainMenu;
            cancel.spritePlus = plus;
            cancel.fadePowerups = fade;
        });

        // The escape key-up acts as the back key. The default platform here lets it close the
        // banner, while the next test switches the platform.
        Host.KeyUp(KeyCode.Escape);
        Assert.All(Colliders(close.transform.parent.gameObject), Assert.False);
        Host.Advance(0.4f);

        AssertClosed(close);
        Assert.True(plus.enabled);
    }

    [Fact]
    public void BackKeyIsIgnoredOffAndroid()
    {
        // On IPhonePlayer the test expects the back key to do nothing. The holder stays active and
        // the close collider stays on.
        Application.platform = RuntimePlatform.IPhonePlayer;
        GameObject close = null;
        Host.Load(() =>
        {
            Menu();
            close = Panel("PowerUps", 0, typeof(CancelPowerupsBanner));
            close.GetComponent<CancelPowerupsBanner>().mainMenu = mainMenu;
            close.GetComponent<CancelPowerupsBanner>().fadePowerups = fade;
        });

        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.4f);

        Assert.True(close.transform.parent.parent.gameObject.activeSelf);
        Assert.True(close.GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void TipsOpenFromSettingsThenCloseAndGiveTheSettingsBack()
    {
        GameObject settings = null, tipsButton = null, close = null, music = null, sfx = null;
        InputField code = null;
        // Saved music on and SFX off decide which toggle collider each group gets back. Music ends
        // as { false, true } and SFX as the reverse.
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("SFX", 0);
        Host.Load(() =>
        {
            Menu();
            settings = Obj("Settings");
            tipsButton = Button("Tips", settings, typeof(TipsSecret));
            music = Obj("Music", settings);
            sfx = Obj("SFX", settings);
            foreach (GameObject toggle in new[] { music, sfx })
            {
                Obj("On", toggle, true, typeof(BoxCollider2D));
                Obj("Off", toggle, true, typeof(BoxCollider2D));
            }
            // The tips panel starts hidden, with its close collider and code field off, as it
            // would be before the tips button opens it.
            close = Panel("Tips", 4, typeof(CancelTips), false);
            close.GetComponent<CircleCollider2D>().enabled = false;
            code = Obj("Code", close.transform.parent.gameObject, true, typeof(InputField)).GetComponent<InputField>();
            code.interactable = false;
            var open = tipsButton.GetComponent<TipsSecret>();
            open.tipsBanner = close.transform.parent.gameObject;
            open.secretCode = code;
            open.fadeTips = fade;
            var cancel = close.GetComponent<CancelTips>();
            cancel.settingsBanner = settings;
            cancel.musicTexts = music;
            cancel.sfxTexts = sfx;
            cancel.secretCodes = code;
            cancel.fadeTips = fade;
        });
        // The fade bool is cleared after Load, so the test can see that opening tips raises it
        // again.
        fade.SetBool("Fade", false);

        Host.Tap(tipsButton);
        Host.Advance(0.4f);
        Assert.True(fade.GetBool("Fade"));
        Assert.True(close.transform.parent.parent.gameObject.activeSelf);
        Assert.True(close.transform.parent.GetComponent<Animator>().GetBool("Grow"));
        Assert.True(code.interactable);
        // While tips is up, every collider under settings is off, including the tips button
        // itself.
        Assert.All(Colliders(settings), Assert.False);
        Assert.Equal(0.96f, close.transform.parent.GetChild(3).GetComponent<EasyFontTextMesh>().Size);

        // The close tap is expected to be handled. After 0.4 seconds, the panel, fade and code
        // field are off and the settings colliders are back on.
        Assert.True(Host.Tap(close));
        Host.Advance(0.4f);

        Assert.False(close.transform.parent.parent.gameObject.activeSelf);
        Assert.False(fade.GetBool("Fade"));
        Assert.False(code.interactable);
        Assert.True(tipsButton.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(new[] { false, true }, Colliders(music));
        Assert.Equal(new[] { true, false }, Colliders(sfx));
    }

    // The store with its input off under a need-gems and a need-coins prompt, raised 7 above their places.
    GameObject Prompt(int transactionNumber, out GameObject store, out GameObject needGems, out GameObject needCoins, out BoxCollider2D yes)
    {
        // C# lambdas cannot assign out parameters, so the lambda fills these locals and they are
        // copied out after Load.
        GameObject no = null, s = null, gems = null, coins = null;
        BoxCollider2D y = null;
        Host.Load(() =>
        {
            MainCamera();
            s = Obj("Store");
            // The two store packs start with disabled colliders, so a test can see the No path
            // turn them back on.
            for (int i = 0; i < 2; i++) Obj("Pack" + i, s, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
            gems = Obj("NeedGems", null, true, typeof(BoxCollider2D), typeof(SpriteRenderer));
            coins = Obj("NeedCoins", null, true, typeof(BoxCollider2D), typeof(SpriteRenderer));
            foreach (GameObject prompt in new[] { gems, coins })
            {
                prompt.GetComponent<BoxCollider2D>().enabled = false;
                // Each prompt's sprite starts at order 12 and its text at 13, which Orders reads
                // as { 12, 13 }.
                prompt.GetComponent<SpriteRenderer>().sortingOrder = 12;
                Obj("Text", prompt, true, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>().SortingLayerOrder = 13;
            }
            y = Obj("Yes", gems, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            no = Button("No", gems, typeof(NoTransaction));
            var cancel = no.GetComponent<NoTransaction>();
            // transactionNumber chooses which prompt is sent back. The tests below expect 1 to
            // move the gems prompt and 2 the coins prompt.
            cancel.transactionNumber = transactionNumber;
            cancel.storeBanner = s;
            cancel.needGems = gems;
            cancel.needCoins = coins;
            cancel.yesButton = y;
            // A single fade animator with its bool raised is the only entry in fadeObjects.
            cancel.fadeObjects = new[] { Obj("Fade", null, true, typeof(Animator)).GetComponent<Animator>() };
            cancel.fadeObjects[0].SetBool("Fade", true);
        });
        // The captured locals are copied into the out parameters here, after Load has filled them.
        store = s; needGems = gems; needCoins = coins; yes = y;
        return no;
    }

    static int[] Orders(GameObject prompt)
    {
        // Sprite orders come first, then text orders, so a prompt with one of each reads as {
        // sprite, text }.
        return prompt.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sortingOrder)
            .Concat(prompt.GetComponentsInChildren<EasyFontTextMesh>().Select(t => t.SortingLayerOrder)).ToArray();
    }

    [Fact]
    public void NeedGemsNoPutsThePromptBackUnderTheStore()
    {
        // Transaction 1 wires the No button to the gems prompt.
        GameObject no = Prompt(1, out GameObject store, out GameObject needGems, out GameObject needCoins, out BoxCollider2D yes);

        Host.Tap(no);
        Host.Advance(0.4f);

        // The gems prompt drops from { 12, 13 } to { 5, 6 }, and the coins prompt keeps its
        // orders.
        Assert.Equal(new[] { 5, 6 }, Orders(needGems));
        Assert.Equal(new[] { 12, 13 }, Orders(needCoins));
        Assert.All(Colliders(store), Assert.True);
        Assert.True(needGems.GetComponent<BoxCollider2D>().enabled);
        Assert.True(needCoins.GetComponent<BoxCollider2D>().enabled);
        // Yes and No are both turned off once the gems prompt is sent back.
        Assert.False(yes.enabled);
        Assert.False(no.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void BackKeyOnTheCoinsPromptSendsTheCoinsPromptBackOnce()
    {
        GameObject no = Prompt(2, out GameObject store, out GameObject needGems, out GameObject needCoins, out BoxCollider2D yes);

        // The back key is pressed twice, but the coins prompt is expected to drop only once, to {
        // 5, 6 } rather than lower. The gems prompt stays at { 12, 13 }.
        Host.KeyUp(KeyCode.Escape);
        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.4f);

        Assert.Equal(new[] { 5, 6 }, Orders(needCoins));
        Assert.Equal(new[] { 12, 13 }, Orders(needGems));
        Assert.All(Colliders(store), Assert.True);
    }
}
