// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking), AsyncOperation and SceneManager
// (UnityEngine.SceneManagement). File URLs read from disk; http(s) URLs read
// <web root>/<host>/<path> when the host has set a web root. Scenes are recorded, not loaded.
using System;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }
        /// <summary>
        /// The method and upload handler are ignored; Fetch only ever reads a file, so every
        /// request behaves as a GET.
        /// </summary>
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, object uploadHandler) { this.url = url; this.downloadHandler = downloadHandler; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        /// <summary>
        /// Finishes at once: the body is fetched and handed to the download handler before the
        /// operation is returned with isDone set and progress 1, while Unity returns a pending
        /// operation that completes on later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            byte[] body = Fetch();
            if (body != null) downloadedBytes = (ulong)body.Length;
            if (downloadHandler != null) downloadHandler.Receive(body ?? new byte[0], this);
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true, progress = 1 };
        }

        byte[] Fetch()
        {
            string u = url ?? "";
            if (u.StartsWith("http://") || u.StartsWith("https://"))
            {
                if (PlayerHost.WebRoot == null) return Fail("Cannot resolve destination host");
                var uri = new Uri(u);
                var file = Path.Combine(PlayerHost.WebRoot, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
                var withQuery = file + Uri.UnescapeDataString(uri.Query);
                if (uri.Query.Length > 0 && File.Exists(withQuery)) file = withQuery;
                if (!File.Exists(file)) { isHttpError = true; error = "HTTP/1.1 404 Not Found"; return null; }
                return File.ReadAllBytes(file);
            }
            string path = u;
            if (path.StartsWith("file://")) path = path.Substring(7);
            else if (path.StartsWith("file:")) path = path.Substring(5);
            path = Uri.UnescapeDataString(path);
            if (!File.Exists(path)) return Fail("Cannot connect to destination host");
            return File.ReadAllBytes(path);
        }
        byte[] Fail(string message) { isNetworkError = true; error = message; return null; }

        public void Dispose() { }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] received = new byte[0];
        public byte[] data { get { return received; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(received); } }
        internal virtual void Receive(byte[] body, UnityWebRequest request) { received = body; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            var t = new Texture2D(2, 2);
            texture = t.LoadImage(body) ? t : null;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        AudioClip audioClip;
        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            audioClip = AudioClip.FromWav(body, Path.GetFileNameWithoutExtension(request.url ?? ""));
        }
        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        AssetBundle assetBundle;
        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            assetBundle = body.Length > 0 ? AssetBundle.FromBytes(body) : null;
        }
        public static AssetBundle GetContent(UnityWebRequest www) { return ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(true), null); }
    }
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null); }
    }
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, 0), null); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { PlayerHost.ScenesAsked.Add(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { PlayerHost.ScenesAsked.Add(sceneBuildIndex.ToString()); }
        /// <summary>The scene is asked for; its progress stands at 0.9, where Unity holds it until activation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            PlayerHost.ScenesAsked.Add(sceneName);
            return new AsyncOperation { isDone = true, progress = 0.9f };
        }
    }
}
