/*
 * Closes the settings banner and returns to the main menu, on tap release or on the back key
 * polled on Android and the macOS editor. The coroutine disables the banner's colliders, reverses
 * fade and grow, and waits 0.3 seconds for the animation. It then re-enables the main menu
 * colliders and hides the grandparent, which stops the polling through OnDisable.
 */
using UnityEngine;
using System.Collections;

public class CancelSettings : MonoBehaviour {

	Vector3 originalSize;
	public GameObject mainMenu;

	public Animator fadeSettings;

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
		// Requiring the circle collider to be enabled blocks a second close, because the coroutine
		// disables it first.
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp ((KeyCode.Escape))) {
			StartCoroutine (DeactivateSettings());
		}
	}

	IEnumerator DeactivateSettings(){

		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		} 

		fadeSettings.SetBool("Fade", false);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSeconds (0.3f);

		childColliders = mainMenu.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

		transform.parent.parent.gameObject.SetActive (false);
	}

	void OnMouseDown(){		
		// This button shrinks to 90 percent while held, not the 80 percent used by the other
		// buttons.
		transform.localScale *= 0.9f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactivateSettings());
	}

	void OnDisable () {
		CancelInvoke ("BackAndroid");
	}
}
