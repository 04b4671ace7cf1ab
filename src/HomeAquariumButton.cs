/*
 * Returns from the aquarium to the main menu on a tap or, on Android and in the macOS editor, on
 * the Escape key. Both paths run ReturnMainMenu. It blocks input, points the coin and jewel
 * particles at the main-menu counters, fades to black, swaps the backgrounds, and finally hides
 * this button's own parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeAquariumButton : MonoBehaviour {
    void OnEnable() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) {
            InvokeRepeating ("BackAndroid", 0f, 0.02f);
        }
    }

    void Start(){
        originalSize = transform.localScale;
    }

    void BackAndroid(){
        // The key counts only while this button's collider is enabled. ReturnMainMenu turns that
        // collider off, so a second Escape during the fade does nothing.
        if(Input.GetKeyUp(KeyCode.Escape) && GetComponent<CircleCollider2D>().enabled){
            StartCoroutine(ReturnMainMenu());
		}
    }

    IEnumerator ReturnMainMenu() {
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.3f);

        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>()) {
            col.enabled = false;
        }

        coinParticles.Target = storeCount.transform.GetChild(3);
        jewelParticles.Target = storeCount.transform.GetChild(4);

        fadeBlack.SetBool("Fade", true);

        Camera.main.transform.GetChild(0).GetComponent<AudioReverbFilter>().enabled = false;
        Camera.main.transform.GetChild(0).GetComponent<AudioLowPassFilter>().enabled = false;

        yield return new WaitForSeconds(0.7f);

        // A tank background sits at child 2 + currentTank beside bGAquarium. It is hidden here,
        // and isTank is cleared so the other aquarium buttons no longer treat a tank as open.
        if(TanksButton.isTank){
            bGAquarium.transform.parent.GetChild(2 + TanksButton.currentTank).gameObject.SetActive(false);

            TanksButton.isTank = false;
        }

        bGAquarium.gameObject.SetActive(false);
        bGMainMenu.gameObject.SetActive(true);
        mainMenu.gameObject.SetActive(true);

        fadeBlack.SetBool("Fade", false);


		foreach (Collider2D col in mainMenu.transform.GetComponentsInChildren<Collider2D>()) {
			col.enabled = true;
		}

        // This runs last: deactivating the parent disables this object, which ends the coroutine
        // and, through OnDisable, stops the Escape polling.
        transform.parent.gameObject.SetActive(false);
    }
        
    void OnMouseDown(){
        aquariumScroll.enabled = false;

        transform.localScale *= 0.8f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;

        StartCoroutine (ReturnMainMenu ());
    }

    void OnDisable(){
        CancelInvoke("BackAndroid");
    }

    Vector3 originalSize;

    public GameObject bGMainMenu;
	public GameObject bGAquarium;
	public GameObject mainMenu;
    public AquariumScroll aquariumScroll;
    public Animator fadeBlack;
    public GameObject storeCount;
    public CoinParticle coinParticles;
    public CoinParticle jewelParticles;
}
