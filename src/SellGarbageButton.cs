/*
 * Sells what a cat brought back in slot catSlot when released. It deletes that slot's stored idle
 * and capture keys, adds 40 to 75 coins to the saved total and resets the cat and its main menu
 * entry to the idle, unequipped state. catSlot is 1-based, since every child lookup uses catSlot -
 * 1, so slot 1 maps to child 0. After 0.3 s of scaled time, the active Collider2D components under
 * mainMenu are switched on again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SellGarbageButton : MonoBehaviour {

	Vector3 originalSize;

	public int catSlot;

	public GameObject mainMenu;
	public GameObject cats;

	public Animator fadeGarbage;


	void OnEnable(){

		// Language 6 gets a smaller label; every other language uses 0.63.
		if (PlayerPrefs.GetInt ("language") == 6) {

			transform.GetChild (0).GetComponent<EasyFontTextMesh> ().Size = 0.5f;

		} else {

			transform.GetChild (0).GetComponent<EasyFontTextMesh> ().Size = 0.63f;

		}

	}

	// Use this for initialization
	void Start () {

		originalSize = transform.localScale;

	}

	IEnumerator DeactivateBanner(){

		//Backend -----------------------------------------------------------------------------
		EncryptedPlayerPrefs.DeleteKey ("IdleTime" + catSlot);

		EncryptedPlayerPrefs.DeleteKey ("PossibleCaptureFish" + catSlot);
		//Backend -----------------------------------------------------------------------------

		//Frontend -----------------------------------------------------------------------------

		GetComponent<BoxCollider2D> ().enabled = false;

		// The collider is already off at this point, in the same frame as the press, so a second
		// press cannot sell the slot twice.
		fadeGarbage.SetBool ("Fade", false);

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		// The static position and direction are set before the emission call, so the 10-particle
		// burst starts at the label's position.
		CoinParticle.particlePosition = transform.GetChild (0).position;
		CoinParticle.direct = false;
		CoinParticle.CallNonStaticEmission (10, 1);

		int random = 0;
		// Integer Random.Range excludes its maximum, so the reward is 40 to 75 inclusive, for
		// example 40 + a stored 100 saves 140.
		random = UnityEngine.Random.Range (40, 76);

		GetComponent<AudioFromAnim> ().PlayAudioSFX2 (1, 1f);

		EncryptedPlayerPrefs.SetInt ("coin_currency_ID", EncryptedPlayerPrefs.GetInt ("coin_currency_ID") + random);

		//cat frontend reset
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().SetInteger ("RandomIdle", 0);
		// Resets the cat animator's parameters, then plays the idle state from normalized time 0
		// on layer 0, so the cat shows idle at once instead of finishing its current clip.
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().SetBool ("EndMinigame", true);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().SetBool ("Caught", false);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().SetInteger ("miniGame", 0);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().SetBool ("Equipped", false);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetComponent<Animator> ().Play ("CatIdleSinEquipo",0,0f);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetChild (9).GetChild (4).gameObject.SetActive (false);
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetChild (5).gameObject.SetActive (true);

		if (catSlot == 1) {
			// Slot 1's menu entry keeps the object to show at child 2; every other slot keeps it
			// at child 4.
			mainMenu.transform.GetChild (catSlot - 1).GetChild (2).gameObject.SetActive (true);
		} else {
			mainMenu.transform.GetChild (catSlot - 1).GetChild (4).gameObject.SetActive (true);
		}

		EncryptedPlayerPrefs.DeleteKey ("IdleTime" + catSlot);
			
		cats.transform.GetChild (catSlot - 1).GetChild (2).GetChild (0).GetChild (0).GetChild (0).GetChild (1).gameObject.SetActive (false);
		mainMenu.transform.GetChild (catSlot - 1).GetChild (0).GetComponent<CatsButton> ().phase = 1;

		mainMenu.transform.GetChild (8).GetComponent<BoxCollider2D> ().enabled = true;
		mainMenu.transform.GetChild (8).GetChild (2).GetComponent<SpriteRenderer> ().enabled = true;

		//Frontend -----------------------------------------------------------------------------

		yield return new WaitForSeconds (0.3f);

		// GetComponentsInChildren without includeInactive skips inactive objects, so colliders
		// under hidden parts of the menu are left as they are.
		Collider2D[] colliders = mainMenu.transform.GetComponentsInChildren<Collider2D> ();

		foreach (Collider2D col in colliders) {
				
			col.enabled = true;

		}

	}

	void OnMouseDown () {

		transform.localScale *= 0.8f;

	}

	void OnMouseUp(){

		transform.localScale = originalSize;

		StartCoroutine(DeactivateBanner());

	}

}
