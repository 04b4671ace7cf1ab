/*
 * Closes the tips banner and returns to the settings banner, on tap release or on the back key
 * polled on Android and the macOS editor. On enable it also sets the font size of the parent's
 * fourth child from the language setting. The closing coroutine makes the secret-code input
 * non-interactable, disables the banner's colliders, and reverses fade and grow. After 0.3 seconds
 * it re-enables the settings colliders, restores the music and SFX toggles from PlayerPrefs, and
 * hides the grandparent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CancelTips : MonoBehaviour {

	Vector3 originalSize;	
	public GameObject settingsBanner;

	public GameObject musicTexts;
	public GameObject sfxTexts;

	public InputField secretCodes;

	public Animator fadeTips;

	void OnEnable () {
		//if its android , always check if the user presses the back button
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) InvokeRepeating ("BackAndroid", 0, 0.02f); 
		// Child 3 of the parent gets the smaller size 0.8 instead of 0.96 when the stored language
		// value is 6.
		if (PlayerPrefs.GetInt ("language") == 6) {
			transform.parent.GetChild (3).GetComponent<EasyFontTextMesh> ().Size = 0.8f;
		} else {
			transform.parent.GetChild (3).GetComponent<EasyFontTextMesh> ().Size = 0.96f;
		}
	}

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	// Here we just check if we press the Back Button in Android
	void BackAndroid(){
		// The back key works only while this collider is enabled; the coroutine disables it, so
		// repeated presses are ignored.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp ((KeyCode.Escape))) {
			StartCoroutine (DeactivateTips());
		}
	}


	IEnumerator DeactivateTips(){
		// The input field is locked first, since turning off 2D colliders does not stop a UI
		// InputField from taking input.
		secretCodes.interactable = false;


		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		}

		fadeTips.SetBool("Fade", false);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSeconds (0.3f);	

		childColliders = settingsBanner.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

		// Stored 1 leaves only child 1 tappable, stored 0 only child 0, and any other value leaves
		// both on, as the loop above set them.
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



		// Hiding the grandparent disables this button, so OnDisable cancels the back-key polling.
		transform.parent.parent.gameObject.SetActive (false);

	}


	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactivateTips());
	}

	void OnDisable () {
		CancelInvoke ("BackAndroid");
	}

}
