/*
 * Opens the native share sheet with the assigned texture when the button is released, through the
 * NPBinding API; the share result is only written to the log.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public class ShareButton : MonoBehaviour {

	Vector3 originalSize;

	public Texture2D textureBytes;

	void Start () {

		originalSize = this.transform.localScale;

	}
		
	/// <summary>
	/// Gallery-save callback: it shows the same localized single-button dialog whatever _saved is,
	/// and pressing the button does nothing more.
	/// </summary>
	void SaveImageToGalleryFinished(bool _saved){

		ShowAlertDialogWithSingleButton ();

	}

	void ShowAlertDialogWithSingleButton ()
	{		
		NPBinding.UI.ShowAlertDialogWithSingleButton(LocalizationText.GetText ("ImageTitle"), LocalizationText.GetText ("ImageBody"), LocalizationText.GetText("Ok"), (string _buttonPressed) =>
			{
		});

	}

	private void ShowShare (eShareResult _eResult)
	{

		Debug.Log(_eResult);

	}

	void OnMouseDown () {

		// The Animator is off while the button is held, so only the 0.8 shrink applies until
		// release.
		GetComponent<Animator> ().enabled = false;

		transform.localScale *= 0.8f;

	}

	void OnMouseUp(){

		transform.localScale = originalSize;

		GetComponent<Animator> ().enabled = true;

		GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 1f);

		ShareSheet builder = new ShareSheet ();

		builder.AttachImage (textureBytes);


		NPBinding.Sharing.ShowView (builder, ShowShare);
	}

}
