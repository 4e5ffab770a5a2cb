// Stand-in for Vuforia (the AR engine): a device. The camera keeps its focus mode;
// VuforiaARController calls the registered callbacks when the host starts or pauses it.
using System;
using System.Collections.Generic;

namespace Vuforia
{
    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();
        readonly List<Action> started = new List<Action>();
        readonly List<Action<bool>> paused = new List<Action<bool>>();
        public void RegisterVuforiaStartedCallback(Action callback) { started.Add(callback); }
        public void RegisterOnPauseCallback(Action<bool> callback) { paused.Add(callback); }
        /// <summary>Host side: the AR camera starts.</summary>
        public void Start() { foreach (var c in started.ToArray()) c(); }
        /// <summary>Host side: the app pauses (true) or resumes (false).</summary>
        public void Pause(bool isPaused) { foreach (var c in paused.ToArray()) c(isPaused); }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
        public static CameraDevice Instance { get; } = new CameraDevice();
        public FocusMode CurrentFocusMode { get; private set; } = FocusMode.FOCUS_MODE_NORMAL;
        public bool SetFocusMode(FocusMode mode) { CurrentFocusMode = mode; return true; }
    }
}
