/*
 * Fills and opens one of several fish tanks when this button is released. The tap handlers shrink
 * and restore the button, then start ActivateTank. ActivateTank blocks the menu's other colliders,
 * records the chosen tank in TanksButton's static fields and fades to black. Half a second later
 * it calls FillTankAquarium and swaps the main aquarium for tanks[tank]. FillTankAquarium reads
 * the saved "FishNumbers" string, in which a non-'0' character marks a held fish and its digit
 * sets that fish's size. It copies each held fish's sprites, positions and sort order from
 * GameLogic.Instance.fishes into the tank's prebuilt fish slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonTanks : MonoBehaviour
{
	private Vector3 originalSize;
	public int tank;
	public GameObject bgAquarium, aquarium, aquariumFishesParent, buttonTankBanner, botTag;
	public AquariumScroll aquariumScroll;
	public Animator fadeBlack, fadeMoreTanks;
	public GameObject[] tanks;


	void Start()
	{
		originalSize = transform.localScale;
	}

	public void FillTankAquarium()
    {
		List<int> listFishes = new List<int>();
		var fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
		// Each tank owns 15 consecutive characters, so tank 0 reads indices 135–149 and tank 1
		// reads 150–164; slot j later takes listFishes[j].
		for (int i = 135 + (15 * tank); i < 135 + (15 * (tank + 1)); i++)
		{
			if (fishCapture[i] != '0')
				listFishes.Add(i);
		}
		// One extra index lies past the fish list: fishes.Count + 7 for tank 0 and fishes.Count +
		// 10 for tank 3. It is added after the loop, so it always ends the list.
		if (fishCapture[GameLogic.Instance.fishes.Count + 6 + (tank + 1)] != '0')
		{
			listFishes.Add(GameLogic.Instance.fishes.Count + 6 + (tank + 1));
		}

		for (int j = 0; j < listFishes.Count; j++)
		{
			// The extra entry is not built from fish data; it only shows fixed child 15 of the
			// slot container, plus one more object for tank 3.
			if (listFishes[j] == GameLogic.Instance.fishes.Count + 6 + (tank + 1))
			{
				tanks[tank].transform.GetChild(1).GetChild(15).gameObject.SetActive(true);
				if(tank == 3)
				{
					tanks[tank].transform.GetChild(6).GetChild(2).gameObject.SetActive(true);
				}
			}
			else
			{
				tanks[tank].transform.GetChild(1).GetChild(j).gameObject.SetActive(true);
				tanks[tank].transform.GetChild(1).GetChild(j).GetComponent<FishBehaviour>().id = listFishes[j];

				// Every part renderer is cleared first, so a slot reused for a fish with fewer
				// parts shows no leftover sprites; children past partName.Length stay empty.
				for (int k = 0; k < tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).childCount; k++)
				{
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().sprite = null;
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).localScale = Vector3.one;
				}
				for (int k = 0; k < GameLogic.Instance.fishes[listFishes[j]].partName.Length; k++)
				{
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().sprite = GameLogic.Instance.fishes[listFishes[j]].sprites[k];
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).localPosition = GameLogic.Instance.fishes[listFishes[j]].assetsPositions[k];
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).name = GameLogic.Instance.fishes[listFishes[j]].partName[k];
					// Each slot is offset by 6, e.g. slot 2 adds 17 to every sortLayer value.
					tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().sortingOrder =
						GameLogic.Instance.fishes[listFishes[j]].sortLayer[k] + (5 + (6 * j));

					// Names containing "Right" follow isMirrored and names containing "Left"
					// follow isMirrored2. "Right" is tested first, and parts with neither keep
					// their current flipX.
					if ((GameLogic.Instance.fishes[listFishes[j]].isMirrored && (GameLogic.Instance.fishes[listFishes[j]].partName[k]
						.Contains("Right"))))
					{
						tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().flipX = true;
					}
					else if ((!GameLogic.Instance.fishes[listFishes[j]].isMirrored && (GameLogic.Instance.fishes[listFishes[j]].partName[k]
						.Contains("Right"))))
					{
						tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().flipX = false;
					}
					else if ((GameLogic.Instance.fishes[listFishes[j]].isMirrored2 && (GameLogic.Instance.fishes[listFishes[j]].partName[k]
						.Contains("Left"))))
					{
						tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().flipX = true;
					}
					else if ((!GameLogic.Instance.fishes[listFishes[j]].isMirrored2 && (GameLogic.Instance.fishes[listFishes[j]].partName[k]
						.Contains("Left"))))
					{
						tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetChild(0).GetChild(k).GetComponent<SpriteRenderer>().flipX = false;
					}
				}
				// Position, speed and start height are set only the first time a slot is filled;
				// inTank then stays true, so later fills keep the fish where it is.
				if (!tanks[tank].transform.GetChild(1).GetChild(j).GetComponent<FishBehaviour>().inTank)
				{
					float positionX = 0f;
					float positionY = 0f;
					// Even slots start on the left and odd slots on the right, stepping 1.44
					// outward and then back in. With 5 entries half is 2, so slots 0–4 get X
					// values -9.83, 9.83, -11.27, 11.27 and -9.83.
					if (j % 2 == 0)
					{
						if (j < (listFishes.Count - 1) / 2)
						{
							positionX = -9.83f - Mathf.Floor(j / 2) * 1.44f;
						}
						else
						{
							positionX = -9.83f - ((listFishes.Count - 1) / 2) * 1.44f + (Mathf.Floor(j / 2) * 1.44f);
						}
					}
					else
					{
						if (j < (listFishes.Count - 1) / 2)
						{
							positionX = 9.83f + Mathf.Floor(j / 2) * 1.44f;
						}
						else
						{
							positionX = 9.83f + ((listFishes.Count - 1) / 2) * 1.44f - Mathf.Floor(j / 2) * 1.44f;
						}
					}
					// Rows spread 5.8 units downward from 3.4: with 5 entries, slot 4 starts at
					// 3.4 - 4.64 = -1.24.
					positionY = 3.4f - (5.8f / listFishes.Count) * j;

					tanks[tank].transform.GetChild(1).GetChild(j).GetComponent<FishBehaviour>().speed = Random.Range(.5f, 1.2f);
					tanks[tank].transform.GetChild(1).GetChild(j).GetComponent<FishBehaviour>().startHeight = positionY;
					tanks[tank].transform.GetChild(1).GetChild(j).localPosition =
						new Vector3(positionX, positionY, 0f);
					tanks[tank].transform.GetChild(1).GetChild(j).GetComponent<FishBehaviour>().inTank = true;
				}
				// The saved digit '1', '2' or '3' sets the scale to 0.5, 0.65 or 0.8, and any
				// other character leaves it untouched. Even, left-side slots get a negative X
				// scale, which mirrors them.
				if (j % 2 == 0)
				{
					switch (fishCapture[listFishes[j]])
					{
						case '1':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(-.5f, .5f, 1);
								break;
							}
						case '2':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(-.65f, .65f, 1);
								break;
							}
						case '3':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(-.8f, .8f, 1);
								break;
							}
					}
				}
				else
				{
					switch (fishCapture[listFishes[j]])
					{
						case '1':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(.5f, .5f, 1);
								break;
							}
						case '2':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(.65f, .65f, 1);
								break;
							}
						case '3':
							{
								tanks[tank].transform.GetChild(1).GetChild(j).localScale = new Vector3(.8f, .8f, 1);
								break;
							}
					}
				}
				tanks[tank].transform.GetChild(1).GetChild(j).GetChild(0).GetComponent<Animator>().enabled = true;
			}
		}	
	}

	IEnumerator ActivateTank()
	{
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.5f);
		if (tank < tanks.Length)
		{
			// These four menu colliders are turned off so the menu cannot be tapped again during
			// the fade.
			transform.parent.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
			transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
			transform.parent.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
			transform.parent.GetChild(3).GetComponent<BoxCollider2D>().enabled = false;
			// PlayMiniGames and TreasureCollection read this static state to find the open tank's
			// background at child 2 + currentTank.
			TanksButton.isTank = true;
			TanksButton.currentTank = tank;
			fadeBlack.SetBool("Fade", true);

			yield return new WaitForSeconds(.5f);

			botTag.transform.GetChild(0).gameObject.SetActive(false);
			buttonTankBanner.transform.GetChild(0).gameObject.SetActive(false);
			EncryptedPlayerPrefs.SetInt("NewFish", 0);

			aquariumScroll.fPosy = 0f;
			bgAquarium.transform.localPosition = Vector3.zero;
			
			FillTankAquarium();
			
			fadeMoreTanks.SetBool("Fade", false);
			transform.parent.GetComponent<Animator>().SetBool("Grow", false);
			fadeBlack.SetBool("Fade", false);

			aquariumFishesParent.gameObject.SetActive(false);
			foreach (var collider in aquarium.GetComponentsInChildren<Collider2D>())
				collider.enabled = true;

			bgAquarium.SetActive(false);
			tanks[tank].SetActive(true);
			// Hiding the menu that holds this button comes last, because deactivating it stops
			// this coroutine.
			transform.parent.parent.gameObject.SetActive(false);
		}
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		StartCoroutine(ActivateTank());
	}
}
