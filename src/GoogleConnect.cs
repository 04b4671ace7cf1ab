/*
 * A Google sign-in toggle button for non-iPhone platforms, whose sprite material shows the stored
 * "GoogleSignIn" flag in EncryptedPlayerPrefs: pixelPerfect for 1, and blackWhite otherwise or
 * when offline. A tap while the flag is 1 and the device is online signs out of Google and clears
 * the flag. Otherwise the tap configures Google Sign-In, signs in, and turns the returned ID token
 * into a Firebase credential for ModifyPlayerPrefs.auth. The flag is set to 1 only after Firebase
 * accepts that credential. Separately, the OnGoogleSignIn event switches the material and
 * authenticates the NPBinding game-services local user.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Google;
using Firebase.Auth;
using Firebase.Extensions;
using System.Threading.Tasks;

public class GoogleConnect : MonoBehaviour
{
	/// <summary>
	/// Captured in Start and restored in OnMouseUp, undoing the press shrink.
	/// </summary>
	private Vector3 originalSize;

	private void Awake()
	{
		// Subscribes once per component lifetime; OnDestroy leaves the event.
		Future<GoogleSignInUser>.OnGoogleSignIn += OnGoogleSignIn;
	}

	private void OnDestroy()
	{
		Future<GoogleSignInUser>.OnGoogleSignIn -= OnGoogleSignIn;
	}

	private void OnEnable()
	{
		// On iPhone the whole object is deactivated, so none of its mouse handlers can run there.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// Offline always shows blackWhite, whatever the stored flag says.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1)
				{
					GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
				}
				else
				{
					GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
				}
			}
			else
			{
				GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
			}
		}
	}

	/// <summary>
	/// Runs from the event subscribed in Awake. The material switches to pixelPerfect before
	/// Authenticate reports, and a failure is only logged and shown as a localized alert.
	/// </summary>
	void OnGoogleSignIn()
	{
		Debug.Log("ENTRALES");
		GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
		NPBinding.CloudServices.Initialise();
		NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
		{
			if (_success == true)
			{
				Debug.Log("Sign-In Successfully");
				Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
			}
			else
			{
				Debug.Log("Sign-In Failed with error " + _error);
				NPBinding.UI.ShowAlertDialogWithSingleButton("Error", LocalizationText.GetText("ConnectFail"), LocalizationText.GetText("Ok"), (_buttonPressed) =>
				{
					Debug.Log("Alert dialog closed");
					Debug.Log("ButtonPressed=" + _buttonPressed);
				});
			}
		});
	}
	public Material blackWhite;
	public Material pixelPerfect;

	void Start()
	{
		originalSize = transform.localScale;
	}

	private void OnMouseDown()
	{
		// Example: a scale of 1 becomes 0.8 while pressed, until OnMouseUp restores originalSize.
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		// When the flag is 1, the tap signs out only if online. An offline tap just plays the
		// sound and resets the scale.
		if (EncryptedPlayerPrefs.GetInt("GoogleSignIn") == 1)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
				EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
				GoogleSignIn.DefaultInstance.SignOut();
			}
		}
		else
		{
			// Read from the static ModifyPlayerPrefs.auth at tap time.
			FirebaseAuth auth = ModifyPlayerPrefs.auth;
			// The configuration must be set before SignIn; the ID token builds the credential below.
			GoogleSignIn.Configuration = new GoogleSignInConfiguration
			{
				RequestIdToken = true,
				WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com",
				AdditionalScopes = null
			};
			Task<GoogleSignInUser> signIn = GoogleSignIn.DefaultInstance.SignIn();
			TaskCompletionSource<FirebaseUser> signInCompleted = new TaskCompletionSource<FirebaseUser>();
			// The continuations run on the main thread, where the Unity calls inside them belong.
			signIn.ContinueWithOnMainThread(task =>
			{
				// A cancelled Google sign-in resets the flag to 0. A faulted one only passes its
				// exception to signInCompleted.
				if (task.IsCanceled)
				{
					signInCompleted.SetCanceled();
					EncryptedPlayerPrefs.SetInt("GoogleSignIn", 0);
				}
				else if (task.IsFaulted)
				{
					signInCompleted.SetException(task.Exception);
				}
				else
				{
					// The ID token requested in the configuration becomes the Firebase credential,
					// with the access token passed as null.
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
							// The material and flag change only here, after Firebase sign-in
							// succeeds. A Google success followed by a Firebase failure leaves
							// them as they were.
							signInCompleted.SetResult(authTask.Result);
							GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
							EncryptedPlayerPrefs.SetInt("GoogleSignIn", 1);
						}
					});
				}
			});
		}
	}
}
