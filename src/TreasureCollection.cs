/*
 * Opens the treasure collection banner. OnEnable shows the new-treasure badge when the
 * "NewTreasure" flag is 1. On release, ActivateTreasureBanner freezes scrolling and the taps
 * behind the banner, writes a "collected/total" label, clears the badge and grows the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureCollection : MonoBehaviour
{
	private Vector3 originalSize;
	public GameObject backgrounds;
	public GameObject aquariumFishesParent;
	public GameObject treasureCollectorBanner;
	public GameObject touchParticles;
	public AquariumScroll aquariumScroll;
	public EasyFontTextMesh treasureCollectorText;
	public Animator fadeTreasureCollection;
	public Animator bakuLeech;
    private void OnEnable()
    {
		EncryptedPlayerPrefs.Init();
		if(EncryptedPlayerPrefs.GetInt("NewTreasure") == 1)
        {
			transform.GetChild(0).gameObject.SetActive(true);
        }
		else
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
    }
    void Start()
	{
		originalSize = transform.localScale;
	}

	IEnumerator ActivateTreasureBanner()
	{
		aquariumScroll.enabled = false;
		foreach (var collider in transform.parent.GetComponentsInChildren<Collider2D>())
			collider.enabled = false;

		// Outside a tank the main aquarium's fish colliders are blocked; inside one, the colliders
		// under background child 2 + currentTank are blocked and bakuLeech's animator stops.
		if (!TanksButton.isTank)
		{
			foreach (var collider in aquariumFishesParent.transform.GetComponentsInChildren<Collider2D>())
				collider.enabled = false;
		}
		else
		{
			bakuLeech.enabled = false;
			foreach (var collider in backgrounds.transform.GetChild(2 + TanksButton.currentTank).GetChild(1).GetComponentsInChildren<Collider2D>())
				collider.enabled = false;
		}

		string treasures = EncryptedPlayerPrefs.GetString("Treasures");
		int counter = 0;
		for(int i = 0; i < treasures.Length; i++)
        {
			// Any character whose numeric value is not 0 counts, including non-digits, which give
			// -1; "0102" counts 2.
			if(System.Char.GetNumericValue(treasures[i]) != 0)
            {
				counter++;
			}
        }
		treasureCollectorText.Text = counter + "/" + GameLogic.Instance.treasures.Count;
		touchParticles.SetActive(false);
		if(EncryptedPlayerPrefs.GetInt("NewTreasure") == 1)
        {
			EncryptedPlayerPrefs.SetInt("NewTreasure", 0);
			transform.GetChild(0).gameObject.SetActive(false);
		}
		treasureCollectorBanner.transform.parent.gameObject.SetActive(true);
		fadeTreasureCollection.SetBool("Fade", true);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		treasureCollectorBanner.GetComponent<Animator>().SetBool("Grow", true);

		// The banner's first child collider becomes tappable only 0.3 s after the grow animation
		// starts.
		yield return new WaitForSeconds(0.3f);

		treasureCollectorBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
	}
	private void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		StartCoroutine(ActivateTreasureBanner());
	}
}
