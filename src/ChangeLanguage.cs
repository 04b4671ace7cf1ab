/*
 * Opens the language banner. The button shrinks on press. On release a coroutine disables the
 * colliders under its parent, plays a sound, shows the banner's parent and starts fade and grow.
 * After 0.3 seconds it enables facebookButton and every collider under the banner.
 */
using UnityEngine;
using System.Collections;

public class ChangeLanguage : MonoBehaviour {

	Vector3 originalSize;	

	public GameObject languageBanner;
	public BoxCollider2D facebookButton;

	public Animator fadeLanguage;

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	IEnumerator ActivateBanner(){

		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		}
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		languageBanner.transform.parent.gameObject.SetActive (true);

		fadeLanguage.SetBool("Fade", true);

		languageBanner.GetComponent<Animator> ().SetBool ("Grow", true);

		// Waiting for the grow animation keeps the banner's buttons untappable until it has
		// opened.
		yield return new WaitForSeconds (0.3f);			

		facebookButton.enabled = true;

		childColliders = languageBanner.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

	}

	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (ActivateBanner ());
	}
}
