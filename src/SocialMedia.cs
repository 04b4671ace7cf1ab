/*
 * Works as a social link button: pressing shrinks it to 90%, and releasing restores its scale and
 * opens the external page chosen by socialButton.
 */
using UnityEngine;

public class SocialMedia : MonoBehaviour {

    Vector3 originalSize;
    public int socialButton;
    
	// Use this for initialization
	void Start () {
        originalSize = transform.localScale;
	}
	
    void OnMouseDown ()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;

        // Values other than 1 or 2 open nothing.
        if (socialButton == 1)
        {
            Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
        }
        else if (socialButton == 2)
        {
            Application.OpenURL("https://www.twitter.com/ExampleStudio");
        }
    }
}
