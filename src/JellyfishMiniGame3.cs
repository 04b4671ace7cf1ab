/*
 * Bobs a jellyfish vertically between y 0 and a turning point once it has entered the camera view,
 * and stops when it passes the left edge of the view. It travels down at a constant speed and up
 * by easing. Touching the object named FishRunner ends the game, plays the jellyfish's enter
 * animation and kills the fish.
 */
using System.Collections;
using UnityEngine;

public class JellyfishMiniGame3 : MonoBehaviour
{
    float speed;
    public int direction;
    public int distance;
    Vector3 startPos;
    Vector3 finalPos;

    public AquariumGameLogic3 gameLogic3;

    void OnEnable()
    {
        speed = 2;
        startPos = new Vector3(transform.localPosition.x, 0, 0);
        // Example: direction 1 with distance 2 gives a turning point at y 5, and direction -1
        // gives y -5. Any direction other than ±1 picks no idle animation.
        finalPos = new Vector3(transform.localPosition.x, direction * 2.5f * distance, 0);
        GetComponent<CircleCollider2D>().enabled = true;
        StartCoroutine(MoveJellyfish());
        if (direction == 1)
        {
            transform.GetComponent<Animator>().SetBool("Up", true);
            transform.GetComponent<Animator>().Play("JellyfishIdleUp", 0, 0.0f);
        }
        else if (direction == -1)
        {
            transform.GetComponent<Animator>().SetBool("Up", false);
            transform.GetComponent<Animator>().Play("JellyfishIdleDown", 0, 0.0f);
        }

    }

    private bool Approximately(float a, float b, float range)
    {
        if (a <= (b + range) && a >= (b - range))
            return true;
        else
            return false;
    }

    IEnumerator MoveJellyfish()
    {
        // Waits until the viewport x is within 0 to 1, meaning the jellyfish is inside the view
        // horizontally.
        while (Camera.main.WorldToViewportPoint(transform.position).x < 0 ||
               Camera.main.WorldToViewportPoint(transform.position).x > 1)
        {
            yield return null;
        }

        // Ends once the viewport x is 0 or less, that is, at or past the left edge.
        while (Camera.main.WorldToViewportPoint(transform.position).x > 0)
        {
            // At the target, swaps the endpoints and toggles Up, so the next pass runs back the
            // other way.
            if (Approximately(transform.localPosition.y, finalPos.y, 0.1f))
            {
                direction *= -1;
                transform.GetComponent<Animator>().SetBool("Up", !transform.GetComponent<Animator>().GetBool("Up"));
                Vector3 tempPos = finalPos;
                finalPos = startPos;
                startPos = tempPos;
            }
            else if (finalPos.y < startPos.y)
            {
                // Downward legs move at a constant speed / 1.5, about 1.33 units per second.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, finalPos, (speed / 1.5f) * Time.deltaTime);
            }
            else
            {
                // Each frame covers the fraction speed times deltaTime of the remaining gap, so
                // the jellyfish slows near the top until it comes within 0.1.
                transform.localPosition = Vector3.Lerp(transform.localPosition, finalPos, speed * Time.deltaTime);
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("JellyFishUp"))
                {
                    // Playback speed is the remaining fraction plus 0.3; halfway up this gives
                    // 0.8.
                    GetComponent<Animator>().SetFloat("Speed", (Vector3.Distance(transform.localPosition, finalPos) / Vector3.Distance(startPos, finalPos)) + 0.3f);
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "FishRunner")
        {
            gameLogic3.StartCoroutine(gameLogic3.EndGame());
            GetComponent<Animator>().SetTrigger("Enter");
            coll.GetComponent<FishGame3Aquarium>().StartCoroutine(coll.GetComponent<FishGame3Aquarium>().KillFish());
        }
    }
}
