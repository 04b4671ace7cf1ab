/*
 * Opens the description banner for one collection tile, using the stored capture string, where
 * each character holds one fish's state and star digit and '0' means not caught. OnEnable works
 * out which character this tile stands for. A release reloads the string and, only for a caught
 * fish, runs ActivateDescription. That coroutine sets the arrows, the name and description text
 * and the star row, then moves this tile's fish puppet into the banner and raises its sorting
 * layers. Regular fish and the last totalLegendaries characters (legends) get different text keys,
 * sprites and puppet placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishButton : MonoBehaviour {
    /// <summary>
    /// Tiles whose name contains neither Leg1 nor Leg2 keep the fishNumber set on the component.
    /// </summary>
    void OnEnable() {
        EncryptedPlayerPrefs.Init();
        totalFishes = EncryptedPlayerPrefs.GetString("FishNumbers");
        fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        if (name.Contains("Leg1")) {
            // Leg1 tiles map onto the last 11 characters by sibling order. With a 206-character
            // string, sibling 0 becomes fish 195.
            fishNumber = totalFishes.Length - totalLegendaries + transform.GetSiblingIndex();
        } else if (name.Contains("Leg2")) {
            // Leg2 tiles start four characters from the end. With 206 characters, sibling 0 is
            // fish 202 and sibling 3 is fish 205.
            fishNumber = totalFishes.Length - 4 + transform.GetSiblingIndex();
        }
    }

    void Start(){
        originalSize = transform.localScale;
    }

    /// <summary>
    /// Collector banner colliders, including those on inactive objects, go off first so the list
    /// behind cannot be tapped while the description opens.
    /// </summary>
    IEnumerator ActivateDescription() {
        foreach (Collider2D col in fishCollectorBanner.GetComponentsInChildren<Collider2D>(true)) {
            col.enabled = false;
        }

        int count = 0;
        for (int i = 0; i < fishCapture.Length; i++) {
            if (fishCapture [i] != '0') {
                count++;
            }
        }

        // A description opens only for a caught fish, so a count of 1 means this fish is the only
        // catch and both arrows hide.
        if (count == 1) {
            arrowsFishDescription.transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
            arrowsFishDescription.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
        } else {
            int countBefore = 0;
            // countBefore becomes 1 if any earlier character is not '0', and the left arrow (child
            // 0) shows only then. countAfter below does the same with later characters for the
            // right arrow (child 1).
            for (int i = fishNumber - 1; i >= 0; i--) {
                if (fishCapture [i] != '0') {
                    countBefore = 1;
                }
            }

            if (countBefore == 1) {
                arrowsFishDescription.transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = true;
            } else {
                arrowsFishDescription.transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
            }

            int countAfter = 0;
            for (int i = fishNumber + 1; i < fishCapture.Length; i++) {
                if (fishCapture [i] != '0') {
                    countAfter = 1;
                }
            }

            if (countAfter == 1) {
                arrowsFishDescription.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = true;
            } else {
                arrowsFishDescription.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
            }
        }

        // Characters below Length - totalLegendaries are regular fish and index straight into
        // GameLogic's fish list and the FishName/FishDescription keys. climateNumber starts at 1,
        // hence the -1.
        if (fishNumber < totalFishes.Length - totalLegendaries) {
            typeFishImage.sprite = climateSprites [GameLogic.Instance.fishes [fishNumber].climateNumber - 1];
            nameFish.Text = LocalizationText.GetText("FishName" + fishNumber);
            descriptionFish.Text = LocalizationText.GetText("FishDescription" + fishNumber);
        } else {
            typeFishImage.sprite = climateSprites [0];
            // Legend keys count from 0 at the first legend. With 206 characters, fish 197 reads
            // LegendName2.
            nameFish.Text = LocalizationText.GetText("LegendName" + (fishNumber - (totalFishes.Length - totalLegendaries)));
            descriptionFish.Text = LocalizationText.GetText("LegendDescription" + (fishNumber - (totalFishes.Length - totalLegendaries)));
        }

        // Every star under child 4 is first dimmed to 30% alpha, so stars lit for an earlier fish
        // do not carry over.
        for (int i = 0; i < fishDescriptionBanner.transform.GetChild(4).childCount; i++) {
            fishDescriptionBanner.transform.GetChild (4).GetChild (i).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.3f);
        }

        // The digit in this fish's character lights that many stars from the left. A '3' sets
        // children 0, 1 and 2 to full alpha.
        if ((int)char.GetNumericValue (fishCapture [fishNumber])!= 0) {
            for (int i = 1; i <= (int)char.GetNumericValue (fishCapture [fishNumber]); i++) {
                fishDescriptionBanner.transform.GetChild (4).GetChild (i - 1).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
            }
        }
        
        ArrowsFishDescription.currentFish = fishNumber;

        fishDescriptionBanner.transform.parent.gameObject.SetActive(true);
        fadeFishDescription.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        fishDescriptionBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.05f);

        // The tile's second child is moved under puppetFishParent and then read back as that
        // parent's child 0, so the parent must hold no other child at this point.
        transform.GetChild(1).parent = puppetFishParent.transform;

        if (fishNumber < totalFishes.Length - totalLegendaries) {
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1.5f,1.5f,1);
            puppetFishParent.transform.GetChild(0).localPosition = Vector3.zero;
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = true;

        } else {
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1f,1f,1);
            puppetFishParent.transform.GetChild(0).GetChild(0).localScale = new Vector3(1f,1f,1);
            // By legend index: 0 sits at y 0.9, indexes 1, 2, 4 and 5 at 0.5, the last legend at
            // -0.2, and the rest at 0.4.
            if (fishNumber == totalFishes.Length - totalLegendaries) {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, 0.9f, 0);
            } else if (fishNumber == totalFishes.Length - (totalLegendaries - 1) 
                       || fishNumber == totalFishes.Length - (totalLegendaries - 2) 
                       || fishNumber == totalFishes.Length - (totalLegendaries - 4)
                       || fishNumber == totalFishes.Length - (totalLegendaries - 5)) {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, 0.5f, 0);
            } else if (fishNumber == totalFishes.Length - 1) {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, -0.2f, 0);
            } else {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0, 0.4f, 0);
            }
            puppetFishParent.transform.GetChild(0).GetChild(0).GetComponent<Animator>().enabled = true;
        }

        SpriteRenderer[] puppetsLayer = puppetFishParent.transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < puppetsLayer.Length; i++) {
            // Only the fish at Length - 5 (legend index 6) rises 21 sorting steps. Every other
            // puppet rises 19.
            if (fishNumber == totalFishes.Length - 5) {
                puppetsLayer [i].sortingOrder += 21;
            } else {
                puppetsLayer [i].sortingOrder += 19;
            }
        }

        // Banner colliders come back only after the 0.3 s grow animation has had time to run.
        yield return new WaitForSeconds(0.3f);
        foreach(Collider2D col in fishDescriptionBanner.GetComponentsInChildren<Collider2D>()) {
            col.enabled = true;
        }

        // This runs after the loop above re-enabled every banner collider, so a hidden arrow
        // cannot take taps.
        if(!arrowsFishDescription.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled)
            arrowsFishDescription.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

        if (!arrowsFishDescription.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled)
            arrowsFishDescription.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// The tile shrinks to 80% with its Animator off while pressed. OnMouseUp restores the scale
    /// saved in Start and turns the Animator back on.
    /// </summary>
    void OnMouseDown(){
        GetComponent<Animator>().enabled = false;

		transform.localScale *= 0.8f;
    }

    void OnMouseUp(){
		transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;

        // The string is read fresh here, so a fish captured since OnEnable still opens with its
        // own stars and arrows.
        fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        // An uncaught fish ('0') gets the press feedback but no banner.
        if(fishCapture[fishNumber] != '0')
            StartCoroutine(ActivateDescription());
    }

    Vector3 originalSize;

    string totalFishes;

    /// <summary>
    /// Index of this tile's character in the capture string. OnEnable overwrites it for Leg1 and
    /// Leg2 tiles.
    /// </summary>
    public int fishNumber;

    char[] fishCapture;

    public GameObject fishDescriptionBanner;

    public GameObject fishCollectorBanner;

    public GameObject arrowsFishDescription;

    public GameObject puppetFishParent;

    public CancelFishDescription cancelFishDescription;

    public SpriteRenderer typeFishImage;

    public EasyFontTextMesh nameFish;

    public EasyFontTextMesh descriptionFish;

    public Animator fadeFishDescription;
    public Sprite[] climateSprites;

    /// <summary>
    /// Number of legend characters at the end of the capture string. Every character before them
    /// counts as a regular fish.
    /// </summary>
    readonly int totalLegendaries = 11;
}
