using UnityEngine;

/// <summary>
/// Vertical scroll of the aquarium background. Panels disable it while they are open; entering a
/// tank or a mini game sets fPosy back to 0 along with the background's position.
/// </summary>
public class AquariumScroll : MonoBehaviour {

    public float fPosy;
}
