/*
 * Closes a banner and stores a future time under "BrownEnvelope". A released mouse press, or on
 * Android and the macOS editor the Escape key, starts DeactivateBanner. It saves the time,
 * disables the banner's colliders and plays closing animations and sound. After 0.3 seconds it
 * re-enables the main menu's colliders and hides the banner's grandparent. Quitting the app stores
 * the same time.
 */
using UnityEngine;
using System.Collections;

public class CancelEventBanner : MonoBehaviour {
	Vector3 originalSize;
	public GameObject mainMenu;
	int clickedRedEnvelope;
	public Animator jetCat;
	public Animator fadeEvent;
	public SpriteRenderer plusSprite;


	void OnEnable () {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) {
			// GetKeyUp is polled every 0.02 seconds instead of in Update; OnDisable cancels it.
			InvokeRepeating ("BackAndroid", 0f, 0.02f);
		}
		// Read on each enable, so the delay follows the latest saved value.
		clickedRedEnvelope = EncryptedPlayerPrefs.GetInt ("ClickedBrownEnvelope");
	}

	void Start(){
		originalSize = transform.localScale;
	}

	void BackAndroid(){
		// The collider check stops repeated closes once DeactivateBanner has disabled this
		// collider.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp (KeyCode.Escape)) {
			StartCoroutine (DeactivateBanner ());
		}
	}

	public IEnumerator DeactivateBanner(){
		// 1 adds one hour, 2 adds six hours, and 3 or any other value adds two days; for example,
		// 2 at 10:00 stores 16:00.
		switch (clickedRedEnvelope) {
		case 1:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddHours (1).ToString ());
			break;
		case 2:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddHours (6).ToString ());
			break;
		case 3:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddDays (2).ToString ());
			break;
		default:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddDays (2).ToString ());
			break;
		}
		// Every collider under the parent, this one included, is disabled so no click lands during
		// the 0.3-second close.
		Collider2D[] closeButtons = transform.parent.GetComponentsInChildren<Collider2D> ();
		for (int i = 0; i < closeButtons.Length; i++) {
			closeButtons [i].enabled = false;
		}
		plusSprite.enabled=true;
		jetCat.SetBool ("Stay",false);
		fadeEvent.SetBool ("Fade", false);
		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);
		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);
		yield return new WaitForSeconds (0.3f);
		Collider2D[] menuCollider=mainMenu.GetComponentsInChildren<Collider2D>();
		for (int i = 0; i < menuCollider.Length; i++) {
			menuCollider [i].enabled=true;
		}
		// Runs after the menu colliders are restored; deactivating also triggers OnDisable, which
		// stops the Escape polling.
		transform.parent.parent.gameObject.SetActive(false);
	}

	void OnMouseDown(){
		// Shrinks to 90% as press feedback; OnMouseUp restores the size saved in Start.
		transform.localScale *= 0.9f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine(DeactivateBanner());
	}
		
	void OnDisable(){
		CancelInvoke ("BackAndroid");
	}

	void OnApplicationQuit(){
		// Uses the same delay rule as DeactivateBanner.
		switch (clickedRedEnvelope) {
		case 1:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddHours (1).ToString ());
			break;
		case 2:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddHours (6).ToString ());
			break;
		case 3:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddDays (2).ToString ());
			break;
		default:
			EncryptedPlayerPrefs.SetString ("BrownEnvelope", System.DateTime.Now.AddDays (2).ToString ());
			break;
		}
	}
}
