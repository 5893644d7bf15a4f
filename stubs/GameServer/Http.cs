// Part of the game-server stand-in (see Program.cs), not the real server: a small HTTP/1.1 listener.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer;

// A minimal HTTP/1.1 server on a TcpListener bound to one address (127.0.0.1 by default). (HttpListener would refuse requests
// whose Host header names another host, and the client's URLs name several hosts.) Keep-alive,
// Content-Length and chunked request bodies; every reply carries a Content-Length.
public sealed class HttpRequestData
{
    public string Method = "GET";
    public string RawUrl = "/";
    public readonly Dictionary<string, string> Headers = new(StringComparer.OrdinalIgnoreCase);
    public byte[] Body = Array.Empty<byte>();

    public string Path
    {
        get
        {
            string p = RawUrl;
            int q = p.IndexOf('?');
            if (q >= 0) p = p.Substring(0, q);
            if (p.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || p.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                int slash = p.IndexOf('/', p.IndexOf("//", StringComparison.Ordinal) + 2);
                p = slash < 0 ? "/" : p.Substring(slash);
            }
            return p;
        }
    }
}

public sealed class HttpResponseData
{
    public int Status = 200;
    public readonly Dictionary<string, string> Headers = new(StringComparer.OrdinalIgnoreCase);
    public byte[] Body = Array.Empty<byte>();
}

public static class HttpHost
{
    public static void Run(string host, int port, Func<HttpRequestData, HttpResponseData> handle, CancellationToken stop)
    {
        var address = IPAddress.TryParse(host, out var a) ? a : Dns.GetHostAddresses(host)[0];
        var listener = new TcpListener(address, port);
        listener.Start();
        stop.Register(() => listener.Stop());
        Console.WriteLine("GameServer: listening on http://" + host + ":" + port + "/");
        Console.Out.Flush();
        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { break; }
            _ = Task.Run(() => Serve(client, handle));
        }
    }

    static void Serve(TcpClient client, Func<HttpRequestData, HttpResponseData> handle)
    {
        client.NoDelay = true;   // a reply is two writes (head, body): Nagle would hold the body for the client's delayed ACK
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                while (true)
                {
                    var req = Read(stream);
                    if (req == null) return;
                    HttpResponseData res;
                    try { res = handle(req); }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("GameServer: " + e);
                        res = new HttpResponseData { Status = 500 };
                    }
                    bool close = req.Headers.TryGetValue("Connection", out var c) && c.Equals("close", StringComparison.OrdinalIgnoreCase);
                    Write(stream, res, close);
                    if (close) return;
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }

    static string ReadLine(Stream s)
    {
        var bytes = new List<byte>();
        while (true)
        {
            int b = s.ReadByte();
            if (b < 0) return bytes.Count == 0 ? null : Encoding.Latin1.GetString(bytes.ToArray());
            if (b == '\n') break;
            bytes.Add((byte)b);
        }
        if (bytes.Count > 0 && bytes[^1] == '\r') bytes.RemoveAt(bytes.Count - 1);
        return Encoding.Latin1.GetString(bytes.ToArray());
    }

    static HttpRequestData Read(Stream s)
    {
        string line = ReadLine(s);
        while (line != null && line.Length == 0) line = ReadLine(s);
        if (line == null) return null;
        var parts = line.Split(' ');
        // A request line with fewer than two space-separated parts makes Read return null, so
        // Serve closes the connection without sending any reply. HTTP/1.1 has a server answer such
        // a request with 400 Bad Request instead.
        if (parts.Length < 2) return null;
        var req = new HttpRequestData { Method = parts[0], RawUrl = parts[1] };
        while (true)
        {
            string h = ReadLine(s);
            if (h == null) return null;
            if (h.Length == 0) break;
            int colon = h.IndexOf(':');
            if (colon > 0) req.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
        }
        if (req.Headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
        {
            s.Write(Encoding.Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            s.Flush();
        }
        if (req.Headers.TryGetValue("Transfer-Encoding", out var te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
        {
            using var ms = new MemoryStream();
            while (true)
            {
                string size = ReadLine(s) ?? "0";
                int semi = size.IndexOf(';');
                int n = Convert.ToInt32((semi >= 0 ? size.Substring(0, semi) : size).Trim(), 16);
                if (n == 0) { while (!string.IsNullOrEmpty(ReadLine(s))) { } break; }
                ms.Write(ReadExactly(s, n));
                ReadLine(s);
            }
            req.Body = ms.ToArray();
        }
        else if (req.Headers.TryGetValue("Content-Length", out var cl) && int.TryParse(cl, out int len) && len > 0)
            req.Body = ReadExactly(s, len);
        return req;
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        var buf = new byte[n];
        s.ReadExactly(buf, 0, n);
        return buf;
    }

    static void Write(Stream s, HttpResponseData res, bool close)
    {
        var head = new StringBuilder();
        // Only 200 and 404 get their HTTP reason phrases here. Every other status, 500 included,
        // goes out with the phrase "Error" rather than the standard one, which for 500 is
        // "Internal Server Error".
        head.Append("HTTP/1.1 ").Append(res.Status).Append(' ').Append(res.Status switch { 200 => "OK", 404 => "Not Found", _ => "Error" }).Append("\r\n");
        foreach (var kv in res.Headers) head.Append(kv.Key).Append(": ").Append(kv.Value).Append("\r\n");
        head.Append("Content-Length: ").Append(res.Body.Length).Append("\r\n");
        head.Append("Connection: ").Append(close ? "close" : "keep-alive").Append("\r\n\r\n");
        s.Write(Encoding.Latin1.GetBytes(head.ToString()));
        s.Write(res.Body);
        s.Flush();
    }
}
