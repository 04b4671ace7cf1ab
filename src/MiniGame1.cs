using UnityEngine;

/// <summary>
/// Mini game 1, parent of the hooked fish. The buoy's, the fish's and the cat's animation events
/// land here. While the fish is in its jump the player swipes, and the game runs slowed to
/// 0.25 x difficulty; the resume button restores that speed after a pause.
/// </summary>
public class MiniGame1 : MonoBehaviour
{
    /// <summary>
    /// Time.time when the game was last paused.
    /// </summary>
    public float timetoclick;
    public bool swipe;
    public int difficulty;

    public GameObject arrow;
    public Animator catAnimator;
    public Animator fishAnimator;

    public void CatArrow()
    {
        arrow.SetActive(true);
    }

    public void DissappearArrow()
    {
        arrow.SetActive(false);
    }

    public void CatJump()
    {
        catAnimator.SetTrigger("Jump");
    }

    public void CatCrash()
    {
        catAnimator.SetTrigger("Crash");
    }

    public void JumpAnimation()
    {
        fishAnimator.SetTrigger("Jump");
    }

    public void JumpStarted()
    {
        swipe = true;
        Time.timeScale = 0.25f * difficulty;
    }

    public void JumpEnded()
    {
        swipe = false;
        Time.timeScale = 1f;
    }
}
