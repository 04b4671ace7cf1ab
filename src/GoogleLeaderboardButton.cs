/*
 * Opens the "Captured Fishes" all-time leaderboard through NPBinding game services, and signs in
 * first when needed. On iPhone the parent object is hidden instead. When online with the
 * "GoogleSignIn" flag at 1, it opens the leaderboard only if the local user is already
 * authenticated. Otherwise it runs the same Google-to-Firebase sign-in chain as GoogleConnect and
 * opens the leaderboard after Firebase success. Offline taps only reset the scale and play the
 * sound.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Google;
using Firebase.Auth;
using Firebase.Extensions;
using System.Threading.Tasks;

public class GoogleLeaderboardButton : MonoBehaviour
{
	private Vector3 originalSize;

	private void OnEnable()
	{
		// Deactivates the parent rather than this object, so every sibling under that parent
		// disappears too.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			transform.parent.gameObject.SetActive(false);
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
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1)
			{
				// With the flag at 1 but an unauthenticated local user, the tap does nothing.
				// LocalUser is authenticated in GoogleConnect.OnGoogleSignIn.
				if (NPBinding.GameServices.LocalUser.IsAuthenticated)
				{
					NPBinding.GameServices.ShowLeaderboardUIWithGlobalID("Captured Fishes", eLeaderboardTimeScope.ALL_TIME, (_error) =>
					{
						Debug.Log("Leaderboard view dismissed.");

					});
				}
			}
			else
			{
				FirebaseAuth auth = ModifyPlayerPrefs.auth;
				GoogleSignIn.Configuration = new GoogleSignInConfiguration
				{
					RequestIdToken = true,
					WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com",
					AdditionalScopes = null
				};
				Task<GoogleSignInUser> signIn = GoogleSignIn.DefaultInstance.SignIn();
				TaskCompletionSource<FirebaseUser> signInCompleted = new TaskCompletionSource<FirebaseUser>();
				signIn.ContinueWithOnMainThread(task =>
				{
					if (task.IsCanceled)
					{
						signInCompleted.SetCanceled();
						// Cancellation clears the flag, so the next tap tries to sign in again.
						EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
					}
					else if (task.IsFaulted)
					{
						signInCompleted.SetException(task.Exception);
					}
					else
					{
						Credential credential = GoogleAuthProvider.GetCredential(task.Result.IdToken, null);
						auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(authTask =>
						{
							if (authTask.IsCanceled)
							{
								signInCompleted.SetCanceled();
								EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
							}
							else if (authTask.IsFaulted)
							{
								signInCompleted.SetException(authTask.Exception);
							}
							else
							{
								// Unlike GoogleConnect, success sets the flag but changes no
								// material before opening the leaderboard.
								signInCompleted.SetResult(authTask.Result);
								EncryptedPlayerPrefs.SetInt("GoogleSignIn", 1);
								NPBinding.GameServices.ShowLeaderboardUIWithGlobalID("Captured Fishes", eLeaderboardTimeScope.ALL_TIME, (_error) =>
								{
									Debug.Log("Leaderboard view dismissed.");

								});
							}
						});
					}
				});
			}
		}
	}
}
