using UnityEngine;

/// <summary>
/// Tutorial pointer of the gear screen; the rod button and the description close button only hold
/// a reference to it.
/// </summary>
public class TutorialButton : MonoBehaviour
{
}
