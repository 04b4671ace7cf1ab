using UnityEngine;

/// <summary>
/// Scroll of the achievement list in the status panel; the close button switches it off while the
/// panel fades.
/// </summary>
public class AchievementScroll : MonoBehaviour
{
}
