/*
 * Closes the language banner and goes back to the settings banner on tap release or, on Android
 * and the macOS editor, on the back key. The coroutine locks every collider under the button's
 * parent, reverses fade and grow, and waits 0.3 seconds. It then unlocks the settings banner,
 * restores the music and SFX toggle colliders from their stored values, and deactivates the
 * grandparent, which ends the polling through OnDisable.
 */
using UnityEngine;
using System.Collections;

public class CancelLanguageBanner : MonoBehaviour {

	Vector3 originalSize;	
	public GameObject settingsBanner;

	public GameObject musicTexts;
	public GameObject sfxTexts;

	public Animator fadeLanguage;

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
		// Because the closing coroutine turns off this circle collider, the back key cannot start
		// a second close while one is running.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp ((KeyCode.Escape))) {
			StartCoroutine (DeactivateBanner());
		}
	}


	IEnumerator DeactivateBanner(){			

		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		}
		fadeLanguage.SetBool("Fade", false);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSeconds (0.3f);

		childColliders = settingsBanner.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

		// With 1 stored, child 0's collider is off and child 1's is on; with 0 the reverse; other
		// values keep both colliders enabled.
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



		// Deactivating the grandparent disables this component too, which triggers OnDisable and
		// cancels the repeating check.
		transform.parent.parent.gameObject.SetActive (false);

	}


	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactivateBanner());
	}

	void OnDisable () {
		CancelInvoke ("BackAndroid");
	}

}
