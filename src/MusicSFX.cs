/*
 * Each instance is one label of an on/off pair chosen by musicSfx. Labels 1 and 2 set "music" to 1
 * and 0, and labels 3 and 4 set "SFX" to 1 and 0. On enable, the label matching the stored setting
 * is drawn in redText with its collider off, and the other is gray and clickable, so each pair
 * acts as a radio choice. A tap saves the setting, starts or stops the audio, marks this label
 * selected, and re-enables its sibling. The "on" label must be child 0 of the shared parent and
 * the "off" label child 1.
 */
using UnityEngine;

public class MusicSFX : MonoBehaviour
{
	private Vector3 originalSize;
	public int musicSfx;
	/// <summary>
	/// Channels are written as 0–255 and divided by 255, because Color takes values from 0 to 1.
	/// </summary>
	Color redText = new Color(255f/255f, 98f/255f, 59f/255f, 255f/255f);

	private void OnEnable()
	{
		// Captured on every enable rather than once in Start.
		originalSize = transform.localScale;
		// Stored values other than 0 and 1 leave the colour and collider as set in the scene.
		if (PlayerPrefs.GetInt("music") == 0)
		{
			if(musicSfx == 1)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
				GetComponent<BoxCollider2D>().enabled = true;
			}
			else if(musicSfx == 2)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = redText;
				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		else if (PlayerPrefs.GetInt("music") == 1)
		{
			if(musicSfx == 1)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = redText;
				GetComponent<BoxCollider2D>().enabled = false;
			}
			else if(musicSfx == 2)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
				GetComponent<BoxCollider2D>().enabled = true;
			}
		}
		if (PlayerPrefs.GetInt("SFX") == 0)
		{
			if(musicSfx == 3)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
				GetComponent<BoxCollider2D>().enabled = true;
			}
			else if(musicSfx == 4)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = redText;
				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		else if (PlayerPrefs.GetInt("SFX") == 1)
		{
			if(musicSfx == 3)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = redText;
				GetComponent<BoxCollider2D>().enabled = false;
			}
			else if(musicSfx == 4)
			{
				GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
				GetComponent<BoxCollider2D>().enabled = true;
			}
		}
		// For language 7 or 8, the "off" labels (2 and 4) sit at x 2.7 instead of 2.395.
		if(PlayerPrefs.GetInt("language")==7 || PlayerPrefs.GetInt("language")==8)
		{
			if(musicSfx==2 || musicSfx==4)
			{
				transform.localPosition = new Vector3(2.7f, 0f, 0f);
			}
		}
		else
		{
			if(musicSfx==2 || musicSfx==4)
			{
				transform.localPosition = new Vector3(2.395f, 0f, 0f);
			}
		}
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.9f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0,1f);
		// The tapped label becomes the selected one, red and unclickable, until its sibling is
		// tapped.
		GetComponent<EasyFontTextMesh>().FontColorTop = redText;
		GetComponent<BoxCollider2D>().enabled = false;
		if (musicSfx == 1)
		{
			PlayerPrefs.SetInt("music", 1);
			// The enumerator is stored in GameLogic.Instance.musicLoop and then started on
			// GameLogic itself.
			GameLogic.Instance.musicLoop = GameLogic.Instance.MusicLoop();
			GameLogic.Instance.StartCoroutine(GameLogic.Instance.musicLoop);
			transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
			transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
		} else if (musicSfx == 2)
		{
			PlayerPrefs.SetInt("music", 0);
			// Stops every coroutine running on GameLogic, not just the music loop. Then it stops
			// the AudioSource on the main camera's first child.
			GameLogic.Instance.StopAllCoroutines();
			Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Stop();
			transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
			transform.parent.GetChild(0).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
		} else if (musicSfx == 3)
		{
			PlayerPrefs.SetInt("SFX", 1);
			// Plays the camera's first two AudioSources. The first one's volume is set to 0.5 and
			// then replaced: 0.7 when ActualClimate is 3, otherwise 0.3.
			Camera.main.GetComponents<AudioSource>()[0].Play();
			Camera.main.GetComponents<AudioSource>()[0].volume = 0.5f;
			Camera.main.GetComponents<AudioSource>()[1].Play();
			if (EncryptedPlayerPrefs.GetInt("ActualClimate") == 3)
			{
				Camera.main.GetComponents<AudioSource>()[0].volume = 0.7f;
			}
			else
			{
				Camera.main.GetComponents<AudioSource>()[0].volume = 0.3f;
			}
			transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
			transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
		} else if (musicSfx == 4)
		{
			PlayerPrefs.SetInt("SFX", 0);
			// Turning SFX off stops both camera sources that label 3 starts.
			Camera.main.GetComponents<AudioSource>()[0].Stop();
			Camera.main.GetComponents<AudioSource>()[1].Stop();
			transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
			transform.parent.GetChild(0).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
		}
	}
}
