// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init calls back at once and marks the SDK
// initialised; ActivateApp and app events are recorded. Only the members the scripts call;
// StandInFacebook is the host's part.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        static FB()
        {
            UnityEngine.Host.OnReset += () => IsInitialized = false;
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { StandInFacebook.Activations++; }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            StandInFacebook.AppEvents.Add(new StandInFacebook.AppEvent(logEvent, valueToSum,
                parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters)));
        }
    }

    /// <summary>Host side of the Facebook stand-in (tests only). Cleared by Host.Reset.</summary>
    public static class StandInFacebook
    {
        public static int Activations;
        /// <summary>App events logged, in order.</summary>
        public static readonly List<AppEvent> AppEvents = new List<AppEvent>();

        static StandInFacebook()
        {
            UnityEngine.Host.OnReset += () => { Activations = 0; AppEvents.Clear(); };
        }

        public class AppEvent
        {
            public readonly string Name;
            public readonly float? ValueToSum;
            public readonly Dictionary<string, object> Parameters;
            internal AppEvent(string name, float? valueToSum, Dictionary<string, object> parameters)
            {
                Name = name;
                ValueToSum = valueToSum;
                Parameters = parameters;
            }
        }
    }
}
