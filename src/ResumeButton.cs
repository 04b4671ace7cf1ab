/*
 * Closes the pause menu opened by PauseButton, either when released or when Escape (the back key)
 * is pressed. Both resume coroutines fade the overlay and lock this button and the release button.
 * They then wait 0.3 real seconds, restore the time scale, EasyTouch input and the pause button's
 * collider, and deactivate this button's parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResumeButton : MonoBehaviour {

	Vector3 originalSize;

	public int resumeType; // resume type = 1 resumes game and restores the mini game speed, resume type = 2 resumes game at normal speed

	public GameObject releaseButton;
	public GameObject pauseButton;

	public MiniGame1 miniGame;
	public Animator arrowMiniGame;

	public Animator fadePause;
	public Animator pauseText;


	void OnEnable(){

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){

			// Starts a loop that restarts itself; deactivating the GameObject stops its
			// coroutines, and OnEnable starts a new loop the next time the menu opens.
			StartCoroutine (BackAndroid ());

		}

	}

	// Use this for initialization
	void Start () {

		originalSize = transform.localScale;

	}

	IEnumerator BackAndroid(){

		yield return new WaitForSecondsRealtime (0.02f);

		// PauseButton enables this collider 0.3 s after pausing, and each resume disables it
		// first, so Escape is ignored before the menu is ready and while it closes.
		if (GetComponent<BoxCollider2D> ().enabled && Input.GetKeyUp (KeyCode.Escape)) {

			if (resumeType == 1) {

				StartCoroutine (ResumeGame1 ());


			} else {

				StartCoroutine (ResumeGame2 ());

			}

		}

		// Each pass starts the next one, checking about every 0.02 real seconds for as long as the
		// object stays active.
		StartCoroutine(BackAndroid());

	}

 	IEnumerator ResumeGame1(){

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		fadePause.SetBool ("Fade", false);
		pauseText.SetBool ("Fade", false);

		GetComponent<BoxCollider2D> ().enabled = false;

		GetComponent<Animator> ().SetBool ("Grow", false);

		releaseButton.GetComponent<BoxCollider2D> ().enabled = false;

		releaseButton.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSecondsRealtime (0.3f);

		// During a swipe the game resumes at a quarter of difficulty: difficulty 2 gives 0.25 × 2
		// = 0.5, and difficulty 4 gives 1.0; otherwise it resumes at normal speed.
		if (miniGame.swipe) {

			Time.timeScale = 0.25f * miniGame.difficulty;

		} else {

			Time.timeScale = 1f;	

		}

		EasyTouch.SetEnabled (true);
		pauseButton.GetComponent<CircleCollider2D> ().enabled = true;
		// Reverses PauseButton's switch to Normal, so the arrow animates on real time regardless
		// of the time scale set above.
		arrowMiniGame.updateMode = AnimatorUpdateMode.UnscaledTime;
		// Deactivating the parent hides the menu and also stops this object's coroutines,
		// including the back-key loop.
		transform.parent.gameObject.SetActive (false);

	}

	IEnumerator ResumeGame2(){

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		fadePause.SetBool ("Fade", false);
		pauseText.SetBool ("Fade", false);

		GetComponent<BoxCollider2D> ().enabled = false;

		GetComponent<Animator> ().SetBool ("Grow", false);

		releaseButton.GetComponent<BoxCollider2D> ().enabled = false;
		releaseButton.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSecondsRealtime (0.3f);

		// Type 2 always resumes at speed 1 and leaves the arrow animator alone, so it reads
		// neither miniGame nor arrowMiniGame.
		Time.timeScale = 1f;
		EasyTouch.SetEnabled (true);
		pauseButton.GetComponent<CircleCollider2D> ().enabled = true;
		transform.parent.gameObject.SetActive (false);

	}

	void OnMouseDown () {

		GetComponent<Animator> ().enabled = false;

		transform.localScale *= 0.8f;

	}

	void OnMouseUp(){

		transform.localScale = originalSize;

		GetComponent<Animator> ().enabled = true;
		if (resumeType == 1) {

			StartCoroutine (ResumeGame1 ());

		}

		else {

			StartCoroutine (ResumeGame2 ());

		}
			

	}

	void OnDisable(){

		StopCoroutine (BackAndroid ());

	}
}
