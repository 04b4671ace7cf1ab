/*
 * Closes the about-us banner and returns to the settings banner, either on tap release or, on
 * Android and the macOS editor, on the Escape/back key. The closing coroutine disables the
 * colliders under the button's parent and reverses the fade and grow animations. After 0.3 seconds
 * it re-enables the settings colliders, sets the music and SFX toggle colliders from PlayerPrefs,
 * and deactivates the grandparent, whose disabling stops the back-key polling.
 */
using UnityEngine;
using System.Collections;

public class CancelAboutUs : MonoBehaviour {

	Vector3 originalSize;	
	public GameObject settingsBanner;

	public GameObject musicTexts;
	public GameObject sfxTexts;

	public Animator fadeAboutUs;

	void OnEnable () {
		//if its android , always check if the user presses the back button
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) InvokeRepeating ("BackAndroid", 0, 0.02f); 
	}

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	// Here we just check if we press the Back Button in Android
	void BackAndroid(){
		// The collider check lets the back key act only while this button is tappable; the
		// coroutine disables this collider, so a second press during closing is ignored.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp ((KeyCode.Escape))) {
			StartCoroutine (DeactivateAboutUs());
		}
	}


	IEnumerator DeactivateAboutUs(){			

		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		}

		fadeAboutUs.SetBool("Fade", false);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSeconds (0.3f);

		childColliders = settingsBanner.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

		// A stored value of 1 leaves only child 1 tappable and 0 leaves only child 0 tappable; any
		// other value leaves both enabled, as the loop above set them.
		if (PlayerPrefs.GetInt ("music") == 1) {
			musicTexts.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false;
			musicTexts.transform.GetChild (1).GetComponent<BoxCollider2D> ().enabled = true;
		} else if (PlayerPrefs.GetInt ("music") == 0) {
			musicTexts.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
			musicTexts.transform.GetChild (1).GetComponent<BoxCollider2D> ().enabled = false;

		}

		if (PlayerPrefs.GetInt ("SFX") == 1) {
			sfxTexts.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false;
			sfxTexts.transform.GetChild (1).GetComponent<BoxCollider2D> ().enabled = true;
		} else if (PlayerPrefs.GetInt ("SFX") == 0) {
			sfxTexts.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
			sfxTexts.transform.GetChild (1).GetComponent<BoxCollider2D> ().enabled = false;
		}



		// Hiding the grandparent also disables this button, so OnDisable stops the polling.
		transform.parent.parent.gameObject.SetActive (false);

	}


	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactivateAboutUs());
	}

	void OnDisable () {
		CancelInvoke ("BackAndroid");
	}

}
