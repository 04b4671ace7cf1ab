/*
 * Closes the treasure collection panel when this button is released, or on Escape (Android and the
 * editors) while its circle collider is enabled. The coroutine disables the panel's colliders,
 * fades and shrinks it, waits 0.3 s, then restores aquarium interaction: the current tank's
 * background colliders and the leech animator in tank mode, otherwise every aquarium fish's circle
 * collider, followed by touch particles, scrolling and all aquarium colliders, before hiding the
 * grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelTreasureCollection : MonoBehaviour {

	Vector3 originalSize;

	public GameObject aquarium;
	public AquariumScroll aquariumScroll;
	public GameObject touchParticles;
	public Animator fadeTreasureColllection;
	public Transform aquariumFishesParent, backGrounds;
	public Animator bakuLeech;

	void OnEnable(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			InvokeRepeating ("BackAndroid", 0f, 0.02f);
		}
	}


	// Use this for initialization
	void Start () {
		originalSize = transform.localScale;
	}

	void BackAndroid(){
		if (GetComponent<CircleCollider2D> ().enabled) {
			if (Input.GetKeyUp (KeyCode.Escape)) {
				StartCoroutine (DeactavateTreasureCollection ());
			}
		}
	}

	IEnumerator DeactavateTreasureCollection(){
		// This button is included, so a repeat close cannot start while the panel animates.
		foreach (Collider2D c in transform.parent.GetComponentsInChildren<Collider2D> ()) {
			c.enabled = false;
		}
		fadeTreasureColllection.SetBool ("Fade", false);
		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);
		yield return new WaitForSeconds (0.3f);
		if (TanksButton.isTank) {
			bakuLeech.enabled = true;
			// Tanks begin at child 2 of backGrounds, so tank 0 is child 2; the colliders
			// re-enabled sit under that tank's child 1.
			foreach (Collider2D c in backGrounds.transform.GetChild (2 + TanksButton.currentTank).GetChild (1).GetComponentsInChildren<Collider2D> ()) {
				c.enabled = true;
			}
		} else {
			for (int i = 0; i < aquariumFishesParent.childCount; i++) {
				// Every child needs a CircleCollider2D, or GetComponent returns null and the call
				// throws.
				aquariumFishesParent.GetChild (i).GetComponent<CircleCollider2D> ().enabled = true;
			}
		}
		touchParticles.SetActive (true);
		aquariumScroll.enabled = true;
		foreach (Collider2D c in aquarium.transform.GetComponentsInChildren<Collider2D>()) {
			c.enabled = true;
		}
		transform.parent.parent.gameObject.SetActive (false);
	}

	void OnMouseDown(){
		transform.localScale = transform.localScale * 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactavateTreasureCollection ());
	}

	void OnDisable(){
		CancelInvoke ("BackAndroid");
	}
}
