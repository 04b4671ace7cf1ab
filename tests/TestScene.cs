using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Builds the scene objects a job's scripts look up (what the game's scenes hold).</summary>
static class TestScene
{
    static Dictionary<FieldInfo, object> launch;

    /// <summary>A fresh start of the app: the host reset, and the game's static fields as they were at launch.</summary>
    public static void Fresh()
    {
        Host.Reset();
        if (launch == null)
            launch = typeof(GameLogic).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var kv in launch) kv.Key.SetValue(null, kv.Value);
    }

    /// <summary>A game object under a parent (null for a root), active or not, with the given components.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>A tappable object: a collider and the sound player every button calls (with its clips).</summary>
    public static GameObject Button(string name, GameObject parent, Type script, bool circle = false)
    {
        GameObject go = Obj(name, parent, true, circle ? typeof(CircleCollider2D) : typeof(BoxCollider2D), typeof(AudioFromAnim), script);
        go.GetComponent<AudioFromAnim>().sound = new AudioClip[12];
        return go;
    }

    /// <summary>The main camera with the six AudioSources AudioFromAnim plays on and its music child.</summary>
    public static Camera MainCamera()
    {
        GameObject cam = Obj("Main Camera", null, true, typeof(Camera));
        cam.tag = "MainCamera";
        for (int i = 0; i < 6; i++) cam.AddComponent<AudioSource>();
        Obj("Music", cam, true, typeof(AudioSource));
        return cam.GetComponent<Camera>();
    }
}
