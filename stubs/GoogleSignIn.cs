// Stand-in for the Google sign-in plugin (namespace Google): the player's sign-in answers at once with a
// user (whose IdToken exists when the configuration requests one) and raises
// Future<GoogleSignInUser>.OnGoogleSignIn; StandInGoogleSignIn.CancelNextSignIn makes the next one cancel.
// Only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Google
{
    public class GoogleSignInConfiguration
    {
        public bool RequestIdToken;
        public string WebClientId;
        public IEnumerable<string> AdditionalScopes;
    }

    public class GoogleSignInUser
    {
        public string IdToken { get; internal set; }
    }

    /// <summary>The plugin's future type; here only its sign-in event.</summary>
    public class Future<T>
    {
        public static event Action OnGoogleSignIn;

        static Future()
        {
            UnityEngine.Host.OnReset += () => OnGoogleSignIn = null;
        }

        internal static void RaiseSignIn() { OnGoogleSignIn?.Invoke(); }
    }

    public class GoogleSignIn
    {
        static GoogleSignInConfiguration configuration;
        static GoogleSignIn instance;
        static int lastUser;

        static GoogleSignIn()
        {
            UnityEngine.Host.OnReset += () =>
            {
                configuration = null;
                instance = null;
            };
        }

        public static GoogleSignInConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public static bool configured { get { return configuration != null; } }

        public static GoogleSignIn DefaultInstance { get { return instance ?? (instance = new GoogleSignIn()); } }

        public Task<GoogleSignInUser> SignIn()
        {
            if (StandInGoogleSignIn.cancelNext)
            {
                StandInGoogleSignIn.cancelNext = false;
                return Task.FromCanceled<GoogleSignInUser>(new System.Threading.CancellationToken(true));
            }
            lastUser++;
            var user = new GoogleSignInUser();
            if (configuration != null && configuration.RequestIdToken)
                user.IdToken = "id-token-" + lastUser;
            StandInGoogleSignIn.SignedInUser = user;
            Future<GoogleSignInUser>.RaiseSignIn();
            return Task.FromResult(user);
        }

        public void SignOut() { StandInGoogleSignIn.SignedInUser = null; }
    }

    /// <summary>Host side of the sign-in stand-in (tests only). Cleared by Host.Reset.</summary>
    public static class StandInGoogleSignIn
    {
        internal static bool cancelNext;

        static StandInGoogleSignIn()
        {
            UnityEngine.Host.OnReset += () => { cancelNext = false; SignedInUser = null; };
        }

        /// <summary>The user signed in now, or null (never signed in, signed out, or after a reset).</summary>
        public static GoogleSignInUser SignedInUser { get; internal set; }

        /// <summary>The next SignIn is cancelled by the player.</summary>
        public static void CancelNextSignIn() { cancelNext = true; }
    }
}
