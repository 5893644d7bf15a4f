// Stand-in for Unity's WWW: real HTTP through HttpClient, with every request's host replaced by a setting. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            UseCookies = false,
            AllowAutoRedirect = true,
            AutomaticDecompression = System.Net.DecompressionMethods.None,
        });

        static string s_ServerHost;

        // Stand-in setting: the host every http(s) request goes to; the URL's scheme, port, path and query
        // stay. Default: the environment variable GAME_SERVER_HOST, else 127.0.0.1.
        public static string ServerHost
        {
            get
            {
                if (s_ServerHost == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
                    s_ServerHost = string.IsNullOrEmpty(env) ? "127.0.0.1" : env;
                }
                return s_ServerHost;
            }
            set { s_ServerHost = value; }
        }

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public WWW(string url) : this(url, null, null) { }

        // POST when postData is given, else GET. A Content-Type header goes on the body.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (url == null) { Finish(null, "URL is null"); return; }
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string lower = url.ToLowerInvariant();
            if (lower.StartsWith("http://") || lower.StartsWith("https://"))
            {
                var target = RewriteHost(url);
                var sentHeaders = headers == null ? new List<KeyValuePair<string, string>>() : new List<KeyValuePair<string, string>>(headers);
                var body = postData == null ? null : (byte[])postData.Clone();
                Interlocked.Increment(ref s_InFlight);
                Task.Run(() => Send(target, body, sentHeaders));
            }
            else if (scheme < 0 || lower.StartsWith("file://")) ReadFile(scheme < 0 ? url : FilePath(url));
            else Finish(null, "Unsupported protocol");
        }

        // http://name:port/path?q -> http://ServerHost:port/path?q
        internal static string RewriteHost(string url)
        {
            // Unlike Unity's WWW, which sends each request to the URL's own host, this replaces
            // the whole authority with ServerHost. Any user info before '@' is dropped. A port is
            // kept only when the last ':' comes after the last ']', so a bracketed IPv6 host
            // without a port keeps none. A ServerHost containing ':' that is not already bracketed
            // gets brackets, so the port that follows still parses.
            int start = url.IndexOf("://", StringComparison.Ordinal) + 3;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0) end = url.Length;
            string authority = url.Substring(start, end - start);
            int at = authority.LastIndexOf('@');
            string hostPort = at >= 0 ? authority.Substring(at + 1) : authority;
            string port = "";
            int close = hostPort.LastIndexOf(']');
            int colon = hostPort.LastIndexOf(':');
            if (colon > close) port = hostPort.Substring(colon);
            string host = ServerHost;
            if (host.Contains(":") && !host.StartsWith("[")) host = "[" + host + "]";
            return url.Substring(0, start) + host + port + url.Substring(end);
        }

        static string FilePath(string url)
        {
            try { return new Uri(url).LocalPath; }
            catch (UriFormatException) { return url.Substring(7); }
        }

        void ReadFile(string path)
        {
            try { Finish(File.ReadAllBytes(path), null); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Finish(null, "Couldn't open file " + path);
            }
        }

        async Task Send(string target, byte[] body, List<KeyValuePair<string, string>> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, target))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    foreach (var h in headers)
                    {
                        if (h.Key == null) continue;
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (request.Content != null)
                            {
                                request.Content.Headers.Remove("Content-Type");
                                request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                            }
                            continue;
                        }
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "") && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "");
                    }
                    using (var response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
                    {
                        var bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
                        var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        map["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        foreach (var h in response.Headers) map[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in response.Content.Headers) map[h.Key] = string.Join(", ", h.Value);
                        m_Headers = map;
                        int code = (int)response.StatusCode;
                        Finish(bytes, code >= 200 && code < 300 ? null : code + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (OperationCanceledException) when (m_Cancel.IsCancellationRequested) { Finish(null, "Aborted"); }
            catch (Exception e) { Finish(null, e.InnerException != null && e is HttpRequestException ? e.InnerException.Message : e.Message); }
            finally { Interlocked.Decrement(ref s_InFlight); }
        }

        // Stand-in only: HTTP requests not finished yet. The host lets them finish before each frame, so a run
        // repeats whatever the network's timing.
        static int s_InFlight;
        public static int InFlight { get { return Volatile.Read(ref s_InFlight); } }

        void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public Dictionary<string, string> responseHeaders
        {
            get { return m_Done ? new Dictionary<string, string>(m_Headers, StringComparer.OrdinalIgnoreCase) : new Dictionary<string, string>(); }
        }

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }
    }
}
