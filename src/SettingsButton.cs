/*
 * Opens the settings banner from the main menu. Awake hides the banner's parent, a press shrinks
 * the button to 80%, and the release restores the scale and runs ActivateSettings. That coroutine
 * disables every main-menu collider, shows the banner with a fade, sound and grow animation, then
 * after 0.3 s enables the banner's colliders and sets the music and SFX toggles from the saved
 * preferences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsButton : MonoBehaviour {

    Vector3 originalSize;
    public GameObject mainMenu;
    public GameObject settingsBanner;
    public GameObject musicTexts;
    public GameObject sfxTexts;
    public Animator fadeSettings;

    // Use this for initialization
    void Awake ()
    {
        settingsBanner.transform.parent.gameObject.SetActive(false);
    }

    void Start () {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateSettings()
    {
        //Activar Banner
        foreach (Collider2D coll in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }
        settingsBanner.transform.parent.gameObject.SetActive(true);
        fadeSettings.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        settingsBanner.GetComponent<Animator>().SetBool("Grow", true);
        // The banner's colliders stay off for 0.3 s, so clicks during the grow animation are
        // ignored.
        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D coll in settingsBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = true;
        }
       
        // Each pair of child toggles is left with one collider enabled: a saved value of 1 enables
        // child 1, and 0 enables child 0. Any other value leaves both colliders as they were.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            musicTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("music") == 0)
        {
            musicTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            musicTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            sfxTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            sfxTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("SFX") == 0)
        {
            sfxTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            sfxTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
    }


    void OnMouseDown ()
    {
        transform.localScale *= 0.8f;
    }
    
    void OnMouseUp ()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateSettings());
    }
}
