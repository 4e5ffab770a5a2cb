// Stand-in for the NativeGallery plug-in (a device's gallery): saves an image as PNG or copies a
// video into persistentDataPath/<album>/ and answers Granted; only a test's own call to Deny
// makes it answer Denied.
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
    public delegate void MediaSaveCallback(string error);
    static bool denied;
    /// <summary>Test side: the user refuses (true) or allows (false) access to the gallery.</summary>
    public static void Deny(bool value) { denied = value; }

    static string Album(string album)
    {
        var dir = Path.Combine(Application.persistentDataPath, album);
        Directory.CreateDirectory(dir);
        return dir;
    }
    public static Permission SaveImageToGallery(Texture2D image, string album, string filenameFormatted, MediaSaveCallback callback = null)
    {
        if (denied) return Permission.Denied;
        File.WriteAllBytes(Path.Combine(Album(album), filenameFormatted), image.EncodeToPNG());
        if (callback != null) callback(null);
        return Permission.Granted;
    }
    public static Permission SaveVideoToGallery(string existingMediaPath, string album, string filenameFormatted, MediaSaveCallback callback = null)
    {
        if (denied) return Permission.Denied;
        if (!File.Exists(existingMediaPath)) { if (callback != null) callback("file not found"); return Permission.Granted; }
        File.Copy(existingMediaPath, Path.Combine(Album(album), filenameFormatted), true);
        if (callback != null) callback(null);
        return Permission.Granted;
    }
}
