/*
 * Pressing the sprite grants 3 jewels and closes the panel it belongs to. OnMouseUp disables its
 * own collider so a press pays once, adds 3 to "jewel_currency_ID" and emits coin particles.
 * DeactivateBanner then restores the payment tags and plus-store icon, reverses the fade and grow
 * animations, re-enables every Collider2D under mainMenu and deactivates the grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Firebase.Analytics;

public class ClaimCatchButton : MonoBehaviour 
{
	private Vector3 originalSize;
	public GameObject mainMenu;
	public SpriteRenderer plusStore;
	public Animator fadeInstantCatch;
	public GameObject[] paymentTags;

	void Start()
	{
		originalSize = transform.localScale;
	}

	IEnumerator DeactivateBanner()
	{
		for(int i = 0; i < paymentTags.Length; i++)
		{
			paymentTags[i].gameObject.SetActive(true);
		}
		plusStore.enabled = true;
		fadeInstantCatch.SetBool("Fade", false);
		transform.parent.GetComponent<Animator>().SetBool("Grow", false);
		// The wait lets the reversed animations play before menu input returns and the panel
		// disappears.
		yield return new WaitForSeconds(0.3f);
		var collidersChild = mainMenu.GetComponentsInChildren<Collider2D>();
		foreach(var collider in collidersChild)
			collider.enabled = true;
		transform.parent.parent.gameObject.SetActive(false);
	}

	void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<BoxCollider2D> ().enabled = false;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		CoinParticle.particlePosition = transform.position;
		CoinParticle.direct = false;
		CoinParticle.CallNonStaticEmission(3,0);
		EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 3);
		StartCoroutine(DeactivateBanner());
	}
}
