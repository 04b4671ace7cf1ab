/*
 * Switches from the aquarium, or from an open tank, to mini game 1, 2 or 3 when released.
 * ActivateMiniGame blocks the other menu buttons and stops the sixth camera AudioSource if it is
 * playing, noting that in audioplaying. It then fades to black, and after half a second hides the
 * tank recorded in TanksButton and shows the chosen game's objects. Game 3 replaces the aquarium
 * background with its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayMiniGames : MonoBehaviour
{
	private Vector3 originalSize;

	/// <summary>
	/// Reset on each enable, and set only when ActivateMiniGame stopped the sixth camera
	/// AudioSource.
	/// </summary>
	public bool audioplaying;
	public int miniGame;
	public GameObject aquarium;
	public GameObject bgAquarium, bgMiniGame3;
	public GameObject mountainsMiniGames;
	public GameObject aquariumFishesParent;
	public GameObject miniGame1Aquarium, miniGame2Aquarium, miniGame3Aquarium;
	public AquariumScroll aquariumScroll;
	public Animator fadeBlack;
	public Animator fadeMiniGames;

	public GameObject[] deactivateComponents;

	private void OnEnable()
    {
		audioplaying = false;
    }

    void Start()
	{
		originalSize = transform.localScale;
	}

	IEnumerator ActivateMiniGame()
	{
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.5f);
		GetComponent<BoxCollider2D>().enabled = false;
		transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
		transform.parent.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
		fadeBlack.SetBool("Fade", true);

		if(Camera.main.GetComponents<AudioSource>()[5].isPlaying)
        {
			audioplaying = true;
			Camera.main.GetComponents<AudioSource>()[5].Stop();
		}

		yield return new WaitForSeconds(.5f);

		if(TanksButton.isTank)
        {
			// The open tank's background sits at child 2 + currentTank beside bgAquarium; its fish
			// colliders are re-enabled as it is hidden.
			bgAquarium.transform.parent.GetChild(2 + TanksButton.currentTank).gameObject.SetActive(false);
			foreach (var collider in bgAquarium.transform.parent.GetChild(2 + TanksButton.currentTank).GetChild(1).GetComponentsInChildren<Collider2D>())
				collider.enabled = true;

			// Games 1 and 2 reuse the aquarium background, so it is shown again; game 3 hides it
			// further down.
			if(miniGame != 3)
            {
				bgAquarium.SetActive(true);
			}
						
		}
		if (miniGame != 3)
		{
			foreach (var component in deactivateComponents)
				component.SetActive(false);

			aquariumScroll.fPosy = 0f;
			mountainsMiniGames.gameObject.SetActive(true);

			bgAquarium.transform.localPosition = Vector3.zero;
			if (miniGame == 1)
			{
				miniGame1Aquarium.gameObject.SetActive(true);
				miniGame1Aquarium.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (miniGame == 2)
			{
				miniGame2Aquarium.gameObject.SetActive(true);
				bgAquarium.transform.GetChild(8).gameObject.SetActive(false);
				miniGame2Aquarium.transform.GetChild(1).gameObject.SetActive(true);
			}
		}

		fadeMiniGames.SetBool("Fade", false);
		transform.parent.GetComponent<Animator>().SetBool("Grow", false);
		fadeBlack.SetBool("Fade", false);

		aquariumFishesParent.gameObject.SetActive(false);

		aquarium.gameObject.SetActive(false);
		if (miniGame == 3)
		{
			bgAquarium.gameObject.SetActive(false);
			bgMiniGame3.gameObject.SetActive(true);
			miniGame3Aquarium.gameObject.SetActive(true);
		}
		// Hiding the menu that holds this button comes last, because deactivating it stops this
		// coroutine.
		transform.parent.parent.gameObject.SetActive(false);
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		StartCoroutine(ActivateMiniGame());
	}
}
