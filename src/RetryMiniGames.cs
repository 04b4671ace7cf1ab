/*
 * Restarts a finished mini game. On release it resets AquariumGameLogic3.attempts to 3, clears
 * both games' selected fish, fades to black, then restarts the game object by switching it off and
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RetryMiniGames : MonoBehaviour
{
	public int miniGame;
	public Animator fadeBlack;

	IEnumerator RetryGame()
	{
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		foreach (var collider in transform.parent.GetComponentsInChildren<Collider2D>())
			collider.enabled = false;

		fadeBlack.SetBool("Fade", true);

		AquariumGameLogic2.fishSelected = -1;
		AquariumGameLogic3.fishSelected = -1;

		yield return new WaitForSeconds(.5f);

		// Fades out every button in this results panel.
		for (int i = 0; i < transform.parent.childCount; i++)
			transform.parent.GetChild(i).GetComponent<Animator>().SetBool("Fade", false);

		if (miniGame == 1)
		{
			var emission = transform.parent.parent.GetComponent<ParticleSystem>().emission;
			emission.rateOverTime = 0;
			
		}
		
		fadeBlack.SetBool("Fade", false);
		if(miniGame == 3)
			transform.parent.parent.GetChild(7).GetComponent<Animator>().enabled= false;
	
		// Turning the game root off and on again runs its components' disable and enable
		// callbacks, which restarts it; child 1 is then shown and this panel hidden.
		transform.parent.parent.gameObject.SetActive(false);
		transform.parent.parent.gameObject.SetActive(true);
		transform.parent.parent.GetChild(1).gameObject.SetActive(true);
		transform.parent.gameObject.SetActive(false);
	}

	private void OnMouseDown()
	{
		GetComponent<Animator>().enabled = false;
		// In each screen case the pressed scale is 80% of the released one: 0.68 of 0.85, 0.64 of
		// 0.8, and 0.8 of 1.
		if (Camera.main.aspect >= 1.4f && Camera.main.aspect <= 1.43f)
			transform.localScale = new Vector3(.68f, .68f, 1);

		else if (SystemInfo.deviceModel.Contains("iPad") || Camera.main.aspect <= 1.34f)
			transform.localScale = new Vector3(.64f, .64f, 1);

		else
			transform.localScale = new Vector3(.8f, .8f, 1);
	}

	private void OnMouseUp()
	{
		if (Camera.main.aspect >= 1.4f && Camera.main.aspect <= 1.43f)
			transform.localScale = new Vector3(.85f, .85f, 1);

		else if (SystemInfo.deviceModel.Contains("iPad") || Camera.main.aspect <= 1.34f)
			transform.localScale = new Vector3(.8f, .8f, 1);

		else
			transform.localScale = Vector3.one;
		AquariumGameLogic3.attempts = 3;
		GetComponent<Animator>().enabled = true;
		StartCoroutine(RetryGame());
	}
}
