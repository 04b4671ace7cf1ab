/*
 * Patrols a piranha between its enable position and a target set by direction and distance,
 * starting once it is inside the camera view and stopping when it reaches the left edge. If the
 * object named FishRunner touches it, the game's end and the fish's death start. The piranha then
 * keeps hopping to random points around the fish, alternating sides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiranhaMiniGame3 : MonoBehaviour {

    int cicle;
    float speed;
    [HideInInspector]
    public int direction;
    [HideInInspector]
    public int distance;

    Vector3 startPos;
    Vector3 finalPos;
    public AquariumGameLogic3 gameLogic3;
    public FishGame3Aquarium fishRunner;

    ParticleSystem.EmissionModule emi;
	// Use this for initialization
	void OnEnable () {

        
        // Clears coroutines and repeating calls left from an earlier use before the patrol
        // restarts.
        StopAllCoroutines();
        CancelInvoke();
        speed = 1.5f;
        startPos = transform.localPosition;

        // The target is absolute in local space. For example, direction -1 and distance 2 give x =
        // -5, with y unchanged.
        finalPos = new Vector3(direction * 2.5f * distance, transform.localPosition.y, 0);

        // Faces the sprite along direction, whatever scale a turn or hop left on an earlier use.
        transform.localScale = new Vector3(direction, 1, 1);

        emi = GetComponent<ParticleSystem>().emission;
        GetComponent<CircleCollider2D>().enabled = true;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        StartCoroutine(MovePiranha());
	}

    /// <summary>
    /// Inclusive check that a lies within [b - range, b + range].
    /// </summary>
    bool Approximately(float a, float b, float range)
    {
        if ((a <= b + range) && (a >= b - range))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public IEnumerator MovePiranha()
    {
        
        // Waits without moving while the piranha is outside the viewport horizontally.
        while (Camera.main.WorldToViewportPoint(transform.position).x < 0 || Camera.main.WorldToViewportPoint(transform.position).x > 1)
        {
            yield return null;
        }

        // Ends once its viewport x is at or below 0, that is, at or past the left edge.
        while (Camera.main.WorldToViewportPoint(transform.position).x > 0)
        {
            
            // Within 0.1 of the target, the ends swap and the sprite flips, and it does not move
            // that frame.
            if (Approximately(transform.localPosition.x, finalPos.x, 0.1f))
            {
                direction *= -1;

                var aux = finalPos;

                finalPos = startPos;
                startPos = aux;

                transform.localScale = new Vector3(direction, 1, 1);
            }

            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, finalPos, speed * Time.deltaTime);

            }

            yield return new WaitForEndOfFrame();
        }
    }

    
    /// <summary>
    /// Picks an angle from a quarter-circle band: pi/4 to 3pi/4 when cicle is even, 5pi/4 to 7pi/4
    /// when odd. Since x is sin(angle), the point lies right of centre for even values and left for
    /// odd ones.
    /// </summary>
    public Vector3 GetPointOnUnitCircleCircumference(int cicle)
    {
        float angle = 0;
        if(cicle % 2 == 0)
        {
            angle = UnityEngine.Random.Range(  (1 / 2.0f)  *( Mathf.PI / 2.0f), (3 / 2.0f) * (Mathf.PI / 2.0f));
        }

        else
        {
            angle = UnityEngine.Random.Range((5 / 2.0f) * (Mathf.PI / 2.0f), (7 / 2.0f) * (Mathf.PI / 2.0f));

        }
        

        var rotation = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);

        return rotation.normalized;
    }

    void FishScale()
    {
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("Boing");

        // Places the piranha 0.6 units from the fish along that direction.
        transform.position = fishRunner.transform.position + GetPointOnUnitCircleCircumference(cicle) * 0.6f;
        transform.LookAt(fishRunner.transform.localPosition);

        // Gives scale x of -1 when right of the fish and 1 when left; Mathf.Sign(0) is 1, so the
        // exact centre counts as right.
        transform.localScale = new Vector3(Mathf.Sign(transform.position.x - fishRunner.transform.position.x) * -1, 1, transform.localScale.z);
        transform.localEulerAngles = new Vector3(0, 0,transform.localEulerAngles.x * -transform.localScale.x);

        cicle++;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {

        if(coll.gameObject.name == "FishRunner")
        {
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("Boing");
            gameLogic3.StartCoroutine(gameLogic3.EndGame());
            CancelInvoke();
            // After 0.5 s, FishScale repeats every 0.3 s; the CancelInvoke before it keeps repeats
            // from stacking.
            InvokeRepeating("FishScale", 0.5f,0.3f);
            coll.GetComponent<FishGame3Aquarium>().StartCoroutine(coll.GetComponent<FishGame3Aquarium>().KillFish());
            var emission = coll.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().emission;
            // Raises the emission rate of the fish's first grandchild particle system to 30 per
            // second.
            emission.rateOverTime = 30;
        }
    }


    void OnDisable()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        
    }
}
