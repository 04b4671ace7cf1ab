/*
 * Runs one round of an endless-runner mini game: each time it is enabled it dresses the player
 * fish from stored data, plays a Ready/Go intro, then turns the mountain animation's progress into
 * a live score readout. EndGame and WinGame are started from outside; a balloon collision starts
 * EndGame. Both freeze the background, stop the score coroutine, then either show the results, pay
 * out coins and update stored records, or show the continue screen. The static fields are shared
 * with other scripts, so their values outlive any single instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AquariumGameLogic3 : MonoBehaviour
{
    /// <summary>
    /// Score in the units shown on screen; ScoreStart writes it each frame and the end coroutines
    /// turn it into coins and records.
    /// </summary>
    [HideInInspector]
    public float lapse;
    /// <summary>
    /// Static, so it is shared by every instance; OnEnable resets it to false each round.
    /// </summary>
    public static bool gameOver;
    /// <summary>
    /// Set to 3 in Start, which runs once per component, so re-enabling for a new round does not
    /// refill it; EndGame shows the final results once it is 0.
    /// </summary>
    public static int attempts;
    /// <summary>
    /// -1 makes BuildFish pick a random caught fish; any other value is used directly as an index
    /// into gameLogic.fishes.
    /// </summary>
    public static int fishSelected = -1;

    public GameLogic gameLogic;
    public GameObject homeButton;
    public GameObject mountainsRunner;
    public GameObject shineWater;
    public GameObject continueComponents;
    public GameObject endComponents;
    public FishGame3Aquarium fishRunner;
    public Animator coinJewelCount;
    public Animator readyGoText;
    public Animator scoreText;
    public Animator scoreNumberText;
    public Animator bgMountain1;
    public Animator bgMountain2;
    public Animator fadeBlack;

    /// <summary>
    /// Holds the running ScoreStart enumerator so the end coroutines can stop that exact instance;
    /// it is only assigned once the intro finishes.
    /// </summary>
    public IEnumerator scoreStart;

    /// <summary>
    /// Runs on each enable, so every round starts from a zero score, a rebuilt fish and the runner
    /// back at its start x.
    /// </summary>
    private void OnEnable()
    {
        lapse = 0;
        BuildFish();
        gameOver = false;
        fishRunner.transform.localPosition = new Vector3(-6.38f, 0, 0);
        scoreNumberText.GetComponent<EasyFontTextMesh>().Text = "0";
        StartCoroutine(ActivateMiniGame());
    }

    void Start()
    {
        attempts = 3;
    }

    /// <summary>
    /// Restarts the background and water animators that the end coroutines disabled, shows Ready
    /// for 1 s then Go for 0.8 s, then fades in the score and home button and only then starts
    /// scoring, so about 2.3 s pass before the score moves.
    /// </summary>
    IEnumerator ActivateMiniGame()
    {
        bgMountain1.enabled = true;
        bgMountain2.enabled = true;
        for (int i = 0; i < shineWater.transform.childCount; i++)
        {
            shineWater.transform.GetChild(i).GetComponent<Animator>().enabled = true;
        }
        yield return new WaitForSeconds(0.5f);
        readyGoText.enabled = true;
        readyGoText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ready");
        yield return new WaitForSeconds(1);
        readyGoText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Go");
        yield return new WaitForSeconds(0.8f);

        scoreText.SetBool("Fade", true);
        scoreNumberText.SetBool("Fade", true);

        homeButton.GetComponent<Animator>().SetBool("Fade", true);
        // The home button collider is turned on only here, after its fade-in starts, and every end
        // path turns it off again.
        homeButton.GetComponent<CircleCollider2D>().enabled = true;

        scoreStart = ScoreStart();
        StartCoroutine(scoreStart);
    }

    void BuildFish()
    {
        // Clears every part slot under the runner's first grandchild, so slots beyond the chosen
        // fish's part count stay blank instead of keeping the previous fish's sprites.
        for (int i = 0; i < fishRunner.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).name = "Part";
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).localScale = new Vector3(1, 1, 1);
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).localRotation = Quaternion.Euler(0, 0, 0);
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
        }

        int selectFish = 0;

        if (fishSelected == -1)
        {

            List<int> caughtFishes = new List<int>();
            char[] fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

            // Each character stands for the fish index at its position, and any character other
            // than '0' counts as caught; the last seven characters are not scanned.
            for (int i = 0; i < fishCapture.Length - 7; i++)
            {
                if (fishCapture[i] != '0')
                {
                    caughtFishes.Add(i);
                }
            }

            // Needs at least one caught fish in the scanned range: with none, Random.Range(0, 0)
            // returns 0 and indexing the empty list throws.
            selectFish = caughtFishes[UnityEngine.Random.Range(0, caughtFishes.Count)];


        }
        else
        {
            selectFish = fishSelected;
        }

        // Fills the first partName.Length slots; the fish's per-part arrays are read by the same
        // index, so they, and the slot count, must be at least that long.
        for (int i = 0; i < gameLogic.fishes[selectFish].partName.Length; i++)
        {
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).name = gameLogic.fishes[selectFish].partName[i];
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).localPosition = gameLogic.fishes[selectFish].assetsPositions[i];
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = gameLogic.fishes[selectFish].sprites[i]; ;
            // Adds 4 to each stored sort order, which keeps the parts' layering relative to one
            // another.
            fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = gameLogic.fishes[selectFish].sortLayer[i] + 4;

            // Only fish index 59 gets its fourth part enlarged to 1.204; the clearing loop reset
            // every slot to scale 1.
            if (selectFish == 59 && i == 3)
            {
                fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).localScale = new Vector3(1.204f, 1.204f, 1);
            }


            // Names containing Right follow isMirrored and names containing Left follow
            // isMirrored2; Right is tested first, so a name with both follows isMirrored, and
            // other parts keep the flipX false set by the clearing loop.
            if (gameLogic.fishes[selectFish].isMirrored && gameLogic.fishes[selectFish].partName[i].Contains("Right"))
            {
                fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = true;
            }
            else if (!gameLogic.fishes[selectFish].isMirrored && gameLogic.fishes[selectFish].partName[i].Contains("Right"))
            {
                fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
            }
            else if (gameLogic.fishes[selectFish].isMirrored2 && gameLogic.fishes[selectFish].partName[i].Contains("Left"))
            {
                fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = true;
            }
            else if (!gameLogic.fishes[selectFish].isMirrored2 && gameLogic.fishes[selectFish].partName[i].Contains("Left"))
            {
                fishRunner.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
            }

        }
        // Rebinds both animators after the part transforms changed, so they pick up the new
        // children and restart from their default state.
        fishRunner.transform.GetChild(0).GetComponent<Animator>().Rebind();
        fishRunner.transform.GetChild(0).GetChild(0).GetComponent<Animator>().Rebind();
        fishRunner.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each full loop of the mountain animator's current state adds 33 to the score, and the loop
    /// ends once the score reaches level × 200.
    /// </summary>
    public IEnumerator ScoreStart()
    {
        while (lapse < ((MountainMoveRunner.level) * 200))
        {
            yield return new WaitForEndOfFrame();
            // Recomputed rather than accumulated, so it follows the animation even when frames are
            // skipped; a normalizedTime of 2 gives 66.
            lapse = 33 * mountainsRunner.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;

            // Values below 10 use the "0" format so 8.25 shows as 8 rather than the 08 that "00"
            // would produce.
            if (lapse < 10)
            {
                scoreNumberText.GetComponent<EasyFontTextMesh>().Text = lapse.ToString("0");
            }
            else
            {
                scoreNumberText.GetComponent<EasyFontTextMesh>().Text = lapse.ToString("00");
            }
        }
    }

    public IEnumerator EndGame()
    {
        bgMountain1.enabled = false;
        bgMountain2.enabled = false;
        for (int i = 0; i < shineWater.transform.childCount; i++)
        {
            shineWater.transform.GetChild(i).GetComponent<Animator>().enabled = false;
        }
        // Final results when no attempts are left or on level 1; otherwise the continue screen is
        // shown.
        if (attempts == 0 || MountainMoveRunner.level == 1)
        {



            // Stops the score first so lapse is fixed for the coin and record math below; relies
            // on ActivateMiniGame having stored scoreStart.
            StopCoroutine(scoreStart);

            homeButton.GetComponent<CircleCollider2D>().enabled = false;
            homeButton.GetComponent<Animator>().SetBool("Fade", false);


            scoreText.SetBool("Fade", false);
            scoreNumberText.SetBool("Fade", false);
            mountainsRunner.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            mountainsRunner.transform.GetChild(1).GetComponent<Animator>().enabled = false;
            // Copies the on-screen text, so the results show the same rounded number the player
            // saw.
            endComponents.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text = "" + scoreNumberText.GetComponent<EasyFontTextMesh>().Text;
            yield return new WaitForSeconds(0.5f);
            endComponents.gameObject.SetActive(true);
            endComponents.transform.GetChild(6).GetComponent<Animator>().SetBool("Fade", true);

            yield return new WaitForSeconds(0.3f);

            // One coin per 10 points, rounded: a score of 66 gives 6.6, so 7 coins; a score under
            // 5 pays nothing.
            int coins = Mathf.RoundToInt(lapse / 10);
            if (coins >= 1)
            {
                CoinParticle.particlePosition = transform.position;
                coinJewelCount.SetBool("Enter", true);
                CoinParticle.direct = false;
                CoinParticle.CallNonStaticEmission(coins, 1);
                GetComponent<AudioFromAnim>().PlayAudioSFX(0);
                EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + coins);
            }




            // This check reads the stored record before the next block overwrites it, so the two
            // must stay in this order.
            if (lapse>EncryptedPlayerPrefs.GetInt("MaxScore3"))
            {
                endComponents.transform.GetChild(3).GetComponent<Animator>().SetBool("Fade", true);

            }

            if (lapse>EncryptedPlayerPrefs.GetInt("MaxScore3"))
            {
                // The float score is truncated when stored, so 66.9 is kept as 66.
                EncryptedPlayerPrefs.SetInt("MaxScore3", (int)lapse);

            }




            //LÓGICA DE LOS PASOS

            if (EncryptedPlayerPrefs.GetInt("ActualTask") >= 19 && EncryptedPlayerPrefs.GetInt("ActualTask") <= 21)
            {

                // While ActualTask is from 19 to 21 inclusive, the truncated score is taken off
                // the stored Steps and clamped at 0: 40 steps minus a score of 66 ends at 0.
                EncryptedPlayerPrefs.SetInt("Steps", EncryptedPlayerPrefs.GetInt("Steps") - (int)lapse);

                if (EncryptedPlayerPrefs.GetInt("Steps") <= 0)
                {
                    EncryptedPlayerPrefs.SetInt("Steps", 0);
                }
            }
            // Reveals the score label and value, then grows children 0 to 2 one after another, 0.1
            // s apart.
            endComponents.transform.GetChild(4).GetComponent<Animator>().SetBool("Fade", true);
            endComponents.transform.GetChild(5).GetComponent<Animator>().SetBool("Fade", true);
            yield return new WaitForSeconds(0.1f);

            endComponents.transform.GetChild(0).GetComponent<Animator>().SetBool("Grow", true);
            yield return new WaitForSeconds(0.1f);

            endComponents.transform.GetChild(1).GetComponent<Animator>().SetBool("Grow", true);
            yield return new WaitForSeconds(0.1f);

            endComponents.transform.GetChild(2).GetComponent<Animator>().SetBool("Grow", true);
            yield return new WaitForSeconds(0.1f);


            // The three button colliders are enabled last, after the staggered reveal has started.
            endComponents.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            endComponents.transform.GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
            endComponents.transform.GetChild(2).GetComponent<CircleCollider2D>().enabled = true;
        }
        else
        {
            // Same shutdown as the results path but with no coins, records or steps; the score
            // stays in lapse.
            StopCoroutine(scoreStart);

            homeButton.GetComponent<CircleCollider2D>().enabled = false;
            homeButton.GetComponent<Animator>().SetBool("Fade", false);

            scoreText.SetBool("Fade", false);
            scoreNumberText.SetBool("Fade", false);
            mountainsRunner.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            mountainsRunner.transform.GetChild(1).GetComponent<Animator>().enabled = false;
            yield return new WaitForSeconds(0.5f);
            continueComponents.gameObject.SetActive(true);

            continueComponents.transform.GetChild(4).GetComponent<Animator>().SetBool("Fade", true);

            yield return new WaitForSeconds(0.3f);
            continueComponents.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
            continueComponents.transform.GetChild(1).GetComponent<Animator>().SetBool("Fade", true);
            yield return new WaitForSeconds(0.1f);
            continueComponents.transform.GetChild(2).GetComponent<Animator>().SetBool("Grow", true);
            yield return new WaitForSeconds(0.1f);
            continueComponents.transform.GetChild(3).GetComponent<Animator>().SetBool("Grow", true);
            yield return new WaitForSeconds(0.1f);

            // Box colliders of children 2 and 3 are enabled last, after their grow animations
            // start.
            continueComponents.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
            continueComponents.transform.GetChild(3).GetComponent<BoxCollider2D>().enabled = true;

        }
    }

    /// <summary>
    /// Shuts the scene down like EndGame but always goes to the results screen with a fixed score
    /// of 1000.
    /// </summary>
    public IEnumerator WinGame()
    {
        bgMountain1.enabled = false;
        bgMountain2.enabled = false;
        for (int i = 0; i < shineWater.transform.childCount; i++)
        {
            shineWater.transform.GetChild(i).GetComponent<Animator>().enabled = false;
        }
        GetComponent<AudioFromAnim>().PlayAudioSFX(1);
        StopCoroutine(scoreStart);

        homeButton.GetComponent<CircleCollider2D>().enabled = false;
        homeButton.GetComponent<Animator>().SetBool("Fade", false);


        scoreText.SetBool("Fade", false);
        scoreNumberText.SetBool("Fade", false);
        mountainsRunner.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        mountainsRunner.transform.GetChild(1).GetComponent<Animator>().enabled = false;
        // The displayed score and stored record use the fixed 1000, while the coin payout below
        // still comes from lapse.
        endComponents.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text = "1000";
        yield return new WaitForSeconds(0.5f);
        endComponents.gameObject.SetActive(true);
        endComponents.transform.GetChild(6).GetComponent<Animator>().SetBool("Fade", true);

        yield return new WaitForSeconds(0.3f);

        int coins = Mathf.RoundToInt(lapse / 10);
        if (coins >= 1)
        {
            CoinParticle.particlePosition = transform.position;
            coinJewelCount.SetBool("Enter", true);
            CoinParticle.direct = false;
            CoinParticle.CallNonStaticEmission(coins, 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + coins);
        }




        // Checked before the write below so the record indicator appears only when 1000 beats the
        // old record.
        if (1000 > EncryptedPlayerPrefs.GetInt("MaxScore3"))
        {
            endComponents.transform.GetChild(3).GetComponent<Animator>().SetBool("Fade", true);

        }

        if (1000 > EncryptedPlayerPrefs.GetInt("MaxScore3"))
        {
            EncryptedPlayerPrefs.SetInt("MaxScore3", 1000);

        }

        endComponents.transform.GetChild(4).GetComponent<Animator>().SetBool("Fade", true);
        endComponents.transform.GetChild(5).GetComponent<Animator>().SetBool("Fade", true);
        yield return new WaitForSeconds(0.1f);

        endComponents.transform.GetChild(0).GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.1f);

        endComponents.transform.GetChild(1).GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.1f);

        endComponents.transform.GetChild(2).GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.1f);


        endComponents.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        endComponents.transform.GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
        endComponents.transform.GetChild(2).GetComponent<CircleCollider2D>().enabled = true;
    }

}
