using UnityEngine;

/// <summary>
/// Mini game 2's logic; it holds the fish chosen for it in the aquarium.
/// </summary>
public class AquariumGameLogic2 : MonoBehaviour {

    /// <summary>
    /// Set by a fish tap in the aquarium (FishBehaviour); -1 means no fish was chosen, as a retry
    /// sets it.
    /// </summary>
    public static int fishSelected = -1;
}
