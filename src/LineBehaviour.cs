using UnityEngine;

/// <summary>
/// Fishing line of mini game 1. The hooked fish's animation events (FishEvents) point its bait at
/// the fish's mouth or at the splash.
/// </summary>
public class LineBehaviour : MonoBehaviour {

    public Transform bait;
}
