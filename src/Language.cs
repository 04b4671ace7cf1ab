/*
 * Shows the localized string for id on this object's text component. Start and OnEnable each read
 * the saved language index from PlayerPrefs and pass the matching code to
 * LocalizationText.SetLanguage. They then write LocalizationText.GetText(id) into a UI Text if one
 * is attached, otherwise into an EasyFontTextMesh. Because OnEnable repeats this, reactivating the
 * object picks up a language saved since it last ran.
 */
using UnityEngine;
using UnityEngine.UI;
public class Language : MonoBehaviour
{
    /// <summary>
    /// Key passed to LocalizationText.GetText.
    /// </summary>
    public string id;
    void Start()
    {
        // GetInt returns 0 when the key was never saved, so that case picks "EN"; an index outside
        // 0 to 11 matches no case and leaves LocalizationText on its current language.
        switch(PlayerPrefs.GetInt("language")){
            case 0:
                LocalizationText.SetLanguage("EN");
                break;
            case 1:
                LocalizationText.SetLanguage("ES");
                break;
            case 2:
                LocalizationText.SetLanguage("PO");
                break;
            case 3:
                LocalizationText.SetLanguage("CHS");
                break;
            case 4:
                LocalizationText.SetLanguage("CHT");
                break;
            case 5:
                LocalizationText.SetLanguage("GER");
                break;
            case 6:
                LocalizationText.SetLanguage("RU");
                break;
            case 7:
                LocalizationText.SetLanguage("TRK");
                break;
            case 8:
                LocalizationText.SetLanguage("JP");
                break;
            case 9:
                LocalizationText.SetLanguage("FR");
                break;
            case 10:
                LocalizationText.SetLanguage("KR");
                break;
            case 11:
                LocalizationText.SetLanguage("HD");
                break;
        }

        // A UI Text takes priority; the EasyFontTextMesh is written only when no Text is attached.
        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text=LocalizationText.GetText(id);
        }
        else
        {
            GetComponent<EasyFontTextMesh>().Text=LocalizationText.GetText(id);
        }
        
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the text is set twice then.
    /// </summary>
    private  void OnEnable()
    {
        // This mapping mirrors the one in Start; change both together.
        switch(PlayerPrefs.GetInt("language")){
            case 0:
                LocalizationText.SetLanguage("EN");
                break;
            case 1:
                LocalizationText.SetLanguage("ES");
                break;
            case 2:
                LocalizationText.SetLanguage("PO");
                break;
            case 3:
                LocalizationText.SetLanguage("CHS");
                break;
            case 4:
                LocalizationText.SetLanguage("CHT");
                break;
            case 5:
                LocalizationText.SetLanguage("GER");
                break;
            case 6:
                LocalizationText.SetLanguage("RU");
                break;
            case 7:
                LocalizationText.SetLanguage("TRK");
                break;
            case 8:
                LocalizationText.SetLanguage("JP");
                break;
            case 9:
                LocalizationText.SetLanguage("FR");
                break;
            case 10:
                LocalizationText.SetLanguage("KR");
                break;
            case 11:
                LocalizationText.SetLanguage("HD");
                break;
        }
        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text=LocalizationText.GetText(id);
        }
        else
        {
            GetComponent<EasyFontTextMesh>().Text=LocalizationText.GetText(id);
        }
    }
}
