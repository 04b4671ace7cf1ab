using UnityEngine;

public class WaveController : MonoBehaviour
{
    public int waveNumber;

    void OnEnable()
    {
        // Each wave number offsets the start by a quarter of the clip's normalized time, so 4
        // steps cover one cycle.
        GetComponent<Animator>().Play("WaveMovement", 0, waveNumber * 0.25f); // start each wave on different frames
    }

}
