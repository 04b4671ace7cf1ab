/*
 * Shares a screenshot. On release it plays a sound and starts TakePhoto, which captures the whole
 * screen into a texture and hands it to the native share sheet; ShowShare only logs the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

public class ShareMiniGames : MonoBehaviour
{
	private Vector3 originalSize;
	private Texture2D screenShot;
	private Rect rect;
	private SpriteRenderer sprite;
	Texture2D textureBytes;
	private static VoxelBusters.NativePlugins.UI.AlertDialogCompletion nf;


	void Start()
	{
		originalSize = transform.localScale;
	}

	/// <summary>
	/// Shows a localized alert whatever the value of _saved.
	/// </summary>
	void SaveImageToGalleryFinished(bool _saved)
	{
		ShowAlertDialogWithSingleButton();
	}

	private void ShowAlertDialogWithSingleButton()
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton(LocalizationText.GetText("ImageTitle"), LocalizationText.GetText("ImageBody"), LocalizationText.GetText("Ok"), (_buttonPressed) =>
		{
			return;
		});
	}

	private void ShowShare(eShareResult _eResult)
	{
		Debug.Log(_eResult);
	}

	IEnumerator TakePhoto()
	{
		// Reading pixels has to wait until the frame has finished rendering.
		yield return new WaitForEndOfFrame();

		// The previous screenshot texture is destroyed before a new one is made, so repeated
		// shares do not pile up textures.
		Destroy(screenShot);
		rect = new Rect(0, 0, Screen.width, Screen.height);
		screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		if (screenShot != null)
		{
			screenShot.ReadPixels(rect, 0, 0);
			screenShot.Apply();
			textureBytes = screenShot;

			ShareSheet shareSheet = new ShareSheet();
			shareSheet.AttachImage(textureBytes);

			NPBinding.Sharing.ShowView(shareSheet, ShowShare);
		}
	}

	private void OnMouseDown()
	{
		GetComponent<Animator>().enabled = false;
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<Animator>().enabled = true;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		StartCoroutine(TakePhoto());
	}
}
