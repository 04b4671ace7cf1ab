/*
 * Resets a single barrier each time it is enabled. Both animators are rebound, and the parent's
 * Movement clip restarts at a phase set by the two public floats. The child is puffed, mirrored at
 * random and given a random spin speed.
 */
using UnityEngine;

public class Barrier1Controller : MonoBehaviour {

    public float typeBarrier;

    int rand;

    float velRotation;

    public float barrierNumber;

    private void OnEnable()
    {
        GetComponent<Animator>().Rebind();
        transform.GetChild(0).GetComponent<Animator>().Rebind();
        transform.GetChild(0).localScale = new Vector3(0.9f, 0.9f, 1.0f);
        // The third argument is a normalized time, so barrierNumber 2 with typeBarrier 0.25 starts
        // the clip halfway through.
        GetComponent<Animator>().Play("Movement", 0, (barrierNumber * typeBarrier));
        transform.GetChild(0).GetComponent<Animator>().SetBool("Puff", true);
        transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Emit(5);
        transform.GetChild(0).GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        rand = Random.Range(0, 2);
        if (rand == 0)
        {
            transform.GetChild(0).localScale = new Vector3(-0.9f, 0.9f, 1.0f);
        }
        else
        {
            transform.GetChild(0).localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }
        rand = Random.Range(0, 2);
        if (rand == 0)
        {
            velRotation = Random.Range(-3f, -1.51f);
        }
        else
        {
            velRotation = Random.Range(1.5f, 3.01f);
        }
        transform.GetChild(0).GetComponent<Animator>().SetFloat("speed", velRotation);
    }
}
