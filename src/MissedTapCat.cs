using System.Collections;
using UnityEngine;

/// <summary>
/// Face of a cat puppet, on the puppet's body. The gear buttons and the cat builder set it from the
/// bait against the climate: "o,D" is the content face, "Ò,c" the angry one (eyes before the comma,
/// mouth after it). wrongBait records that the equipped bait does not suit the climate.
/// </summary>
public class MissedTapCat : MonoBehaviour
{
    public bool wrongBait;
    /// <summary>
    /// Mouths by face: 0 angry ("c"), 2 content ("D"). The cat builder copies the chosen cat's idle
    /// mouth into 2.
    /// </summary>
    public Sprite[] spritesMouth;
    public SpriteRenderer mouth;
    /// <summary>
    /// Frowning brows, shown only with the angry eyes ("Ò").
    /// </summary>
    public GameObject angryBrows;
    /// <summary>
    /// Closed eyelids, shown for a moment on each blink.
    /// </summary>
    public SpriteRenderer[] blinks;

    public void BuildCatFace(string face)
    {
        string[] parts = face.Split(',');

        angryBrows.SetActive(parts[0] == "Ò");

        if (parts[1] == "D")
        {
            mouth.sprite = spritesMouth[2];
        }
        else if (parts[1] == "c")
        {
            mouth.sprite = spritesMouth[0];
        }
    }

    /// <summary>
    /// Blinks every 2 to 5 seconds until the coroutines are stopped; callers stop them before they
    /// restart it or build the angry face.
    /// </summary>
    public IEnumerator Blink()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2f, 5f));
            for (int i = 0; i < blinks.Length; i++)
            {
                blinks[i].enabled = true;
            }
            yield return new WaitForSeconds(0.15f);
            for (int i = 0; i < blinks.Length; i++)
            {
                blinks[i].enabled = false;
            }
        }
    }
}
