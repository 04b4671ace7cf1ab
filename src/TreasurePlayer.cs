using UnityEngine;

/// <summary>
/// Player of the treasure runner. Its crash sensor is a child with CrashScript, which hands every
/// trigger contact to Crash.
/// </summary>
public class TreasurePlayer : MonoBehaviour {

    /// <summary>
    /// Tutorial stop: 1 means the player waits at the stop; the barriers' next puff cycle moves it
    /// to 2 and calls ActivateComponents, once.
    /// </summary>
    public int stopMovTutorial;

    /// <summary>
    /// Hands over to the player after the tutorial stop: its colliders are switched on.
    /// </summary>
    public void ActivateComponents()
    {
        foreach (Collider2D col in GetComponentsInChildren<Collider2D>(true))
        {
            col.enabled = true;
        }
    }

    /// <summary>
    /// A barrier reached the player: its colliders go off, so one crash is taken once, and the
    /// player plays its dead state.
    /// </summary>
    public void Crash(Collider2D coll)
    {
        foreach (Collider2D col in GetComponentsInChildren<Collider2D>(true))
        {
            col.enabled = false;
        }
        GetComponent<Animator>().SetBool("Dead", true);
    }
}
