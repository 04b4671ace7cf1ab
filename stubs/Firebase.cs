// Stand-in for Firebase Analytics (events recorded), Firebase Auth (a Google credential signs a user
// in) and Firebase.Extensions (a task's continuation runs on the main thread, at the host's next frame).
// Only the members the scripts call; StandInFirebase is the host's part.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            StandInFirebase.Events.Add(new StandInFirebase.AnalyticsEvent(name, parameterName, parameterValue));
        }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        internal readonly string idToken;
        internal readonly string accessToken;
        internal Credential(string idToken, string accessToken) { this.idToken = idToken; this.accessToken = accessToken; }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken)
        {
            return new Credential(idToken, accessToken);
        }
    }

    public class FirebaseUser
    {
        internal readonly string idToken;
        internal FirebaseUser(string idToken) { this.idToken = idToken; }
    }

    public class FirebaseAuth
    {
        static FirebaseAuth instance;

        static FirebaseAuth()
        {
            UnityEngine.Host.OnReset += () => { if (instance != null) instance.CurrentUser = null; };
        }

        public static FirebaseAuth DefaultInstance { get { return instance ?? (instance = new FirebaseAuth()); } }

        /// <summary>The signed-in user, or null.</summary>
        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>A credential holding a Google ID token signs a user in; one without fails.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (credential == null || string.IsNullOrEmpty(credential.idToken))
                return Task.FromException<FirebaseUser>(new ArgumentException("The credential holds no ID token."));
            CurrentUser = new FirebaseUser(credential.idToken);
            return Task.FromResult(CurrentUser);
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            var done = new TaskCompletionSource<bool>();
            task.ContinueWith(t => UnityEngine.Host.RunOnMainThread(() =>
            {
                try { continuation(t); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            }));
            return done.Task;
        }
    }
}

namespace Firebase
{
    /// <summary>Host side of the Firebase stand-in (tests only). Cleared by Host.Reset.</summary>
    public static class StandInFirebase
    {
        /// <summary>Analytics events logged, in order.</summary>
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        static StandInFirebase()
        {
            UnityEngine.Host.OnReset += () => Events.Clear();
        }

        public class AnalyticsEvent
        {
            public readonly string Name;
            public readonly string Parameter;
            public readonly long Value;
            internal AnalyticsEvent(string name, string parameter, long value) { Name = name; Parameter = parameter; Value = value; }
            public override string ToString() { return Name + "(" + Parameter + "=" + Value + ")"; }
        }
    }
}
