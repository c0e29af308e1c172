using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a Unity scene or prefab file would hold, done in code.</summary>
public static class Compose
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly List<GameObject> made = new List<GameObject>();
    static readonly Dictionary<Component, (GameObject target, string method, object arg, GameObject cover)> listeners =
        new Dictionary<Component, (GameObject, string, object, GameObject)>();
    static GameObject prefabRoot;

    public static GameObject Make(string name, Transform parent = null, string tag = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        made.Add(go);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    /// <summary>A child GameObject at a local position; it follows its parent's activation.</summary>
    public static GameObject Child(GameObject parent, string name, Vector2 localPosition = default)
    {
        GameObject go = new GameObject(name);
        made.Add(go);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        go.layer = parent.layer;
        return go;
    }

    public static void Set(object target, string field, object value)
    {
        FieldInfo f = Field(target.GetType(), field);
        if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
        if (value != null && f.FieldType.IsArray && value is Array a && a.GetType() != f.FieldType)
        {
            Array typed = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) typed.SetValue(a.GetValue(i), i);
            value = typed;
        }
        f.SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        FieldInfo f = Field(target.GetType(), field);
        if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
        return (T)f.GetValue(target);
    }

    static FieldInfo Field(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        return null;
    }

    public static T[] Children<T>(GameObject parent, string name, int n) where T : Component
    {
        T[] arr = new T[n];
        for (int i = 0; i < n; i++) arr[i] = Child(parent, name + i).AddComponent<T>();
        return arr;
    }

    /// <summary>n blank placeholder assets of one type (art and audio the game has none of).</summary>
    public static T[] Blank<T>(string name, int n) where T : UnityEngine.Object, new()
    {
        T[] arr = new T[n];
        for (int i = 0; i < n; i++) arr[i] = new T { name = name + i };
        return arr;
    }

    /// <summary>A prefab: an active GameObject parked under one inactive root, so it gets no lifecycle and clones come out active.</summary>
    public static GameObject Prefab(string name)
    {
        return Child(PrefabRoot.gameObject, name);
    }

    /// <summary>The scene's one inactive root that holds the prefabs.</summary>
    public static Transform PrefabRoot
    {
        get
        {
            if (prefabRoot == null) prefabRoot = Make("Prefabs");
            return prefabRoot.transform;
        }
    }

    public static T[] Named<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        T[] arr = new T[names.Length];
        for (int i = 0; i < names.Length; i++) arr[i] = new T { name = names[i] };
        return arr;
    }

    /// <summary>A GameObject by name: an active one as GameObject.Find sees it, else any live composed one.</summary>
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null) return go;
        return made.Find(g => g != null && g.name == name);
    }

    /// <summary>What a Slider's or Toggle's onValueChanged holds: a method called by name on a target.</summary>
    public static void OnChange(Component ui, GameObject target, string method, object arg = null)
    {
        listeners[ui] = (target, method, arg, null);
    }

    public static void Changed(Component ui)
    {
        if (listeners.TryGetValue(ui, out var l)) l.target.SendMessage(l.method, l.arg);
    }

    /// <summary>What a Button's OnClick holds, with the image in front of it that takes its clicks while shown (a lock).</summary>
    public static void OnClick(Button button, GameObject target, string method, object arg, GameObject cover = null)
    {
        listeners[button] = (target, method, arg, cover);
    }

    /// <summary>
    /// A click: through the scene's button that makes this call, where there is one. Returns why that button
    /// took no click (not active, not interactable, under an active lock), or null once the call is made.
    /// </summary>
    public static string Click(GameObject target, string method, object arg)
    {
        foreach (var l in listeners)
        {
            if (!(l.Key is Button b) || l.Value.target != target || l.Value.method != method || !Equals(l.Value.arg, arg)) continue;
            if (!b.gameObject.activeInHierarchy) return b.name + " is not active";
            if (!b.interactable) return b.name + " is not interactable";
            if (l.Value.cover != null && l.Value.cover.activeInHierarchy) return b.name + " is under " + l.Value.cover.name;
        }
        target.SendMessage(method, arg);
        return null;
    }

    /// <summary>Forgets destroyed objects (called at each scene load).</summary>
    public static void Prune()
    {
        made.RemoveAll(g => g == null);
        foreach (Component ui in new List<Component>(listeners.Keys)) if (ui == null) listeners.Remove(ui);
    }
}
