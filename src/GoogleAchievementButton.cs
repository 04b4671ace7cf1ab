/*
 * Shows the game-services achievements screen when tapped, signing in first if needed; on iPhone
 * the button's parent is hidden on enable. On release with no network, an error alert appears.
 * With the encrypted GoogleSignIn flag at 1, the achievements UI opens only if the local user is
 * authenticated. Otherwise Google sign-in gives an ID token that is exchanged for a Firebase
 * credential, and a successful Firebase sign-in sets the flag to 1 and opens the achievements UI.
 */
using UnityEngine;
using System.Threading.Tasks;
using Firebase.Extensions;
using VoxelBusters.NativePlugins;
using System;

public class GoogleAchievementButton : MonoBehaviour {

	Vector3 originalSize;

	/// <summary>
	/// Called when the achievements view closes; the error string is ignored and only a log line is
	/// written.
	/// </summary>
	void ServiceClosedCallback(string _error) {
		Debug.Log("Achievements view dismissed.");
	}

	void AlertDialogClosed(string _buttonPressed) {
		Debug.Log("Alert dialog closed");
		Debug.Log("ButtonPressed=" + _buttonPressed);
	}

	void OnEnable() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			transform.parent.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}

	void OnMouseDown(){
		transform.localScale *= 0.8f;
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (EncryptedPlayerPrefs.GetInt ("GoogleSignIn") == 1) {
				// If the flag is 1 but the user is not authenticated, the tap only plays the
				// sound.
				if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
					//With this statement I can see all of my achievements
					NPBinding.GameServices.ShowAchievementsUI(ServiceClosedCallback);		
				}

			} else { //I first do sign in firebase auth
				// Uses the shared FirebaseAuth instance held statically by ModifyPlayerPrefs.
				Firebase.Auth.FirebaseAuth auth = ModifyPlayerPrefs.auth;
				Debug.Log(Google.GoogleSignIn.Configuration);
				// The configuration is rebuilt on every tap that reaches this branch and requests
				// an ID token, which the Firebase credential below needs.
				Google.GoogleSignIn.Configuration = new Google.GoogleSignInConfiguration
				{
					RequestIdToken = true,
					// Copy this value from the google-service.json file.
					// oauth_client with type == 3
					WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com",
					AdditionalScopes = null
				};
				TaskCompletionSource<Firebase.Auth.FirebaseUser> signInCompleted = new TaskCompletionSource<Firebase.Auth.FirebaseUser>();
				// The continuations run on the Unity main thread.
				Google.GoogleSignIn.DefaultInstance.SignIn().ContinueWithOnMainThread(
					task => {
						// A cancellation resets the flag to 0; a fault records the exception and
						// leaves the flag unchanged.
						if (task.IsCanceled) {
							signInCompleted.SetCanceled();
							EncryptedPlayerPrefs.SetInt ("GoogleSignIn", 0);
						} else if (task.IsFaulted) {
							signInCompleted.SetException(task.Exception);							
						} else {
							// The Google ID token becomes a Firebase credential, and no access
							// token is passed.
							Firebase.Auth.Credential credential =
								Firebase.Auth.GoogleAuthProvider.GetCredential(task.Result.IdToken, null);
							auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(authTask => {
								if (authTask.IsCanceled) {
									signInCompleted.SetCanceled();
									EncryptedPlayerPrefs.SetInt ("GoogleSignIn", 0);
								} else if (authTask.IsFaulted) {
									signInCompleted.SetException(authTask.Exception);
								} else {
									// Setting the flag to 1 makes the next tap take the first
									// branch instead of signing in again.
									signInCompleted.SetResult(authTask.Result);
									EncryptedPlayerPrefs.SetInt ("GoogleSignIn", 1);
									//With this statement I can see all of my achievements
									NPBinding.GameServices.ShowAchievementsUI(ServiceClosedCallback);
								}
							});
						}
					});
			}
		} else {
			NPBinding.UI.ShowAlertDialogWithSingleButton("Error", LocalizationText.GetText("ConnectFail"), LocalizationText.GetText("Ok"), AlertDialogClosed);
		}
	}
}
