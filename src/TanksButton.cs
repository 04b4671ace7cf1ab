/*
 * Switches between the main aquarium and the extra tanks. Outside a tank, a release opens the
 * more-tanks banner with each tank's caught count and a tag on the tank of the newest fish. Inside
 * a tank, a release fades back to the main aquarium. The static isTank and currentTank are read by
 * the other aquarium buttons, and currentTank indexes both tanks and the background child 2 +
 * currentTank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TanksButton : MonoBehaviour {
    void Start(){
        originalSize = transform.localScale;
    }

    IEnumerator ActivateBanner() {
        foreach (Collider2D col in aquarium.GetComponentsInChildren<Collider2D>()) {
            col.enabled = false;
        }

        foreach (Collider2D col in aquariumFishesParent.transform.GetComponentsInChildren<Collider2D>()) {
            col.enabled = false;
        }

        // Language 6 gets a smaller title size.
        if (PlayerPrefs.GetInt("language") == 6) {
            moreTanksText.Size = 0.7f;
        } else {
            moreTanksText.Size = 0.86f;
        }

        // Each tank holds 15 regular fish in a fixed index run plus one legend among the last four
        // characters, hence the /16 labels. Tank 1 counts 135 to 149 and Length - 4, and tank 4
        // counts 180 to 194 and Length - 1. The string must be longer than 194 characters.
        int tank1Caught = 0;
        int tank2Caught = 0;
        int tank3Caught = 0;
        int tank4Caught = 0;

        char[] fishCapture = EncryptedPlayerPrefs.GetString ("FishNumbers").ToCharArray ();

        for (int i = 135; i < 150; i++) {
            if (fishCapture [i] != '0') {
                 tank1Caught++;
            }
        }

        if (fishCapture[fishCapture.Length - 4] != '0') {
            tank1Caught++;
        }

        for (int i = 150; i < 165; i++) {
            if (fishCapture [i] != '0') {
                 tank2Caught++;
            }
        }

        if (fishCapture[fishCapture.Length - 3] != '0') {
            tank2Caught++;
        }

        for (int i = 165; i < 180; i++) {
            if (fishCapture [i] != '0') {
                 tank3Caught++;
            }
        }

        if (fishCapture[fishCapture.Length - 2] != '0') {
            tank3Caught++;
        }

        for (int i = 180; i < 195; i++) {
            if (fishCapture [i] != '0') {
                 tank4Caught++;
            }
        }

        if (fishCapture[fishCapture.Length - 1] != '0') {
            tank4Caught++;
        }

        botTag1.transform.GetChild(1).GetComponent<EasyFontTextMesh> ().Text = tank1Caught + "/16";
        botTag2.transform.GetChild(1).GetComponent<EasyFontTextMesh> ().Text = tank2Caught + "/16";
        botTag3.transform.GetChild(1).GetComponent<EasyFontTextMesh> ().Text = tank3Caught + "/16";
        botTag4.transform.GetChild(1).GetComponent<EasyFontTextMesh> ().Text = tank4Caught + "/16";

        aquariumScroll.enabled = false;
        touchAnimation.enabled = false;

        moreTanksBanner.transform.parent.gameObject.SetActive(true);
        fadeMoreTanks.SetBool("Fade", true);
        moreTanksBanner.GetComponent<Animator>().SetBool("Grow", true);

        // The NewFish value picks which tag lights: either one of four 15-wide bands counted back
        // from the fish list size, or an exact Count + 7 to Count + 10. With 195 fishes, 140 or
        // 202 marks tank 1, and any value from 180 up not matched earlier marks tank 4.
        if ((EncryptedPlayerPrefs.GetInt("NewFish") >= (GameLogic.Instance.fishes.Count - 60) 
             && EncryptedPlayerPrefs.GetInt("NewFish") < (GameLogic.Instance.fishes.Count - 45)) 
            || EncryptedPlayerPrefs.GetInt("NewFish") == (GameLogic.Instance.fishes.Count + 7)) {
            botTag1.transform.GetChild(0).gameObject.SetActive(true);
        } else if ((EncryptedPlayerPrefs.GetInt("NewFish") >= (GameLogic.Instance.fishes.Count - 45) 
                    && EncryptedPlayerPrefs.GetInt("NewFish") < (GameLogic.Instance.fishes.Count - 30)) 
                   || EncryptedPlayerPrefs.GetInt("NewFish") == (GameLogic.Instance.fishes.Count + 8)) {
            botTag2.transform.GetChild(0).gameObject.SetActive(true);
        } else if ((EncryptedPlayerPrefs.GetInt("NewFish") >= (GameLogic.Instance.fishes.Count - 30) 
                    && EncryptedPlayerPrefs.GetInt("NewFish") < (GameLogic.Instance.fishes.Count - 15)) 
                   || EncryptedPlayerPrefs.GetInt("NewFish") == (GameLogic.Instance.fishes.Count + 9)) {
            botTag3.transform.GetChild(0).gameObject.SetActive(true);
        } else if (EncryptedPlayerPrefs.GetInt("NewFish") >= (GameLogic.Instance.fishes.Count - 15) 
                   || EncryptedPlayerPrefs.GetInt("NewFish") == (GameLogic.Instance.fishes.Count + 10)) {
            botTag4.transform.GetChild(0).gameObject.SetActive(true);
        }

        // Banner colliders wait for the 0.3 s grow animation.
        yield return new WaitForSeconds(0.3f);
        moreTanksBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        moreTanksBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        moreTanksBanner.transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
        moreTanksBanner.transform.GetChild(3).GetComponent<BoxCollider2D>().enabled = true;
        moreTanksBanner.transform.GetChild(4).GetComponent<BoxCollider2D>().enabled = true;
    }

    IEnumerator DeActivateTank () {
        // isTank is cleared before the fade, so a tap during the half second already takes the
        // banner path.
        isTank = false;

        fadeBlack.SetBool ("Fade", true);

        yield return new WaitForSeconds (0.5f);

        // The swap happens while the screen is black. The fade is released and the tank hidden in
        // the same frame.
        fadeBlack.SetBool ("Fade", false);

        bGAquarium.gameObject.SetActive (true);
        tanks [currentTank].SetActive (false);

        aquariumFishesParent.SetActive (true);

        aquariumScroll.enabled = true;
        touchAnimation.enabled = true;

        foreach (Collider2D col in bGAquarium.GetComponentsInChildren<Collider2D>()) {
            col.enabled = true;
        }

        foreach (Collider2D col in aquariumFishesParent.GetComponentsInChildren<Collider2D>()) {
            col.enabled = true;
        }
    }

    void OnMouseDown(){
        transform.localScale *= 0.9f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        // isTank decides the direction: outside a tank the banner opens, and inside one the tank
        // closes.
        if(!isTank)
            StartCoroutine(ActivateBanner());
        else {
            StartCoroutine(DeActivateTank());
        }
    }

    Vector3 originalSize;

    public static bool isTank;
    public static int currentTank;

    public GameObject bGAquarium;
    public GameObject aquarium;
    public GameObject aquariumFishesParent;
    public GameObject moreTanksBanner;
    public GameObject botTag1;
    public GameObject botTag2;
    public GameObject botTag3;
    public GameObject botTag4;

    public AquariumScroll aquariumScroll;
    public EasyFontTextMesh moreTanksText;
    public ParticlesAquarium touchAnimation;
    public Animator fadeMoreTanks;
    public Animator fadeBlack;

    public GameObject[] tanks;
}
