// Stand-in for the Unity engine: WWW does real HTTP and file:// reads.
// Only this machine is reached: a request to any other host goes to GAME_HOST_REDIRECT (a base URL
// on this machine, where the servers' stand-in answers), and fails when that setting is absent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string name, string value) => fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? ""));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        public byte[] data => System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        // As in the engine, a request is never done in the frame that sent it.
        readonly int sentFrame = Time.frameCount;
        byte[] bytes_ = new byte[0];
        public string url { get; }
        public string error { get; private set; }
        public bool isDone => task == null || (task.IsCompleted && Time.frameCount != sentFrame);
        /// <summary>
        /// Progress here jumps from 0 to 1 only at completion, unlike Unity, which reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public byte[] bytes => bytes_;
        public string text => System.Text.Encoding.UTF8.GetString(bytes_);
        public int bytesDownloaded => bytes_.Length;
        /// <summary>
        /// texture and audioClip here are new empty objects that ignore the downloaded bytes,
        /// unlike Unity, which builds them from the response.
        /// </summary>
        public Texture2D texture => new Texture2D(2, 2);
        public AudioClip audioClip => new AudioClip();
        AssetBundle bundle;
        public AssetBundle assetBundle => bundle ??= error == null && isDone ? AssetBundle.FromText(text, Path.GetFileName(url)) : null;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                while (path.StartsWith("//")) path = path.Substring(1);
                if (File.Exists(path)) bytes_ = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
                return;
            }
            task = Send(Target(url), postData, headers);
        }

        /// <summary>The address actually asked: this machine only.</summary>
        public static string Target(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            if (uri.IsLoopback) return url;
            string redirect = Environment.GetEnvironmentVariable("GAME_HOST_REDIRECT");
            if (string.IsNullOrEmpty(redirect)) return null;
            return redirect.TrimEnd('/') + "/_host/" + uri.Host + uri.PathAndQuery;
        }

        async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            if (target == null) { error = "Cannot resolve destination host"; return; }
            try
            {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    if (headers != null && headers.TryGetValue("Content-Type", out string ct)) request.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                }
                if (headers != null) foreach (var h in headers) if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                bytes_ = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
        /// <summary>
        /// The version is ignored and nothing is cached here, unlike Unity, which keeps the
        /// download in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        /// <summary>
        /// Dispose does nothing here; in Unity it stops the request and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
