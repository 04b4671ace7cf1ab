/*
 * Forwards each 2D trigger entry to the parent's TreasurePlayer crash handling.
 */
using UnityEngine;

public class CrashScript : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D coll)
    {
        transform.parent.GetComponent<TreasurePlayer>().Crash(coll);
    }

}
