// Stand-in for NatCorder (NatCorderU.Core): a recorder device. It records between StartRecording
// and StopRecording; on stop it writes the file under persistentDataPath and calls back with its
// file URL.
using System;
using System.IO;
using UnityEngine;

namespace NatCorderU.Core
{
    public enum Container { MP4, GIF }
    public enum AudioFormat { None, Unity }
    public struct VideoFormat
    {
        public int width, height, framerate, bitrate, keyframeInterval;
        public VideoFormat(int width, int height, int framerate, int bitrate, int keyframeInterval) { this.width = width; this.height = height; this.framerate = framerate; this.bitrate = bitrate; this.keyframeInterval = keyframeInterval; }
    }

    public static class NatCorder
    {
        static Action<string> callback;
        static int startFrame = -1;
        public static bool IsRecording { get { return startFrame >= 0; } }
        /// <summary>
        /// The container and formats are ignored, and only the start frame and callback are kept;
        /// NatCorder uses them to encode the recording.
        /// </summary>
        public static void StartRecording(Container container, VideoFormat videoFormat, AudioFormat audioFormat, Action<string> recordingCallback)
        {
            callback = recordingCallback;
            startFrame = Time.frameCount;
        }
        public static void StopRecording()
        {
            if (startFrame < 0) return;
            int frames = Time.frameCount - startFrame;
            startFrame = -1;
            var path = Path.Combine(Application.persistentDataPath, "recording_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + ".mp4");
            // Writes only a short header and the frame count, not the encoded video that NatCorder
            // produces.
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 0, 0, 0, 16 }); w.Write(System.Text.Encoding.ASCII.GetBytes("ftypisom"));
                w.Write(frames);
            }
            if (callback != null) callback("file://" + path);
        }
    }
}

namespace NatCorderU.Core.Clocks
{
    /// <summary>Timestamps for the recorders; the stand-in records whole frames and reads none.</summary>
    public interface IClock { }
    public sealed class RealtimeClock : IClock { }
}

namespace NatCorderU.Core.Recorders
{
    using NatCorderU.Core.Clocks;
    public sealed class CameraRecorder : IDisposable
    {
        public static CameraRecorder Create(Camera camera) { return new CameraRecorder(); }
        public void Dispose() { }
    }
    public sealed class AudioRecorder : IDisposable
    {
        public static AudioRecorder Create(AudioListener listener, IClock clock) { return new AudioRecorder(); }
        public void Dispose() { }
    }
}
