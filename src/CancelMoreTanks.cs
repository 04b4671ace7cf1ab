/*
 * Closes the more-tanks banner and hands input back to the aquarium, on tap release or on the back
 * key on Android and the macOS editor. The coroutine plays a sound, disables this button's
 * collider and the box collider on its parent's second child, and reverses the fade and grow
 * animations. After 0.3 seconds it turns the aquarium scroll and touch effects back on, re-enables
 * all aquarium and fish colliders, and hides the grandparent.
 */
using UnityEngine;
using System.Collections;

public class CancelMoreTanks : MonoBehaviour {

	Vector3 originalSize;

	public GameObject aquarium;
	public GameObject aquariumFishesParent;
	public AquariumScroll aquariumScroll;
	public ParticlesAquarium touchAnimation;

	public Animator fadeMoreTanks;

	void OnEnable () {
		//if its android , always check if the user presses the back button
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor) InvokeRepeating ("BackAndroid", 0, 0.02f); 
	}

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	void BackAndroid(){
		if (GetComponent<CircleCollider2D> ().enabled && Input.GetKeyUp ((KeyCode.Escape))) {
			StartCoroutine (DeactivateBanner ());
		}
	}

	IEnumerator DeactivateBanner(){

		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

		// Disabling this circle collider also makes BackAndroid ignore the back key while the
		// banner closes.
		GetComponent<CircleCollider2D> ().enabled = false;
		transform.parent.GetChild (1).GetComponent<BoxCollider2D> ().enabled = false;
		fadeMoreTanks.SetBool("Fade", false);
		transform.parent.GetComponent<Animator> ().SetBool ("Grow", false);

		yield return new WaitForSeconds (0.3f);	

		// These stay off while the banner is open and resume only after the closing animation.
		aquariumScroll.enabled = true;
		touchAnimation.enabled = true;

		Collider2D[] childColliders = aquarium.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in childColliders) {
			c.enabled = true;
		}

		Collider2D[] fishesColliders = aquariumFishesParent.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D c in fishesColliders) {
			c.enabled = true;
		}
		// Hiding the grandparent runs OnDisable, which stops the back-key polling.
		transform.parent.parent.gameObject.SetActive (false);
	}

	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		StartCoroutine (DeactivateBanner ());
	}

	void OnDisable () {
		CancelInvoke ("BackAndroid");
	}
}
