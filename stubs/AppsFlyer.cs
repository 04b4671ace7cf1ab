// Stand-in for the AppsFlyer attribution SDK (the global static class AppsFlyer): every call is recorded
// in AppsFlyer's host list StandInAppsFlyer.Calls, as "method(arg, ...)". Only the members the scripts call.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { StandInAppsFlyer.Calls.Add("setAppsFlyerKey(" + key + ")"); }
    public static void setAppID(string appleAppId) { StandInAppsFlyer.Calls.Add("setAppID(" + appleAppId + ")"); }
    public static void init(string devKey, string callbackObject) { StandInAppsFlyer.Calls.Add("init(" + devKey + ", " + callbackObject + ")"); }
    public static void loadConversionData(string callbackObject) { StandInAppsFlyer.Calls.Add("loadConversionData(" + callbackObject + ")"); }
    public static void trackAppLaunch() { StandInAppsFlyer.Calls.Add("trackAppLaunch()"); }
}

/// <summary>Host side of the AppsFlyer stand-in (tests only). Cleared by Host.Reset.</summary>
public static class StandInAppsFlyer
{
    public static readonly List<string> Calls = new List<string>();

    static StandInAppsFlyer()
    {
        UnityEngine.Host.OnReset += () => Calls.Clear();
    }
}
