using System.Collections;
using UnityEngine;

/// <summary>
/// Mini game 3's level driver, on the first mountain strip (its Animator plays "MoveMountains";
/// the second strip, its parent's child 1, runs half a loop behind). Each half loop of the strip
/// is a phase. A level ends when the score (33 a loop) reaches level * 200; level 5 is the last,
/// so the run is won at 1000.
/// </summary>
public class MountainMoveRunner : MonoBehaviour
{
    /// <summary>
    /// 1 to 5. At level 1 a crash ends the run without the continue offer; medals are given at 1,
    /// 3 and 5.
    /// </summary>
    public static int level;
    /// <summary>
    /// Half loops of the strip so far; a continue resumes from the start of its block of 12.
    /// </summary>
    public static int phase;

    public AquariumGameLogic3 gameLogic3;
    public FishGame3Aquarium fishRunner;

    /// <summary>
    /// Each run (the mini game root is switched on, or off and on by a retry) starts at level 1
    /// with both strips moving from their start.
    /// </summary>
    void OnEnable()
    {
        level = 1;
        phase = 0;
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().Play("MoveMountains", 0, 0);
        transform.parent.GetChild(1).GetComponent<Animator>().enabled = true;
        transform.parent.GetChild(1).GetComponent<Animator>().Play("MoveMountains", 0, 0.5f);
        StartCoroutine(RunLevels());
    }

    /// <summary>
    /// While the strip moves, follows its phase and ends the level once the score has reached the
    /// level's 200 points. A crash stops the strip (EndGame), so nothing changes until a continue
    /// moves it again.
    /// </summary>
    IEnumerator RunLevels()
    {
        while (true)
        {
            yield return null;
            if (!GetComponent<Animator>().enabled)
            {
                continue;
            }
            phase = Mathf.FloorToInt(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime * 2);
            if (gameLogic3.lapse >= level * 200)
            {
                if (level == 5)
                {
                    fishRunner.WinLevel();
                    gameLogic3.StartCoroutine(gameLogic3.WinGame());
                    yield break;
                }
                yield return StartCoroutine(ChangeLevel(false));
            }
        }
    }

    /// <summary>
    /// false: the level is done; the player is stopped, the next level starts and the score runs
    /// on to its new target. true: a continue (WatchAdContinue) repeats the current level; the
    /// player gets control back once the strip moves again.
    /// </summary>
    public IEnumerator ChangeLevel(bool continueLevel)
    {
        if (!continueLevel)
        {
            fishRunner.WinLevel();
            level++;
            // The score's loop ended at the old target, so a new one is started; it is kept in
            // scoreStart so EndGame, WinGame and a continue handle this one.
            gameLogic3.scoreStart = gameLogic3.ScoreStart();
            gameLogic3.StartCoroutine(gameLogic3.scoreStart);
        }
        else
        {
            yield return new WaitUntil(() => GetComponent<Animator>().enabled);
        }
        fishRunner.ActivatePlayer();
    }
}
