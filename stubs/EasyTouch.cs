// Stand-in for the EasyTouch input plugin (global classes EasyTouch and Gesture): the three static touch
// events and SetEnabled. The host raises a touch with StandInTouch.Touch (start, down, up), which does
// nothing while touches are disabled. Only the members the scripts call.
using UnityEngine;

public static class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;

    internal static bool enabled = true;

    static EasyTouch()
    {
        Host.OnReset += () => { On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; enabled = true; };
    }

    public static void SetEnabled(bool enable) { enabled = enable; }

    internal static void Raise(Gesture g)
    {
        On_TouchStart?.Invoke(g);
        On_TouchDown?.Invoke(g);
        On_TouchUp?.Invoke(g);
    }
}

/// <summary>One touch: the object under it and where it lands.</summary>
public class Gesture
{
    public GameObject pickObject;
    public int fingerIndex;
    internal Vector3 worldPoint;

    /// <summary>The touch projected z units in front of the main camera.</summary>
    public Vector3 GetTouchToWordlPoint(float z) { return GetTouchToWordlPoint(z, false, null); }

    /// <summary>
    /// The touch projected z units in front of the camera (cam, else the main camera), or at world depth z
    /// when worldZ. With no camera at all, the point the touch landed on.
    /// </summary>
    public Vector3 GetTouchToWordlPoint(float z, bool worldZ, Camera cam)
    {
        if (cam == null) cam = Camera.main;
        if (worldZ) return new Vector3(worldPoint.x, worldPoint.y, z);
        if (cam == null) return worldPoint;
        return new Vector3(worldPoint.x, worldPoint.y, cam.transform.position.z + z);
    }
}

/// <summary>Host side of the EasyTouch stand-in (tests only).</summary>
public static class StandInTouch
{
    public static bool Enabled { get { return EasyTouch.enabled; } }

    /// <summary>
    /// A finger touches at worldPoint on go: On_TouchStart, On_TouchDown, On_TouchUp. The pick is go only
    /// when it is active with an enabled 2D collider (null: a touch on empty space). Returns false, raising
    /// nothing, while touches are disabled.
    /// </summary>
    public static bool Touch(GameObject go, Vector3 worldPoint, int fingerIndex = 0)
    {
        if (!EasyTouch.enabled) return false;
        GameObject pick = null;
        if (go != null && go.activeInHierarchy)
            foreach (Collider2D c in go.GetComponents<Collider2D>())
                if (c.enabled) { pick = go; break; }
        EasyTouch.Raise(new Gesture { pickObject = pick, fingerIndex = fingerIndex, worldPoint = worldPoint });
        return true;
    }
}
