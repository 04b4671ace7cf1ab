using UnityEngine;

/// <summary>
/// Gear button of a cat slot. It carries an Animator ("Toing") and a SpriteRenderer; the rod, line
/// and bait buttons switch its sprite between the normal look and the yellow bait warning shown
/// while the equipped bait does not suit the climate.
/// </summary>
public class GearOption : MonoBehaviour
{
    public Sprite normal;
    public Sprite yellowBait;
}
