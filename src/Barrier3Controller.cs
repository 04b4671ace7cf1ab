/*
 * Runs the puff cycle for a two-level hierarchy: each child is a row of balloons, and each
 * balloon's first child carries the animator while its own child holds the collider and particles.
 * Enabling stops any earlier cycle, rebinds and re-arms every balloon with a random facing, then
 * starts the cycle. All waits are divided by speed, and each cycle may also advance the player's
 * tutorial state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barrier3Controller : MonoBehaviour {

    int rand;

    public float speed;

	public TreasurePlayer player;

    private void OnEnable()
    {
        // Clears a cycle left over from a previous enable so two never run at once.
        StopAllCoroutines();
        for (int j = 0; j < transform.childCount; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                transform.GetChild(j).GetChild(i).GetChild(0).GetComponent<Animator>().Rebind();
                transform.GetChild(j).GetChild(i).GetChild(0).GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
                rand = Random.Range(0, 2);
                if (rand == 0)
                {
                    transform.GetChild(j).GetChild(i).GetChild(0).localScale = new Vector3(-0.9f, 0.9f, 1.0f);
                }
                else
                {
                    transform.GetChild(j).GetChild(i).GetChild(0).localScale = new Vector3(0.9f, 0.9f, 1.0f);
                }
            }
        }
        StartCoroutine(PuffCicle());
    }

    IEnumerator PuffCicle()
    {
		// Checked at the start of every cycle, so the player is only activated once: the value
		// moves from 1 to 2 and no longer matches.
		if (player.stopMovTutorial == 1) {
			player.stopMovTutorial = 2;
			player.ActivateComponents ();
		}
        
        for (int j = 0; j < transform.childCount; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                transform.GetChild(j).GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", false);
            }
        }

        // With speed 2 the waits become 0.25 and 1.25 seconds, a 3-second cycle instead of 6.
        yield return new WaitForSeconds(0.5f / speed);

        for (int j = 0; j < transform.childCount; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                if (transform.GetChild(j).GetChild(i).GetChild(0).GetComponent<Animator>().GetBool("Puff"))
                {
                    transform.GetChild(j).GetChild(i).GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Emit(5);
                }
            }
        }

        yield return new WaitForSeconds(2.5f / speed);

        for (int j = 0; j < transform.childCount; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                transform.GetChild(j).GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", true);
            }
        }

        yield return new WaitForSeconds(0.5f / speed);

        for (int j = 0; j < transform.childCount; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                if (transform.GetChild(j).GetChild(i).GetChild(0).GetComponent<Animator>().GetBool("Puff"))
                {
                    transform.GetChild(j).GetChild(i).GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Emit(5);
                }
            }
        }

        yield return new WaitForSeconds(2.5f / speed);

        // Stops other cycles before the next one begins so only one keeps running.
        StopAllCoroutines();
        StartCoroutine(PuffCicle());
    }
}
