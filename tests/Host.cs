using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene would: a fresh player over a temporary copy of Assets/, objects
/// with their serialized fields set before they wake.
/// </summary>
static class Host
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets")) || !Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>A new player: no objects, no settings, dataPath a copy of Assets/, the web root stubs/web.</summary>
    public static void Fresh()
    {
        PlayerHost.Reset();
        PlayerPrefs.DeleteAll();
        var tmp = Path.Combine(Path.GetTempPath(), "animal-test-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(Root, "Assets"), Path.Combine(tmp, "Assets"));
        Directory.CreateDirectory(Path.Combine(tmp, "persistent"));
        PlayerHost.DataPath = Path.Combine(tmp, "Assets");
        PlayerHost.PersistentDataPath = Path.Combine(tmp, "persistent");
        PlayerHost.WebRoot = Path.Combine(Root, "stubs", "web");
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    public static string Info(string file) { return Path.Combine(PlayerHost.DataPath, "StreamingAssets", "Resources", "info", file); }

    /// <summary>An object with the given components under parent (inside a BuildScene, they wake when it ends).</summary>
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }
    public static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>Sets a serialized field, private or public, as the scene file would.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return target; }
        }
        throw new ArgumentException("no field " + field);
    }
    public static object Get(this object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new ArgumentException("no field " + field);
    }
}
