using UnityEngine;

/// <summary>
/// Main menu entry of one cat slot. phase is the slot's state (1 is back to idle and unequipped
/// after the garbage is sold); catPuppet is the slot's cat, whose body (child 0) carries the
/// Animator.
/// </summary>
public class CatsButton : MonoBehaviour
{
    public GameObject catPuppet;
    public int phase;

    /// <summary>
    /// The catnip button calls this only for active puppets.
    /// </summary>
    public void ActivateCatnip()
    {
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Catnip");
    }
}
