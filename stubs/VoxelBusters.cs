// Stand-in for the VoxelBusters native plugins (NPBinding and VoxelBusters.NativePlugins): cloud key-value
// store kept in memory, game services (local user, achievement progress per id with step counts read from
// the game's settings data Resources/GameServicesSettings.json, achievement/leaderboard views recorded),
// local notifications kept by id, alert dialogs that wait for the host to press a button, and the share
// sheet (recorded and answered). Only the members the scripts call; StandInNative is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

/// <summary>Entry point of the plugins: one object per service, new after each Host.Reset.</summary>
public static class NPBinding
{
    static CloudServices cloud;
    static GameServices games;
    static NotificationService notifications;
    static NativeUI ui;
    static Sharing sharing;

    static NPBinding()
    {
        Host.OnReset += () => { cloud = null; games = null; notifications = null; ui = null; sharing = null; };
    }

    public static CloudServices CloudServices { get { return cloud ?? (cloud = new CloudServices()); } }
    public static GameServices GameServices { get { return games ?? (games = new GameServices()); } }
    public static NotificationService NotificationService { get { return notifications ?? (notifications = new NotificationService()); } }
    public static NativeUI UI { get { return ui ?? (ui = new NativeUI()); } }
    public static Sharing Sharing { get { return sharing ?? (sharing = new Sharing()); } }
}

namespace VoxelBusters.NativePlugins.UI
{
    public delegate void AlertDialogCompletion(string _buttonPressed);
}

namespace VoxelBusters.NativePlugins
{
    public delegate void AuthenticationCompletion(bool _success, string _error);
    public delegate void ReportProgressCompletion(bool _success, string _error);
    public delegate void GameServiceViewClosed(string _error);
    public delegate void SharingCompletion(eShareResult _result);

    // ---------------------------------------------------------------- cloud key-value store
    public class CloudServices
    {
        public delegate void KeyValueStoreDidInitialise(bool _success);
        public static event KeyValueStoreDidInitialise KeyValueStoreDidInitialiseEvent;

        static CloudServices()
        {
            Host.OnReset += () => KeyValueStoreDidInitialiseEvent = null;
        }

        readonly Dictionary<string, object> store = new Dictionary<string, object>();
        bool initialised;

        internal IDictionary<string, object> Store { get { return store; } }

        public void Initialise()
        {
            if (initialised) return;
            initialised = true;
            KeyValueStoreDidInitialiseEvent?.Invoke(true);
        }

        public bool IsInitialised() { return initialised; }

        // The store is this process's memory: there is no remote copy to exchange with.
        public void Synchronise() { }

        public bool HasKey(string _key) { return store.ContainsKey(_key); }

        public string GetString(string _key)
        {
            object v;
            return store.TryGetValue(_key, out v) ? v as string : null;
        }

        public void SetString(string _key, string _value) { store[_key] = _value; }

        public long GetLong(string _key)
        {
            object v;
            return store.TryGetValue(_key, out v) && v is long ? (long)v : 0L;
        }

        public void SetLong(string _key, long _value) { store[_key] = _value; }

        public void RemoveAllKeys() { store.Clear(); }
    }

    // ---------------------------------------------------------------- game services
    public enum eLeaderboardTimeScope { ALL_TIME }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Sign-in succeeds at once and never fails or shows any interface, unlike the plugin,
        /// which signs the player in to the platform's game service.
        /// </summary>
        public void Authenticate(AuthenticationCompletion _onCompletion)
        {
            IsAuthenticated = true;
            _onCompletion?.Invoke(true, null);
        }

        public override string ToString()
        {
            return "LocalUser [IsAuthenticated=" + IsAuthenticated + "]";
        }
    }

    public class GameServices
    {
        const string NotAuthenticated = "The local user is not authenticated.";

        readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        readonly List<string> leaderboards = new List<string>();

        internal readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public LocalUser LocalUser { get; private set; }

        public GameServices()
        {
            LocalUser = new LocalUser();
            TextAsset settings = Resources.Load<TextAsset>("GameServicesSettings");
            if (settings == null) return;
            using (JsonDocument doc = JsonDocument.Parse(settings.text))
            {
                foreach (JsonElement a in doc.RootElement.GetProperty("achievements").EnumerateArray())
                    steps[a.GetProperty("id").GetString()] = a.GetProperty("steps").GetInt32();
                foreach (JsonElement l in doc.RootElement.GetProperty("leaderboards").EnumerateArray())
                    leaderboards.Add(l.GetProperty("id").GetString());
            }
        }

        /// <summary>Steps of the achievement in the settings data; 0 for an id it does not hold.</summary>
        public int GetNoOfStepsForCompletingAchievement(string _achievementGID)
        {
            int n;
            return steps.TryGetValue(_achievementGID, out n) ? n : 0;
        }

        /// <summary>Keeps the highest percentage reported per achievement (services never lower progress).</summary>
        public void ReportProgressWithGlobalID(string _achievementGID, double _progressPercentage, ReportProgressCompletion _onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                _onCompletion?.Invoke(false, NotAuthenticated);
                return;
            }
            if (!steps.ContainsKey(_achievementGID))
            {
                _onCompletion?.Invoke(false, "Unknown achievement: " + _achievementGID);
                return;
            }
            double kept;
            if (!progress.TryGetValue(_achievementGID, out kept) || _progressPercentage > kept)
                progress[_achievementGID] = _progressPercentage;
            _onCompletion?.Invoke(true, null);
        }

        public void ShowAchievementsUI(GameServiceViewClosed _onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                _onCompletion?.Invoke(NotAuthenticated);
                return;
            }
            StandInNative.ViewsShown.Add("Achievements");
            _onCompletion?.Invoke(null);
        }

        public void ShowLeaderboardUIWithGlobalID(string _leaderboardGID, eLeaderboardTimeScope _timeScope, GameServiceViewClosed _onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                _onCompletion?.Invoke(NotAuthenticated);
                return;
            }
            if (!leaderboards.Contains(_leaderboardGID))
            {
                _onCompletion?.Invoke("Unknown leaderboard: " + _leaderboardGID);
                return;
            }
            StandInNative.ViewsShown.Add("Leaderboard " + _leaderboardGID + " " + _timeScope);
            _onCompletion?.Invoke(null);
        }
    }

    // ---------------------------------------------------------------- local notifications
    public enum eNotificationRepeatInterval { NONE, DAY }

    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public string SoundName { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
            public int BadgeCount { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }
    }

    public class NotificationService
    {
        int lastId;

        /// <summary>Scheduled notifications by id.</summary>
        internal readonly Dictionary<string, CrossPlatformNotification> scheduled = new Dictionary<string, CrossPlatformNotification>();

        /// <summary>
        /// The body is empty, so no permission is requested from the operating system, unlike the
        /// plugin.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType _notificationTypes) { }

        public string ScheduleLocalNotification(CrossPlatformNotification _notification)
        {
            string id = (++lastId).ToString();
            scheduled[id] = _notification;
            return id;
        }

        public void CancelLocalNotification(string _notificationID)
        {
            if (_notificationID != null) scheduled.Remove(_notificationID);
        }

        public void CancelAllRepeatedNotifications()
        {
            foreach (var kv in new List<KeyValuePair<string, CrossPlatformNotification>>(scheduled))
                if (kv.Value.RepeatInterval != eNotificationRepeatInterval.NONE) scheduled.Remove(kv.Key);
        }
    }

    // ---------------------------------------------------------------- alert dialogs
    /// <summary>The object behind NPBinding.UI (the plugin's UI class; that name is the namespace here).</summary>
    public class NativeUI
    {
        /// <summary>
        /// The dialog is only recorded in StandInNative.Dialogs. The callback runs when the host
        /// calls StandInNative.Press, not when a player taps a native dialog.
        /// </summary>
        public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
        {
            StandInNative.Dialogs.Add(new StandInNative.AlertDialog(_title, _message, new[] { _button }, _onCompletion));
        }

        public void ShowAlertDialogWithMultipleButtons(string _title, string _message, string[] _buttons, AlertDialogCompletion _onCompletion)
        {
            StandInNative.Dialogs.Add(new StandInNative.AlertDialog(_title, _message, (string[])_buttons.Clone(), _onCompletion));
        }
    }

    // ---------------------------------------------------------------- sharing
    public enum eShareResult { CLOSED, COMPLETED }

    public class ShareSheet
    {
        internal readonly List<Texture2D> images = new List<Texture2D>();
        public void AttachImage(Texture2D _texture) { images.Add(_texture); }
    }

    public class Sharing
    {
        /// <summary>Records the sheet and answers with StandInNative.ShareResult.</summary>
        public void ShowView(ShareSheet _shareView, SharingCompletion _onCompletion)
        {
            // No system share sheet appears. The callback runs straight away with
            // StandInNative.ShareResult instead of waiting for the player's choice.
            StandInNative.SharedSheets.Add(_shareView);
            _onCompletion?.Invoke(StandInNative.ShareResult);
        }
    }

    // ---------------------------------------------------------------- host side
    /// <summary>Host side of the plugins stand-in (tests only). Cleared by Host.Reset.</summary>
    public static class StandInNative
    {
        /// <summary>Alert dialogs shown and not answered yet, oldest first.</summary>
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        /// <summary>Game-service views shown: "Achievements", "Leaderboard &lt;id&gt; &lt;scope&gt;".</summary>
        public static readonly List<string> ViewsShown = new List<string>();
        /// <summary>Share sheets shown, in order.</summary>
        public static readonly List<ShareSheet> SharedSheets = new List<ShareSheet>();
        /// <summary>What the share sheet answers (the player closing it, unless a test says otherwise).</summary>
        public static eShareResult ShareResult = eShareResult.CLOSED;

        static StandInNative()
        {
            Host.OnReset += () =>
            {
                Dialogs.Clear();
                ViewsShown.Clear();
                SharedSheets.Clear();
                ShareResult = eShareResult.CLOSED;
            };
        }

        /// <summary>Presses the button with this text on the newest open dialog holding it.</summary>
        public static void Press(string buttonText)
        {
            for (int i = Dialogs.Count - 1; i >= 0; i--)
                if (Array.IndexOf(Dialogs[i].Buttons, buttonText) >= 0) { Dialogs[i].Press(buttonText); return; }
            throw new InvalidOperationException("No open dialog has a button \"" + buttonText + "\"");
        }

        /// <summary>The cloud key-value store's contents.</summary>
        public static IDictionary<string, object> Cloud { get { return NPBinding.CloudServices.Store; } }

        /// <summary>Achievement progress (percent) kept per id.</summary>
        public static IReadOnlyDictionary<string, double> AchievementProgress { get { return NPBinding.GameServices.progress; } }

        /// <summary>Scheduled local notifications by id.</summary>
        public static IReadOnlyDictionary<string, CrossPlatformNotification> Notifications { get { return NPBinding.NotificationService.scheduled; } }

        /// <summary>Images attached to a share sheet.</summary>
        public static IList<Texture2D> ImagesOf(ShareSheet sheet) { return sheet.images; }

        public class AlertDialog
        {
            public readonly string Title;
            public readonly string Message;
            public readonly string[] Buttons;
            readonly AlertDialogCompletion completion;

            internal AlertDialog(string title, string message, string[] buttons, AlertDialogCompletion completion)
            {
                Title = title;
                Message = message;
                Buttons = buttons;
                this.completion = completion;
            }

            /// <summary>Closes the dialog with this button: the callback gets the button's text.</summary>
            public void Press(string buttonText)
            {
                if (Array.IndexOf(Buttons, buttonText) < 0)
                    throw new ArgumentException("The dialog has no button \"" + buttonText + "\"");
                Dialogs.Remove(this);
                completion?.Invoke(buttonText);
            }
        }
    }
}
