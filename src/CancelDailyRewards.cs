/*
 * Closes the daily-reward banner when the player taps this button or, on Android and in the macOS
 * editor, presses the back key. Both paths run one coroutine that disables the button's circle
 * collider first, plays the closing animations, and then gives input back to the main menu before
 * hiding the banner's grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelDailyRewards : MonoBehaviour
{

    Vector3 originalSize;
    public GameObject mainMenu, dailyRewardBanner, confirmDailyReward;
    public SpriteRenderer storePlusImage;
    public Animator fadeDailyRewards;

    private void OnEnable()
    {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Input.GetKeyUp is checked by polling every 0.02 s rather than in Update, and
            // OnDisable cancels the polling.
            InvokeRepeating("BackAndroid", 0f, 0.02f);
        }
    }

    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }

    void BackAndroid()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) //Confirmation for android.
        {
            // The enabled collider works as an "already closing" flag, so repeated key presses do
            // not start the coroutine twice.
            if (GetComponent<CircleCollider2D>().enabled)
            {
                StartCoroutine(DeactivateBanner());
            }
        }
    }

    IEnumerator DeactivateBanner()
    {
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        fadeDailyRewards.SetBool("Fade", false);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        // The 0.3 s wait lets the fade and shrink animations play before the objects are switched
        // off.
        yield return new WaitForSeconds(0.3f);
        storePlusImage.enabled = true;
        foreach (Collider2D collider in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = true;
        }
        transform.parent.parent.gameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        // This restores the scale saved in Start, which undoes the 80% shrink applied on press.
        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
