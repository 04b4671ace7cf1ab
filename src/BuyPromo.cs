/*
 * Pressing shrinks the button to 90% scale, and releasing restores the scale saved in Start and
 * requests a consumable purchase for an id built from promoNumber. OnEnable sizes the child
 * label's font from the saved language setting.
 */
using UnityEngine;

public class BuyPromo : MonoBehaviour {

    Vector3 originalSize;
    public int promoNumber;

    void OnEnable()
    {
        // The language is read again on every enable, so the first child's font size follows it.
        // Unlisted values, including an unset key (which reads as 0), get 0.63.
        if (PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 2)
        {
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.48f;
        }
        else if (PlayerPrefs.GetInt("language") == 6 || PlayerPrefs.GetInt("language") == 7)
        {
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.50f;
        }
        else if (PlayerPrefs.GetInt("language") == 9)
        {
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.59f;
        }
        else
        {
            transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
        }
    }

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
	}
	
    void OnMouseDown ()
    {
        transform.localScale *= 0.9f;
    }

    void OnMouseUp ()
    {
        transform.localScale = originalSize;
        // With promoNumber 3, the requested id is "promo3_id".
        IAPManager.Instance.BuyConsumable("promo" + promoNumber + "_id");
    }
}
