/*
 * Drives a group of balloons, one per child, each with an animated body whose own child holds the
 * particle system and collider. Enabling the group rebinds every animator, randomizes facing and
 * spin, and sets the group's travel direction for runners. It then starts a repeating puff cycle,
 * which keeps a reference in puffCicle so disabling can stop whichever run is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barrier2Controller : MonoBehaviour {

    public bool runner;

    /// <summary>
    /// Only read when runner is true; positions 1, 3 and 5 play the group animation backwards,
    /// every other value forwards.
    /// </summary>
    [HideInInspector]
    public int posRunner;

    int rand;

    /// <summary>
    /// Selects the phase: 1 puffs in the first half of the cycle, any other value in the second.
    /// </summary>
    public int circleBalloon;

    float velRotation;

    IEnumerator puffCicle;

    private void OnEnable()
    {
        GetComponent<Animator>().Rebind();
        for (int i = 0; i < transform.childCount; i++)
        {

            transform.GetChild(i).GetChild(0).GetComponent<Animator>().Rebind();
            rand = Random.Range(0, 2);
            // Runner balloons keep their prefab facing; only the others are mirrored at random.
            if (!runner)
            {

                if (rand == 0)
                {
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(-0.9f, 0.9f, 1.0f);
                }
                else
                {
                    transform.GetChild(i).GetChild(0).localScale = new Vector3(0.9f, 0.9f, 1.0f);
                }

            }
            transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
            // Random.Range with ints excludes 2, so rand is 0 or 1; the float ranges give a spin
            // magnitude of about 1.5 to 3 in either direction.
            rand = Random.Range(0, 2);
            if (rand == 0)
            {
                velRotation = Random.Range(-3f, -1.51f);
            }
            else
            {
                velRotation = Random.Range(1.5f, 3.01f);
            }
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetFloat("speed", velRotation);
        }
        if (runner)
        {
            if (posRunner == 1 || posRunner == 3 || posRunner == 5)
            {
                GetComponent<Animator>().SetFloat("speed", -1.0f);
            }
            else
            {
                GetComponent<Animator>().SetFloat("speed", 1.0f);
            }
        }
        puffCicle = PuffCicle();
        StartCoroutine(puffCicle);
    }

    IEnumerator PuffCicle()
    {
        if (circleBalloon == 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", true);
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", false);
            }
        }

        // Emission waits half a second after the flag change, and only balloons whose Puff is true
        // emit, so the half of the cycle with Puff false stays silent.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetChild(0).GetComponent<Animator>().GetBool("Puff"))
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Emit(5);
            }
        }

        yield return new WaitForSeconds(2.5f);

        if (circleBalloon == 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", false);

            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("Puff", true);
            }
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetChild(0).GetComponent<Animator>().GetBool("Puff"))
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Emit(5);
            }
        }

        yield return new WaitForSeconds(2.5f);

        // Starting a fresh instance instead of looping restarts the 6-second cycle, and storing it
        // keeps OnDisable pointed at the live run.
        puffCicle = PuffCicle();
        StartCoroutine(puffCicle);
    }

    private void OnDisable()
    {
        StopCoroutine(puffCicle);
    }
}
