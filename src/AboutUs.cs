/*
 * Opens the about-us banner from a button. Pressing shrinks the button. Releasing restores its
 * scale and starts a coroutine that locks the current menu, shows and animates the banner, then
 * unlocks the banner's colliders.
 */
using UnityEngine;
using System.Collections;

public class AboutUs : MonoBehaviour {

	Vector3 originalSize;	

	public GameObject aboutUsBanner;

	public Animator fadeAboutUs;

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	IEnumerator ActivateAboutus(){

		// GetComponentsInChildren on the parent includes this button, so it cannot be tapped again
		// while the banner is opening.
		Collider2D[] childColliders = transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = false;
		}

		aboutUsBanner.transform.parent.gameObject.SetActive (true);

		fadeAboutUs.SetBool("Fade", true);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		aboutUsBanner.GetComponent<Animator> ().SetBool ("Grow", true);

		// The 0.3-second wait lets the grow animation play before any banner button becomes
		// tappable.
		yield return new WaitForSeconds (0.3f);			

		childColliders = aboutUsBanner.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

	}

	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (ActivateAboutus ());
	}
}
