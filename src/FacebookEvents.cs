using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Logs the game's app events (ad views, purchases) to Facebook.
/// </summary>
public static class FacebookEvents
{
    /// <summary>
    /// One app event: eventName with parameterName set to parameterValue (1 for a single view or
    /// purchase), and valueToSum when the caller gives one.
    /// </summary>
    public static void LogEvent(string eventName, string parameterName, int parameterValue = 1, double? valueToSum = null)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[parameterName] = parameterValue;
        FB.LogAppEvent(eventName, (float?)valueToSum, parameters);
    }
}
