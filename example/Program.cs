// The host's part for the first scene, the startup loader: a temporary copy of Assets/, the
// loader's objects, frames until it asks for its next scene, then what it left behind.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

class Program
{
    /// <summary>
    /// Works on a fresh temporary copy, so the loader's writes never touch the Assets folder under
    /// root; exit code 0 needs both a scene request and an empty PlayerHost.Errors.
    /// </summary>
    static int Main(string[] args)
    {
        var root = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
        // The N format gives 32 hex digits without hyphens, so each run gets a directory of its
        // own.
        var tmp = Path.Combine(Path.GetTempPath(), "animal-example-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(root, "Assets"), Path.Combine(tmp, "Assets"));
        Directory.CreateDirectory(Path.Combine(tmp, "persistent"));
        PlayerHost.DataPath = Path.Combine(tmp, "Assets");
        PlayerHost.PersistentDataPath = Path.Combine(tmp, "persistent");
        PlayerHost.WebRoot = Path.Combine(root, "stubs", "web");
        var info = Path.Combine(PlayerHost.DataPath, "StreamingAssets", "Resources", "info");
        // Takes a snapshot of each info file's last write time; the info folder must exist in the
        // copy, or GetFiles throws before any scene is built.
        var before = Directory.GetFiles(info).ToDictionary(f => f, File.GetLastWriteTimeUtc);

        // Set only inside the BuildScene callback, and read after the run for the bar's fill.
        usingjason loader = null;
        PlayerHost.BuildScene(() =>
        {
            var canvas = new GameObject("Canvas");
            loader = new GameObject("Loader").AddComponent<usingjason>();
            loader.txttLoader = new GameObject("TextLoader").AddComponent<Text>();
            loader.TextVersion = new GameObject("TextVersion").AddComponent<Text>();
            loader.loaderimage = new GameObject("LoaderBar").AddComponent<Image>();
            // Each of the four objects goes under the one canvas object.
            foreach (var c in new Component[] { loader, loader.txttLoader, loader.TextVersion, loader.loaderimage }) c.transform.SetParent(canvas.transform);
        });
        // asked is RunUntil's answer for the condition that PlayerHost.SceneAsked has been set.
        bool asked = PlayerHost.RunUntil(() => PlayerHost.SceneAsked != null, 1000);
        PlayerHost.Step();

        Console.WriteLine("files written:");
        // A file counts as written when it is new or its write time moved, so an unchanged file is
        // not listed, and a deleted one cannot be.
        foreach (var f in Directory.GetFiles(info).OrderBy(f => f))
            if (!before.ContainsKey(f) || File.GetLastWriteTimeUtc(f) != before[f]) Console.WriteLine("  " + Path.GetFileName(f) + " (" + new FileInfo(f).Length + " bytes)");
        Console.WriteLine("settings:");
        foreach (var key in new[] { "version", "linkStore", "countryAccess", "country_code", "today" }) Console.WriteLine("  " + key + " = " + PlayerPrefs.GetString(key, "(none)"));
        // HasKey comes first because GetInt gives 0 for a missing key, which would blur an absent
        // setting with a stored zero.
        Console.WriteLine("  country_lock = " + (PlayerPrefs.HasKey("country_lock") ? PlayerPrefs.GetInt("country_lock").ToString() : "(none)"));
        Console.WriteLine("loader bar fill: " + loader.loaderimage.fillAmount.ToString("0.00"));
        Console.WriteLine("scene asked for: " + (asked ? PlayerHost.SceneAsked : "(none)"));
        foreach (var e in PlayerHost.Errors) Console.WriteLine("error: " + e.Message);
        Directory.Delete(tmp, true);
        // The exit code is 1 if no scene was asked for or if any error was recorded, even when the
        // scene was asked for.
        return asked && PlayerHost.Errors.Count == 0 ? 0 : 1;
    }

    /// <summary>
    /// Recursive copy: for example from/a/b.png lands at to/a/b.png, and File.Copy without
    /// overwrite relies on the target tree being new.
    /// </summary>
    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }
}
