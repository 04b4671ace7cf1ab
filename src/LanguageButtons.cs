/*
 * Arrow buttons that step through twelve languages, stored as an index under PlayerPrefs
 * "language". The index lives in a static field, so the left and right buttons share one cursor.
 * Each tap saves the index, calls taskButton.SetTag, updates the label and refreshes every text
 * mesh in mod.texts. It then adjusts sizes and positions for index 7, re-runs every Language
 * component, and rebuilds the mission text in the new language.
 */
using UnityEngine;

public class LanguageButtons : MonoBehaviour
{
	private Vector3 originalSize;
	public bool left;
	/// <summary>
	/// Shared by every instance. OnEnable reloads it from PlayerPrefs, so it follows the saved
	/// value.
	/// </summary>
	private static int languageID;
	public EasyFontTextMesh taskText, languageText;
	public TaskButton taskButton;
	public ModifyPlayerPrefs mod;
	public Language[] changeLocalization;
	/// <summary>
	/// Twelve entries. The 0–11 wrap bounds in OnMouseUp must stay in step with this length.
	/// </summary>
	private string[] TextsLocalization = new string[] { "English", "Español", "Português", "簡", "繁", "Deutsche", "Русский", "Türk", "日本語", "Français", "한국어", "हिन्दी" };

	private void OnEnable()
	{
		languageID = PlayerPrefs.GetInt("language");
		if (left)
		{
			// Only the instance with left set writes the label on enable.
			languageText.Text = TextsLocalization[PlayerPrefs.GetInt("language")];
		}
	}

	void Start()
	{
		originalSize = transform.localScale;
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		// Left steps down and wraps from 0 to 11. Right steps up and wraps from 11 to 0. Example:
		// right at 5 gives 6.
		if (left == true)
		{
			if (languageID > 0)
			{
				languageID--;
			}
			else
			{
				languageID = 11;
			}
		}
		else
		{
			if (languageID < 11)
			{
				languageID++;
			}
			else
			{
				languageID = 0;
			}
		}
		PlayerPrefs.SetInt("language", languageID);
		taskButton.SetTag();
		languageText.Text = TextsLocalization[PlayerPrefs.GetInt("language")];
		for (int i = 0; i < mod.texts.Length; i++)
		{
			mod.texts[i].RefreshMesh(true, true);
		}
		// For index 7 (the "Türk" entry), entries 1 through 10 use size 0.55 instead of 0.57. The
		// array must hold at least 11 elements.
		if (PlayerPrefs.GetInt("language") == 7)
		{
			for (int i = 1; i <= 10; i++)
			{
				changeLocalization[i].GetComponent<EasyFontTextMesh>().Size = 0.55f;
			}
		}
		else
		{
			for (int i = 1; i <= 10; i++)
			{
				changeLocalization[i].GetComponent<EasyFontTextMesh>().Size = 0.57f;
			}
		}
		// Disabling and then enabling each component makes Unity run its OnDisable and OnEnable
		// again, now under the new index.
		for (int i = 0; i < changeLocalization.Length; i++)
		{
			changeLocalization[i].enabled = false;
			changeLocalization[i].enabled = true;
		}
		// Index 7 also moves entries 2 and 5 from x 1.07 to x 0.8.
		if (PlayerPrefs.GetInt("language") == 7)
		{
			changeLocalization[2].transform.localPosition = new Vector3(0.8f, 0f, 0f);
			changeLocalization[5].transform.localPosition = new Vector3(0.8f, 0f, 0f);
		}
		else
		{
			changeLocalization[2].transform.localPosition = new Vector3(1.07f, 0f, 0f);
			changeLocalization[5].transform.localPosition = new Vector3(1.07f, 0f, 0f);
		}
		// Steps at 0 shows TaskComplete. Otherwise ActualTask picks a Mission key, and "#" is
		// replaced with Steps. Example: ActualTask 12 with Steps 5 gives Mission5 with "5".
		// ActualTask values 8 to 10 and above 21 fall through to Mission4.
		if (EncryptedPlayerPrefs.GetInt("Steps") != 0)
		{
			if (EncryptedPlayerPrefs.GetInt("ActualTask") <= 2)
			{
				taskText.Text = LocalizationText.GetText("Mission1").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3 || EncryptedPlayerPrefs.GetInt("ActualTask") == 4)
			{
				taskText.Text = LocalizationText.GetText("Mission2").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") >= 5 && EncryptedPlayerPrefs.GetInt("ActualTask") <= 7)
			{
				taskText.Text = LocalizationText.GetText("Mission3").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") >= 11 && EncryptedPlayerPrefs.GetInt("ActualTask") <= 13)
			{
				taskText.Text = LocalizationText.GetText("Mission5").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") >= 14 && EncryptedPlayerPrefs.GetInt("ActualTask") <= 16)
			{
				taskText.Text = LocalizationText.GetText("Mission6").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 17 || EncryptedPlayerPrefs.GetInt("ActualTask") == 18)
			{
				taskText.Text = LocalizationText.GetText("Mission7").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") >= 19 && EncryptedPlayerPrefs.GetInt("ActualTask") <= 21)
			{
				taskText.Text = LocalizationText.GetText("Mission8").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
			else
			{
				taskText.Text = LocalizationText.GetText("Mission4").Replace("#", EncryptedPlayerPrefs.GetInt("Steps").ToString());
			}
		}
		else
		{
			taskText.Text = LocalizationText.GetText("TaskComplete");
		}
	}
}
