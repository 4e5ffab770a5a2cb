// Stand-in for the UniAndroidPermission plug-in (a device): a permission is granted once the
// user allows it; the host says whether the user allows (UserAllows).
using System;
using System.Collections.Generic;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE, CAMERA, RECORD_AUDIO, READ_PHONE_STATE }

public static class UniAndroidPermission
{
    static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();
    /// <summary>Host side: what the user answers to the next requests (null: the prompt stays open, unanswered).</summary>
    public static bool? UserAllows;
    /// <summary>Host side: the permissions asked for so far.</summary>
    public static readonly List<AndroidPermission> Asked = new List<AndroidPermission>();
    public static void Reset() { granted.Clear(); Asked.Clear(); UserAllows = false; }

    public static bool IsPermitted(AndroidPermission permission) { return granted.Contains(permission); }
    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        Asked.Add(permission);
        if (UserAllows == true) { granted.Add(permission); if (onAllow != null) onAllow(); }
        else if (UserAllows == false && onDeny != null) onDeny();
    }
}
