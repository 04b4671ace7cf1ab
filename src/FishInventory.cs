/*
 * Opens the fish collection banner from the aquarium. A press shrinks the button and freezes the
 * aquarium scroll, the fish colliders and the touch particles. The release starts a coroutine that
 * also blocks input in whichever view is showing, the main aquarium or an extra tank, before the
 * banner grows in and its colliders come back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishInventory : MonoBehaviour {
    /// <summary>
    /// The banner root starts hidden, and only the coroutine shows it.
    /// </summary>
    void Awake(){
        fishCollectionBanner.transform.parent.gameObject.SetActive(false);
    }

    void Start(){
        originalSize = transform.localScale;
    }

    IEnumerator ActivateFishCollectorBanner() {
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>()) {
            col.enabled = false;
        }

        if (!TanksButton.isTank) {
            foreach (Collider2D col in aquariumFishesParent.transform.GetComponentsInChildren<Collider2D>()) {
                col.enabled = false;
            }
        } else {
            // Inside a tank, the tank's background is child 2 + currentTank of backGrounds, so
            // tank 0 is child 2. Its child 1 holds the colliders to block.
            bakuLeech.enabled = false;

            foreach (Collider2D col in backGrounds.transform.GetChild(2 + TanksButton.currentTank).GetChild(1).GetComponentsInChildren<Collider2D>()) {
                col.enabled = false;
            }
        }

        fishCollectionBanner.transform.parent.gameObject.SetActive(true);
        fadeFishCollection.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        fishCollectionBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in fishCollectionBanner.transform.GetComponentsInChildren<Collider2D>(true)) {
            col.enabled = true;
        }

        // The loop above has just re-enabled the left arrow's collider, and it is turned off again
        // here.
        arrowsFishCollection.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
    }

    void OnMouseDown(){
        transform.localScale *= 0.8f;

        aquariumScroll.enabled = false;

        for (int j = 0; j < aquariumFishesParent.transform.childCount; j++) {
            aquariumFishesParent.transform.GetChild(j).GetComponent<CircleCollider2D>().enabled = false;
        }

        touchParticles.SetActive(false);
    }

    void OnMouseUp() { 
        transform.localScale = originalSize;

        StartCoroutine (ActivateFishCollectorBanner ());
    }

    Vector3 originalSize;

    public GameObject fishCollectionBanner;

    public GameObject arrowsFishCollection;

    public GameObject touchParticles;
    public AquariumScroll aquariumScroll;

    public Animator fadeFishCollection;
    public Transform aquariumFishesParent;
    public Transform backGrounds;
    public Animator bakuLeech;
}
