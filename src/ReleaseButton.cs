/*
 * Turns the pause menu into its quit confirmation when released. The pause text and the resume
 * button fade out, and the no and yes quit buttons grow. After 0.3 real seconds those two buttons
 * become clickable, using real time because the game is paused with Time.timeScale at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReleaseButton : MonoBehaviour {

	Vector3 originalSize;

	public GameObject resumeButton;

	public GameObject noQuitButton;
	public GameObject yesQuitButton;

	public Animator pauseText;
	public Animator quitText;


	void OnEnable(){

		// Languages 0 and 1 each get their own label size on child 1; any other language keeps the
		// size the text mesh already has.
		if (PlayerPrefs.GetInt ("language") == 0) {

			transform.GetChild (1).GetComponent<EasyFontTextMesh> ().Size = 0.6f;

		} else if (PlayerPrefs.GetInt ("language") == 1) {

			transform.GetChild (1).GetComponent<EasyFontTextMesh> ().Size = 0.53f;

		}

	}

	// Use this for initialization
	void Start () {

		originalSize = transform.localScale;
		
	}

	IEnumerator ActivateQuit(){

		pauseText.SetBool ("Fade", false);
		quitText.SetBool ("Fade", true);

		// This button's collider and the resume button's are switched off first, so neither can be
		// pressed during the transition.
		GetComponent<BoxCollider2D> ().enabled = false;

		GetComponent<Animator> ().SetBool ("Grow", false);

		resumeButton.GetComponent<BoxCollider2D> ().enabled = false;

		resumeButton.GetComponent<Animator> ().SetBool ("Grow", false);
		noQuitButton.GetComponent<Animator> ().SetBool ("Grow", true);
		yesQuitButton.GetComponent<Animator> ().SetBool ("Grow", true);

		yield return new WaitForSecondsRealtime (0.3f);
		//Showing an interstitial ad from level 5 on every third rod launch unless PowerUp10 is owned
		if (EncryptedPlayerPrefs.GetInt ("Level") >= 5 && EncryptedPlayerPrefs.GetInt ("RodLaunches") % 3 == 0 && EncryptedPlayerPrefs.GetInt ("PowerUp10") != 1) {

			AdsController.ShowInterstitialAd ();

		}

		// The quit buttons become clickable only after the wait and after any interstitial call
		// returns.
		noQuitButton.GetComponent<BoxCollider2D> ().enabled = true;
		yesQuitButton.GetComponent<BoxCollider2D> ().enabled = true;

	}

	void OnMouseDown () {

		// The Animator is off while the button is held, so only the 0.8 shrink applies; OnMouseUp
		// restores the stored scale before switching it back on.
		GetComponent<Animator> ().enabled = false;

		transform.localScale *= 0.8f;

	}

	void OnMouseUp(){

		transform.localScale = originalSize;

		GetComponent<Animator> ().enabled = true;

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		StartCoroutine (ActivateQuit ());

	}

}
