using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Today's tile on the daily banner. Releasing it opens the confirm panel with the two
/// RewardButtons; RewardButton.DeactivateBanner closes it again.
/// </summary>
public class DayButton : MonoBehaviour
{
    Vector3 originalSize;
    public GameObject confirmDailyRewards, dailyRewardsBanner;
    public Animator fadeConfirmDailyRewards;

    void Start()
    {
        originalSize = transform.localScale;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        // Today's tile opens the confirm panel once; the banner's next opening sets it again.
        GetComponent<BoxCollider2D>().enabled = false;
        // confirmDailyRewards is the panel with the RewardButtons; its parent is the holder.
        confirmDailyRewards.transform.parent.gameObject.SetActive(true);
        fadeConfirmDailyRewards.SetBool("Fade", true);
        confirmDailyRewards.GetComponent<Animator>().SetBool("Grow", true);
        dailyRewardsBanner.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
        dailyRewardsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
    }
}
