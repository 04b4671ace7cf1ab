/*
 * Pauses a mini game when the player releases this button, presses Escape (the Android back key)
 * or sends the app to the background. Each trigger runs the same pause sequence, chosen by
 * pauseType. The sequence freezes Time.timeScale, turns off EasyTouch input and this button's
 * collider, fades in the pause overlay and grows the resume and release buttons. A coroutine then
 * enables those two buttons' colliders 0.3 real seconds later, and ResumeButton later re-enables
 * this collider and EasyTouch. Type 2 does all of this inside ActivatePause2, while type 1 and
 * every other value set up most of the state before starting their coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseButton : MonoBehaviour {

	/// <summary>
	/// Captured in Start and restored on release, so the 0.8 press shrink is undone exactly and
	/// never compounds over repeated presses.
	/// </summary>
	Vector3 originalSize;

	/// <summary>
	/// Any value other than 1 or 2 takes the branch marked Minigame3.
	/// </summary>
	public int pauseType; // pause type = 1: quits mini game 1, pause type = 2: quits mini game 2

	/// <summary>
	/// Read by the type 1 and Minigame3 branches, which stamp timetoclick with Time.time at the
	/// moment of pausing; the type 2 branches never touch it, tapTutorial or arrowMiniGame.
	/// </summary>
	public MiniGame1 miniGame1;

	public GameObject resumeButton;
	public GameObject releaseButton;

	public GameObject tapTutorial;

	public Animator arrowMiniGame;

	public Animator fadePause;
	public Animator pauseText;

	IEnumerator activatePause;


	void OnEnable(){

		// Unity reports the Android back key as Escape; the editors are included so the keyboard
		// Escape key drives the same path.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){

			// Polls every 0.02 s by method name; OnDisable cancels it with the same string, so
			// both strings must match the method name.
			InvokeRepeating ("BackAndroid", 0f, 0.02f);

		}

	}

	// Use this for initialization
	void Start () {

		originalSize = transform.localScale;
		
	}

	void BackAndroid(){

		// The collider doubles as a not-paused flag: every pause path disables it, so further back
		// presses do nothing until ResumeButton turns it on again.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp (KeyCode.Escape)) {

			if (pauseType == 1) {

				miniGame1.timetoclick = Time.time;

				GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
				GetComponent<AudioFromAnim> ().StopAudioLoop ();
				// With timeScale at 0, scaled waits would never finish, which is why every pause
				// coroutine waits with WaitForSecondsRealtime.
				Time.timeScale = 0f;
				tapTutorial.gameObject.SetActive (false);
				// In Normal update mode the arrow animator follows scaled time and so freezes with
				// the game; ResumeButton sets it back to UnscaledTime.
				arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

				EasyTouch.SetEnabled (false);

				fadePause.transform.parent.gameObject.SetActive (true);
				fadePause.SetBool ("Fade", true);
				pauseText.SetBool ("Fade", true);
				GetComponent<CircleCollider2D> ().enabled = false;

				resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
				releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

				activatePause = ActivatePause1 ();
				StartCoroutine (activatePause);

			} else if (pauseType == 2) {

				activatePause = ActivatePause2 ();
				StartCoroutine (activatePause);

			} else { //Minigame3

				// The sound, the time freeze and the menu animation for this branch happen inside
				// ActivatePause3.
				miniGame1.timetoclick = Time.time;
				GetComponent<AudioFromAnim> ().StopAudioLoop ();
				tapTutorial.gameObject.SetActive (false);
				arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

				activatePause = ActivatePause3 ();
				StartCoroutine (activatePause);

			}

		}

	}

	IEnumerator ActivatePause1(){

		// Resume and release stay unclickable for 0.3 real seconds after pausing, then both become
		// pressable together.
		yield return new WaitForSecondsRealtime (0.3f);
		resumeButton.GetComponent<BoxCollider2D> ().enabled = true;
		releaseButton.GetComponent<BoxCollider2D> ().enabled = true;

	}

	/// <summary>
	/// Does the whole pause for type 2 before the same 0.3 s delay, which is why the type 2
	/// branches only start it.
	/// </summary>
	IEnumerator ActivatePause2(){

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
		Time.timeScale = 0f;

		EasyTouch.SetEnabled (false);

		fadePause.transform.parent.gameObject.SetActive (true);

		fadePause.SetBool ("Fade", true);
		pauseText.SetBool ("Fade", true);

		GetComponent<CircleCollider2D> ().enabled = false;

		resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
		releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

		yield return new WaitForSecondsRealtime (0.3f);
		resumeButton.GetComponent<BoxCollider2D> ().enabled = true;
		releaseButton.GetComponent<BoxCollider2D> ().enabled = true;

	}

	/// <summary>
	/// Same steps as ActivatePause2; the Minigame3 callers add the mini game handling (timestamp,
	/// loop stop, tutorial, arrow mode) before starting it.
	/// </summary>
	IEnumerator ActivatePause3(){

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
		Time.timeScale = 0f;

		EasyTouch.SetEnabled (false);

		fadePause.transform.parent.gameObject.SetActive (true);

		fadePause.SetBool ("Fade", true);
		pauseText.SetBool ("Fade", true);

		GetComponent<CircleCollider2D> ().enabled = false;

		resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
		releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

		yield return new WaitForSecondsRealtime (0.3f);
		resumeButton.GetComponent<BoxCollider2D> ().enabled = true;
		releaseButton.GetComponent<BoxCollider2D> ().enabled = true;

	}

 	/// <summary>
 	/// Unity sends OnMouseDown and OnMouseUp only while the CircleCollider2D is enabled, so the
 	/// button cannot be pressed again while the game is paused.
 	/// </summary>
 	void OnMouseDown () {

		transform.localScale *= 0.8f;

	}

	void OnMouseUp(){

		transform.localScale = originalSize;

		if (pauseType == 1) {

			miniGame1.timetoclick = Time.time;

			GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
			GetComponent<AudioFromAnim> ().StopAudioLoop ();
			Time.timeScale = 0f;
			tapTutorial.gameObject.SetActive (false);
			arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

			EasyTouch.SetEnabled (false);

			fadePause.transform.parent.gameObject.SetActive (true);
			fadePause.SetBool ("Fade", true);
			pauseText.SetBool ("Fade", true);
			GetComponent<CircleCollider2D> ().enabled = false;

			resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
			releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

			activatePause = ActivatePause1 ();
			StartCoroutine (activatePause);

		} else if (pauseType == 2) {

			activatePause = ActivatePause2 ();
			StartCoroutine (activatePause);

		} else { // Minigame3

			miniGame1.timetoclick = Time.time;

			GetComponent<AudioFromAnim> ().StopAudioLoop ();
			Time.timeScale = 0f;
			tapTutorial.gameObject.SetActive (false);
			arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

			EasyTouch.SetEnabled (false);

			fadePause.transform.parent.gameObject.SetActive (true);
			fadePause.SetBool ("Fade", true);
			pauseText.SetBool ("Fade", true);
			GetComponent<CircleCollider2D> ().enabled = false;

			resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
			releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

			activatePause = ActivatePause3 ();
			StartCoroutine (activatePause);

		}

	}

	/// <summary>
	/// Runs with true when the app loses focus or goes to the background, so the game comes back
	/// already in the pause menu; a false call does nothing, and resuming stays with the player.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {

		if (pauseStatus) {

			if (pauseType == 1) {

				miniGame1.timetoclick = Time.time;

				GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
				GetComponent<AudioFromAnim> ().StopAudioLoop ();
				Time.timeScale = 0f;
				tapTutorial.gameObject.SetActive (false);
				arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

				EasyTouch.SetEnabled (false);

				fadePause.transform.parent.gameObject.SetActive (true);

				fadePause.SetBool ("Fade", true);
				pauseText.SetBool ("Fade", true);

				GetComponent<CircleCollider2D> ().enabled = false;

				resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
				releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

				activatePause = ActivatePause1 ();
				StartCoroutine (activatePause);

			} else if (pauseType == 2) {

				activatePause = ActivatePause2 ();
				StartCoroutine (activatePause);

			} else {

				miniGame1.timetoclick = Time.time;

				GetComponent<AudioFromAnim> ().StopAudioLoop ();
				Time.timeScale = 0f;
				tapTutorial.gameObject.SetActive (false);
				arrowMiniGame.updateMode = AnimatorUpdateMode.Normal;

				EasyTouch.SetEnabled (false);

				fadePause.transform.parent.gameObject.SetActive (true);

				fadePause.SetBool ("Fade", true);
				pauseText.SetBool ("Fade", true);

				GetComponent<CircleCollider2D> ().enabled = false;

				resumeButton.GetComponent<Animator> ().SetBool ("Grow", true);
				releaseButton.GetComponent<Animator> ().SetBool ("Grow", true);

				activatePause = ActivatePause3 ();
				StartCoroutine (activatePause);

			}

		}
	}

	/// <summary>
	/// Stops the polling while the button is disabled; OnEnable starts it again.
	/// </summary>
	void OnDisable(){

		CancelInvoke ("BackAndroid");

	}

}
