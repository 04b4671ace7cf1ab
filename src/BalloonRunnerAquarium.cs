/*
 * Drives one obstacle in the runner, whose moving root sits two levels above this object. On
 * enable it resets its visuals and gives the parent animator a random speed. Then it either loops
 * the root between y = -1 and y = -16 with a repeating MoveBalloon call (obstacleType 0) or runs
 * an endless inflate/deflate cycle. Touching the object named FishRunner starts the game's
 * EndGame, the fish's KillFish and its own KillBalloon, which hides it and deactivates the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonRunnerAquarium : MonoBehaviour
{
    [HideInInspector]
    public int rand;
    public int obstacleType;
    [HideInInspector]
    public int position;
    [HideInInspector]
    public float speed;
    Vector3 startPosition;
    Vector3 finalPosition;

    public AquariumGameLogic3 gameLogic3;

    public Sprite eyes;
    public GameObject[] sprites;
    public Sprite[] mouths;
    public Sprite[] bodies;
    public Sprite[] eyesClosed;
    public Sprite[] semiBlink;
    public Sprite[] eyesSemiClosed;
    public Sprite[] flipper;

    ParticleSystem.EmissionModule emi;

    /// <summary>
    /// Cancels any earlier move invoke and coroutines before choosing new behavior, so the object
    /// can be re-enabled and reused.
    /// </summary>
    void OnEnable()
    {
        
        emi = transform.parent.GetComponent<ParticleSystem>().emission;
        transform.GetComponent<CircleCollider2D>().enabled = true;
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].SetActive(true);
        }
        // The int overload of Random.Range excludes its max, so direction is 0 or 1, giving either
        // a negative speed from -3 to -1.51 or a positive one from 1.5 to 3.01.
        int direction = UnityEngine.Random.Range(0, 2);
        float speed2 = 0;
        if (direction == 1)
        {
            speed2 = UnityEngine.Random.Range(-3f, -1.51f);
        }
        else
        {
            speed2= UnityEngine.Random.Range(1.5f, 3.01f);
        }
        CancelInvoke("MoveBalloon");
        StopAllCoroutines();
        
      transform.parent.GetComponent<Animator>().SetFloat("speed",speed2);
        
        if (obstacleType == 0)
        {
            speed = 2.5f;
            InvokeRepeating("MoveBalloon", 0, 0.02f);
            transform.parent.GetComponent<Animator>().SetBool("Puff", true);
            if (rand == 1)
            {
                finalPosition = new Vector3(0, -1, 0);
                // Only y differs between the two ends; x and z are 0, so the root's x and z also
                // snap to 0 when it jumps back.
                startPosition = new Vector3(0, -15 - 1, 0);
            }
            else
            {
                startPosition = new Vector3(0, -1, 0);
                finalPosition = new Vector3(0, -15 - 1, 0);
            }
        }
        else
        {
           
            StopAllCoroutines();
            StartCoroutine(PuffCicle());
        }
    }
    /// <summary>
    /// Inclusive tolerance check: 1.05 against 1 with range 0.1 is true.
    /// </summary>
    bool Approximately(float a, float b, float range)
    {
        if (a <= b + range && a >= b - range)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    IEnumerator BubbleParticlesOff()
    {
        yield return new WaitForSeconds(0.5f);
        transform.parent.GetComponent<ParticleSystem>().Emit(5);
    }

    IEnumerator ParticlesOff()
    {
        yield return new WaitUntil(() => GetComponent<ParticleSystem>().particleCount == 0);
        transform.parent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// One 5 s inflate/deflate period, then starts itself again; StopAllCoroutines in OnEnable or
    /// deactivating the object ends the chain.
    /// </summary>
    IEnumerator PuffCicle()
    {


        if (position <= 0)
        {
          
            transform.parent.GetComponent<Animator>().SetBool("Puff", true);
            yield return new WaitForSeconds(0.5f);
            // Emits only if Puff is still set after the 0.5 s wait.
            if (transform.parent.GetComponent<Animator>().GetBool("Puff"))
            {
                GetComponent<ParticleSystem>().Emit(5);
            }

            yield return new WaitForSeconds(2f);
            transform.parent.GetComponent<Animator>().SetBool("Puff", false);
            yield return new WaitForSeconds(2.5f);
        }
        else
        {

            transform.parent.GetComponent<Animator>().SetBool("Puff", false);
            yield return new WaitForSeconds(2.5f);
            transform.parent.GetComponent<Animator>().SetBool("Puff", true);
            yield return new WaitForSeconds(0.5f);

            if (transform.parent.GetComponent<Animator>().GetBool("Puff"))
            {
                GetComponent<ParticleSystem>().Emit(5);
            }
            yield return new WaitForSeconds(2f);
        }

        StartCoroutine(PuffCicle());
    }

    /// <summary>
    /// EndGame runs as a coroutine on the game logic object, so it keeps going after KillBalloon
    /// deactivates this obstacle.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "FishRunner")
        {
            GetComponent<AudioFromAnim>().PlayAudioSFX(0);
            gameLogic3.StartCoroutine(gameLogic3.EndGame());
            coll.GetComponent<FishGame3Aquarium>().StartCoroutine(coll.GetComponent<FishGame3Aquarium>().KillFish());
            StartCoroutine(KillBalloon());
        }
    }
    /// <summary>
    /// Every per-type array needs an entry at typefish, and sprites needs at least 12 entries: two
    /// eye sets in 0 to 7, flippers in 8 and 9, mouths in 10 and 11.
    /// </summary>
    public void BuildFish(int typefish)
    {
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<SpriteRenderer>().sprite = bodies[typefish];

        sprites[0].transform.gameObject.SetActive(true);
        sprites[0].GetComponent<SpriteRenderer>().sprite = eyes;

        sprites[1].transform.gameObject.SetActive(true);
        sprites[1].GetComponent<SpriteRenderer>().sprite = eyesClosed[typefish];


        sprites[2].transform.gameObject.SetActive(true);
        sprites[2].GetComponent<SpriteRenderer>().sprite = semiBlink[typefish];

        sprites[3].transform.gameObject.SetActive(true);
        sprites[3].GetComponent<SpriteRenderer>().sprite = eyesSemiClosed[typefish];


        sprites[4].transform.gameObject.SetActive(true);
        sprites[4].GetComponent<SpriteRenderer>().sprite = eyes;

        sprites[5].transform.gameObject.SetActive(true);
        sprites[5].GetComponent<SpriteRenderer>().sprite = eyesClosed[typefish];


        sprites[6].transform.gameObject.SetActive(true);
        sprites[6].GetComponent<SpriteRenderer>().sprite = semiBlink[typefish];


        sprites[7].transform.gameObject.SetActive(true);
        sprites[7].GetComponent<SpriteRenderer>().sprite = eyesSemiClosed[typefish];


        sprites[8].transform.gameObject.SetActive(true);
        sprites[8].GetComponent<SpriteRenderer>().sprite = flipper[typefish];

        sprites[9].transform.gameObject.SetActive(true);
        sprites[9].GetComponent<SpriteRenderer>().sprite = flipper[typefish];

        sprites[10].transform.gameObject.SetActive(true);
        sprites[10].GetComponent<SpriteRenderer>().sprite = mouths[0];
        sprites[10].transform.gameObject.SetActive(true);

        sprites[11].GetComponent<SpriteRenderer>().sprite = mouths[1];
    }
    IEnumerator KillBalloon()
    {
        
        // Stops movement and sets the Dead state, then after 0.16 s bursts particles, hides every
        // sprite and deactivates the root.
        transform.parent.parent.GetComponent<Animator>().SetBool("Dead",true);
        CancelInvoke("MoveBalloon");
        yield return new WaitForSeconds(0.16f);

        GetComponent<ParticleSystem>().Emit(5);
        GetComponent<SpriteRenderer>().enabled = false;
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].SetActive(false);
        }
       
        transform.parent.parent.gameObject.SetActive(false);
    }
    void MoveBalloon()
    {
        // Within 0.1 of the end y the root jumps back to the start; at 2.5 × 0.02 = 0.05 units a
        // tick, the 15-unit trip takes about 300 ticks, 6 s.
        if (Approximately(transform.parent.parent.localPosition.y, finalPosition.y, 0.1f))
        {
            transform.parent.parent.localPosition = startPosition;
        }
        else
        {
            // Runs every 0.02 s, or once a frame when a frame takes longer, so each call covers the
            // longer of the two and the speed holds at any frame rate.
            transform.parent.parent.localPosition = Vector3.MoveTowards(transform.parent.parent.localPosition, finalPosition, speed * ((Time.deltaTime > 0.02f) ? Time.deltaTime : 0.02f));
        }
    }
    void OnDisable()
    {
        // Cancels the repeating move so a later enable starts from a single fresh invoke.
        CancelInvoke("MoveBalloon");
        StopCoroutine(ParticlesOff());
    }
}
