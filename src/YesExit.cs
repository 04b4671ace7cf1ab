/*
 * Shrinks while pressed, and on release restores its size, plays a sound and quits the
 * application.
 */
using UnityEngine;

public class YesExit : MonoBehaviour
{
    Vector3 originalSize;
    
    void Start()
    {
        originalSize = transform.localScale;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        Application.Quit();
    }
}
