/*
 * Drives the player fish in an aquarium mini-game. While a touch is held, the fish is steered
 * toward the touch point through its Rigidbody2D. On release, it glides on a repeating timer
 * toward the release point until it is within 0.1 on both axes. A second repeating timer bobs the
 * child sprite on a sine wave and checks whether the fish has reached x -10 or less, which kills
 * it and asks the game logic to end the game. ResetComponents puts the fish back in its starting
 * pose, and ActivatePlayer re-arms it; KillFish and WinLevel stop the timers and drop the touch
 * handlers.
 */
using System.Collections;
using UnityEngine;

public class FishGame3Aquarium : MonoBehaviour
{
    /// <summary>
    /// Current movement speed: the distance to the target, capped at 1, times startSpeed. TouchDown
    /// also feeds it to the inner animator's playback speed.
    /// </summary>
    float speed;
    float startSpeed;
    /// <summary>
    /// Point where the last touch was released; MoveFish glides toward it.
    /// </summary>
    Vector3 lastPos;
    public AquariumGameLogic3 gameLogic3;

    public SpriteRenderer[] sprites;

    private float accFactor;

    // Use this for initialization
    void Start()
    {
        // Speed multiplier, so the computed speed never exceeds 6 units per second.
        startSpeed = 6f;
    }

    void OnEnable()
    {
        // ResetComponents removes the touch handlers and cancels all invokes first, so the
        // subscriptions and the repeating call below are not doubled when the object is
        // re-enabled.
        ResetComponents();
        transform.GetChild(0).GetChild(0).GetComponent<Animator>().speed = 2;
        InvokeRepeating("SinMovement", 0, 0.02f);
        GetComponent<CircleCollider2D>().enabled = true;
        EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_TouchDown += TouchDown;
        EasyTouch.On_TouchUp += TouchUp;
    }


    public void ResetComponents()
    {
        CancelInvoke();
        speed = 0;
        // Turns off the inner particle emission and sets the body's emission to 3 per second.
        var emision = transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().emission;
        emision.rateOverTime = 0f;
        var em = transform.GetComponent<ParticleSystem>().emission;
        em.rateOverTime = 3f;
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
        lastPos = new Vector3(0, 0, 0);
        transform.localPosition = new Vector3(-6.38f, 0, 0);
        // A negative x scale is the facing TouchDown uses when swimming toward larger x.
        transform.localScale = new Vector3(-0.8f, 0.8f, 0f);
        // Removing a handler that was never added does nothing, so this is harmless on first use.
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
        // Rebinding returns the body animator to its default state after a previous KillFish run.
        transform.GetChild(0).GetComponent<Animator>().Rebind();

    }

    /// <summary>
    /// Expects ResetComponents to have run first, because it adds handlers and a repeating
    /// SinMovement without removing any earlier ones.
    /// </summary>
    public void ActivatePlayer()
    {
        InvokeRepeating("SinMovement", 0, 0.02f);
        var emision = transform.GetComponent<ParticleSystem>().emission;
        emision.rateOverTime = 3f;
        GetComponent<CircleCollider2D>().enabled = true;
        transform.localPosition = new Vector3(-6.38f, 0, 0);
        EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_TouchDown += TouchDown;
        EasyTouch.On_TouchUp += TouchUp;

    }

    /// <summary>
    /// Inclusive range test; for example a = 5.05, b = 5, range 0.1 gives true.
    /// </summary>
    private bool Approximately(float a, float b, float range)
    {
        if (a <= (b + range) && a >= (b - range))
            return true;
        else
            return false;
    }

    void SinMovement()
    {
        // Offsets the child by sin(2t)/4, so it bobs between -0.25 and 0.25 with a period of π
        // seconds.
        transform.GetChild(0).localPosition = new Vector3(0, Mathf.Sin(2 * Time.time) / 4, 0);

        // KillFish cancels all invokes before its first yield, so this branch fires only once even
        // though the check repeats every 0.02 s.
        if (transform.localPosition.x <= -10)
        {
            StartCoroutine(KillFish());
            gameLogic3.StartCoroutine(gameLogic3.EndGame());
        }
    }

    void MoveFish()
    {
        // The distance is capped at 1, so the fish eases in only over the last unit: a distance of
        // 0.5 gives speed 3, while a distance of 4 gives 6.
        speed = Mathf.Clamp(Vector3.Distance(lastPos, transform.localPosition), 0.0f, 1) * startSpeed;

        if (Approximately(transform.localPosition.x, lastPos.x, 0.1f) &&
           Approximately(transform.localPosition.y, lastPos.y, 0.1f))
        {
            CancelInvoke("MoveFish");
            transform.localScale = new Vector3(-0.8f, 0.8f, 0f);
        }
        else
        {
            // MoveTowards never overshoots lastPos.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, lastPos, speed * Time.deltaTime);
        }
    }

    public void WinLevel()
    {
        // Stops input and both timers but leaves the collider and particles as they are.
        CancelInvoke();
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
        transform.localScale = new Vector3(-0.8f, 0.8f, 0f);
    }

    /// <summary>
    /// Everything before the yield runs immediately on StartCoroutine. After 0.16 s, the sprites
    /// are hidden, a burst of 5 particles plays, and the body's emission stops.
    /// </summary>
    public IEnumerator KillFish()
    {
        CancelInvoke();
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        transform.GetChild(0).GetComponent<Animator>().SetBool("Dead", true);

        yield return new WaitForSeconds(0.16f);

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = false;
        }

        transform.GetChild(0).GetComponent<ParticleSystem>().Emit(5);
        ParticleSystem.EmissionModule emission = GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = 0;

    }

    void On_TouchStart(Gesture gesture)
    {
        // A new touch cancels any glide, so the drag takes over.
        CancelInvoke("MoveFish");
    }

    void TouchDown(Gesture gesture)
    {
        // Touches on the object named PauseButton are ignored.
        if (gesture.pickObject == null ||
            (gesture.pickObject != null && gesture.pickObject.name != "PauseButton"))
        {
            // Takes the touch point at depth 10. Example: a distance of 0.4 gives speed 2.4.
            speed = Mathf.Clamp(Vector3.Distance(gesture.GetTouchToWordlPoint(10), transform.localPosition), 0.0f, 1) * startSpeed;

            transform.GetChild(0).GetChild(0).GetComponent<Animator>().speed = speed;

            Vector3 moveTo = new Vector3(gesture.GetTouchToWordlPoint(10).x, gesture.GetTouchToWordlPoint(10).y, 0f);
            // Moving toward smaller x adds 2.5 to the speed, so with speed 2.4 the fish moves at
            // 4.9 units per second. The sign of the x scale flips the sprite, and a touch at
            // exactly the same x moves nothing.
            if (transform.localPosition.x < gesture.GetTouchToWordlPoint(10).x)
            {
                GetComponent<Rigidbody2D>().MovePosition(Vector3.MoveTowards(transform.localPosition, moveTo, speed * Time.deltaTime));
                transform.localScale = new Vector3(-0.8f, 0.8f, 1);
            }
            else if (transform.localPosition.x > gesture.GetTouchToWordlPoint(10).x)
            {
                GetComponent<Rigidbody2D>().MovePosition(Vector3.MoveTowards(transform.localPosition, moveTo, (2.5f + speed) * Time.deltaTime));
                transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }

        }
    }
    void TouchUp(Gesture gesture)
    {
        if (gesture.pickObject == null ||
            (gesture.pickObject != null && gesture.pickObject.name != "PauseButton"))
        {
            // Records the release point and starts the glide every 0.02 s; the next touch start
            // cancels it.
            lastPos = new Vector3(gesture.GetTouchToWordlPoint(10).x, gesture.GetTouchToWordlPoint(10).y, 0f);
            InvokeRepeating("MoveFish", 0, 0.02f);
        }
    }

    /// <summary>
    /// EasyTouch events are static, so the handlers must be removed to stop them calling into a
    /// disabled or destroyed fish.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
    }
}
