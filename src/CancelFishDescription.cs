/*
 * Closes the fish description panel when this button is released, or on Android and the macOS
 * editor when Escape goes up while the button's circle collider is enabled. The close coroutine
 * disables the panel's colliders, fades and shrinks it, and after 0.1 s sends the shown puppet
 * fish back to its slot among the common or legendary buttons, resetting its position, scale and
 * sorting orders. It then has the collection arrows refresh, re-enables the banner's colliders
 * after 0.2 s, except on arrows whose sprite is hidden, and deactivates the grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelFishDescription : MonoBehaviour {

	Vector3 originalSize;
	/// <summary>
	/// Only its Length is used, as the number of fishes; it is read once in Start, so later changes
	/// to the stored value are not seen by this instance.
	/// </summary>
	string totalFishes;

	public GameObject fishCollectionBanner, commonFishesButtons, legendaryFishesButtons, legendaryFishesButtons2, arrowsFishCollection, puppetFishParent;
	public Animator fadeFishDescription;
	/// <summary>
	/// The last 11 indices are legendary: with Length 40, fishes 0 to 28 are common and 29 to 39
	/// are legendary.
	/// </summary>
	readonly int totalLegendaries = 11;

	void OnEnable(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) {
			// Polling stops in OnDisable, so the key is only watched while the panel is active.
			InvokeRepeating ("BackAndroid", 0f, 0.02f);
		}
	}

	void Start () {
		originalSize = transform.localScale;
		totalFishes = EncryptedPlayerPrefs.GetString ("FishNumbers");
	}

	void BackAndroid(){
		// The coroutine disables this collider first, so the check keeps Escape from starting a
		// second close while one is running.
		if (GetComponent<CircleCollider2D> ().enabled) {
			if (Input.GetKeyUp (KeyCode.Escape)){
				StartCoroutine (DeactivateFishDescription ());
			}
		}
	}

	IEnumerator DeactivateFishDescription(){
		// This button is itself under the parent, so its own collider goes off too, which blocks
		// taps and repeat closes during the animation.
		foreach (Collider2D c in transform.parent.GetComponentsInChildren<Collider2D> ()) {
			c.enabled = false;
		}
		fadeFishDescription.SetBool ("Fade", false);
		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);
		yield return new WaitForSeconds (0.1f);
		if (ArrowsFishDescription.currentFish < totalFishes.Length - totalLegendaries) {
			puppetFishParent.transform.GetChild (0).GetComponent<Animator> ().Rebind ();
			puppetFishParent.transform.GetChild (0).GetComponent<Animator> ().enabled = false;
			// Common buttons come in pages of 15, so the slot is the index mod 15; fish 17 goes
			// back to slot 2.
			puppetFishParent.transform.GetChild (0).parent = commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15);
			// The puppet was just appended as the slot's last child; moving it to index 1 lets the
			// following lines reach it as GetChild (1).
			commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).childCount - 1).SetSiblingIndex (1);
			commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (1).localScale = new Vector3 (0.8f, 0.8f, 1);
			commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (1).localPosition = Vector3.zero;
			foreach (SpriteRenderer sr in commonFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (1).GetComponentsInChildren<SpriteRenderer> (true)) {
				// The true argument includes inactive renderers, so every sprite of the fish is
				// lowered by 19.
				sr.sortingOrder -= 19;
			}
		} else {
			// Legendary puppets hold their Animator one level deeper than common ones.
			puppetFishParent.transform.GetChild (0).GetChild (0).GetComponent<Animator> ().Rebind ();
			puppetFishParent.transform.GetChild (0).GetChild (0).GetComponent<Animator> ().enabled = false;
			// With Length 40, fish 29 is legendary 0 and fish 39 is legendary 10.
			int currentLegendary = ArrowsFishDescription.currentFish - (totalFishes.Length - totalLegendaries);

			// Legendaries 0 to 6 (below Length - 4) use legendaryFishesButtons; the last four use
			// legendaryFishesButtons2 at currentLegendary - 7, so legendary 8 goes to slot 1.
			if (ArrowsFishDescription.currentFish < totalFishes.Length - 4) {
				puppetFishParent.transform.GetChild (0).parent = legendaryFishesButtons.transform.GetChild (currentLegendary);
				// Child 7 is taken as the just-attached puppet and moved to index 1, like the
				// common case.
				legendaryFishesButtons.transform.GetChild (currentLegendary).GetChild (7).SetSiblingIndex (1);
				legendaryFishesButtons.transform.GetChild (currentLegendary).GetChild (1).localPosition = Vector3.zero;
				legendaryFishesButtons.transform.GetChild (currentLegendary).GetChild (1).localScale = Vector3.one;
				legendaryFishesButtons.transform.GetChild (currentLegendary).GetChild (1).GetChild (0).localScale = new Vector3 (0.7f, 0.7f, 1);
				SpriteRenderer[] srs = legendaryFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (1).GetComponentsInChildren<SpriteRenderer> ();
				for (int i = 0; i < srs.Length; i++) {
					// The fish at Length - 5 is lowered by 21 instead of 19.
					if (ArrowsFishDescription.currentFish == totalFishes.Length - 5) {
						srs [i].sortingOrder -= 21;
					} else {
						srs [i].sortingOrder -= 19;
					}
				}
				// For the fish at Length - 9, four sprites deep in its hierarchy are also hidden.
				if (ArrowsFishDescription.currentFish == totalFishes.Length - 9) {
					for (int i = 0; i < 4; i++) {
						legendaryFishesButtons.transform.GetChild (ArrowsFishDescription.currentFish % 15).GetChild (1).GetChild (0).GetChild (0).GetChild (1).GetChild (i).GetComponent<SpriteRenderer> ().enabled = false;
					}
				}
			} else {
				puppetFishParent.transform.GetChild (0).parent = legendaryFishesButtons2.transform.GetChild (currentLegendary - 7);
				legendaryFishesButtons2.transform.GetChild (currentLegendary - 7).GetChild (7).SetSiblingIndex (1);
				legendaryFishesButtons2.transform.GetChild (currentLegendary - 7).GetChild (1).localPosition = Vector3.zero;
				legendaryFishesButtons2.transform.GetChild (currentLegendary - 7).GetChild (1).localScale = Vector3.one;
				legendaryFishesButtons2.transform.GetChild (currentLegendary - 7).GetChild (1).GetChild (0).localScale = new Vector3 (0.7f, 0.7f, 1);
				foreach (SpriteRenderer sr in legendaryFishesButtons2.transform.GetChild (ArrowsFishDescription.currentFish % 15 - 7).GetChild (1).GetComponentsInChildren<SpriteRenderer> ()) {
					sr.sortingOrder -= 19;
				}
			}
		}
		// With the puppet back in place, the arrows update the fish number, then the circle fades,
		// then which arrows are active.
		arrowsFishCollection.transform.GetChild (0).GetComponent<ArrowsFishCollection> ().ChangeFishNumber ();
		arrowsFishCollection.transform.GetChild (0).GetComponent<ArrowsFishCollection> ().CirclesFadeChecker ();
		arrowsFishCollection.transform.GetChild (0).GetComponent<ArrowsFishCollection> ().CheckArrowsActivate ();
		yield return new WaitForSeconds (0.2f);
		foreach (Collider2D c in fishCollectionBanner.GetComponentsInChildren<Collider2D> (true)) {
			c.enabled = true;
		}
		// A hidden arrow keeps its collider off, so it cannot be tapped even though the loop above
		// enabled it.
		if (!arrowsFishCollection.transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled) {
			arrowsFishCollection.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false;
		}
		if (!arrowsFishCollection.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled) {
			arrowsFishCollection.transform.GetChild (1).GetComponent<BoxCollider2D> ().enabled = false;
		}
		// This also deactivates this object, which runs OnDisable and stops the back-key polling.
		transform.parent.parent.gameObject.SetActive (false);
	}

	void OnMouseDown(){
		// The release restores originalSize from Start, so shrinking never compounds.
		transform.localScale = transform.localScale * 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		// OnMouseUp runs on release even when the pointer has left the button, so pressing and
		// dragging off still closes the panel.
		StartCoroutine (DeactivateFishDescription ());
	}

	void OnDisable(){
		CancelInvoke ("BackAndroid");
	}
}
