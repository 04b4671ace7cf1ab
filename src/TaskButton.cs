using System.Collections;
using UnityEngine;

/// <summary>
/// Main menu task button. Its tag (child 0) shows the current task with the steps left; its tap
/// opens the task panel, which CancelTask closes.
/// </summary>
public class TaskButton : MonoBehaviour
{
    private Vector3 originalSize;
    /// <summary>
    /// Close button of the task panel: its parent is the panel, the panel's parent the task holder.
    /// </summary>
    public CancelTask cancelTask;

    void Start()
    {
        originalSize = transform.localScale;
        SetTag();
    }

    /// <summary>
    /// The inverse of CancelTask.DeactivateBanner; the panel's colliders come on after the 0.3 s
    /// grow.
    /// </summary>
    IEnumerator ActivateTask()
    {
        foreach (Collider2D collider in cancelTask.mainMenu.GetComponentsInChildren<Collider2D>())
            collider.enabled = false;
        cancelTask.transform.parent.parent.gameObject.SetActive(true);
        cancelTask.fadeTask.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        cancelTask.transform.parent.GetComponent<Animator>().SetBool("Grow", true);
        cancelTask.plusSprite.enabled = false;
        cancelTask.coinsImage.enabled = true;

        yield return new WaitForSeconds(0.3f);

        cancelTask.GetComponent<CircleCollider2D>().enabled = true;
        cancelTask.transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
    }

    void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateTask());
    }

    /// <summary>
    /// Rewrites the tag in the language saved in PlayerPrefs, the same text LanguageButtons writes
    /// on the language panel: "#" is replaced by the remaining steps, and no steps left reads
    /// TaskComplete.
    /// </summary>
    public void SetTag()
    {
        switch (PlayerPrefs.GetInt("language"))
        {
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

        EasyFontTextMesh tag = transform.GetChild(0).GetComponent<EasyFontTextMesh>();
        int task = EncryptedPlayerPrefs.GetInt("ActualTask");
        string steps = EncryptedPlayerPrefs.GetInt("Steps").ToString();

        if (EncryptedPlayerPrefs.GetInt("Steps") != 0)
        {
            if (task <= 2)
            {
                tag.Text = LocalizationText.GetText("Mission1").Replace("#", steps);
            }
            else if (task == 3 || task == 4)
            {
                tag.Text = LocalizationText.GetText("Mission2").Replace("#", steps);
            }
            else if (task >= 5 && task <= 7)
            {
                tag.Text = LocalizationText.GetText("Mission3").Replace("#", steps);
            }
            else if (task >= 11 && task <= 13)
            {
                tag.Text = LocalizationText.GetText("Mission5").Replace("#", steps);
            }
            else if (task >= 14 && task <= 16)
            {
                tag.Text = LocalizationText.GetText("Mission6").Replace("#", steps);
            }
            else if (task == 17 || task == 18)
            {
                tag.Text = LocalizationText.GetText("Mission7").Replace("#", steps);
            }
            else if (task >= 19 && task <= 21)
            {
                tag.Text = LocalizationText.GetText("Mission8").Replace("#", steps);
            }
            else
            {
                tag.Text = LocalizationText.GetText("Mission4").Replace("#", steps);
            }
        }
        else
        {
            tag.Text = LocalizationText.GetText("TaskComplete");
        }
    }
}
