// Stand-in for the hot-point server: a small HTTP receiver on 127.0.0.1. Clients reach it as their HTTP
// proxy (HTTP_PROXY=http://127.0.0.1:<port>), so every request, whatever its absolute URL, is answered
// here with 200, and the decoded `mes` field (query or form body) is logged and kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace HotPointServer
{
    public sealed class HotPointReceiver : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<string> messages = new List<string>();
        private readonly Action<string> log;

        // Port 0 takes any free port (see Port).
        public HotPointReceiver(int port, Action<string> log)
        {
            this.log = log;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        // The decoded `mes` values received so far.
        public List<string> Messages
        {
            get { lock (messages) { return new List<string>(messages); } }
        }

        // Answers requests until maxRequests have been answered or maxTime has passed; returns how many.
        public int Serve(int maxRequests, TimeSpan maxTime)
        {
            DateTime deadline = DateTime.UtcNow + maxTime;
            int served = 0;
            while (served < maxRequests)
            {
                TimeSpan left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    break;
                }
                var accept = listener.AcceptTcpClientAsync();
                if (!accept.Wait(left))
                {
                    break;
                }
                using (TcpClient client = accept.Result)
                {
                    Handle(client.GetStream());
                }
                served++;
            }
            return served;
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Handle(NetworkStream stream)
        {
            stream.ReadTimeout = 5000;
            string requestLine = ReadLine(stream);
            int contentLength = 0;
            bool form = false;
            string header;
            while (!string.IsNullOrEmpty(header = ReadLine(stream)))
            {
                int colon = header.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string name = header.Substring(0, colon).Trim().ToLowerInvariant();
                string value = header.Substring(colon + 1).Trim();
                if (name == "content-length")
                {
                    int.TryParse(value, out contentLength);
                }
                else if (name == "content-type" && value.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                {
                    form = true;
                }
            }
            byte[] body = new byte[contentLength];
            int read = 0;
            while (read < contentLength)
            {
                int n = stream.Read(body, read, contentLength - read);
                if (n <= 0)
                {
                    break;
                }
                read += n;
            }

            string[] parts = (requestLine ?? string.Empty).Split(' ');
            string target = parts.Length > 1 ? parts[1] : string.Empty;
            int q = target.IndexOf('?');
            string mes = q >= 0 ? Field(target.Substring(q + 1), false) : null;
            if (mes == null && form)
            {
                mes = Field(Encoding.UTF8.GetString(body, 0, read), true);
            }
            if (mes != null)
            {
                lock (messages)
                {
                    messages.Add(mes);
                }
            }
            log("HotPointServer: " + (parts.Length > 0 ? parts[0] : "?") + " " + (q >= 0 ? target.Substring(0, q) : target) +
                " mes=" + (mes ?? "(none)"));

            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
            stream.Write(reply, 0, reply.Length);
            stream.Flush();
        }

        // The decoded value of the `mes` field of a query string or form body, or null.
        private static string Field(string fields, bool plusIsSpace)
        {
            foreach (string pair in fields.Split('&'))
            {
                if (pair.StartsWith("mes=", StringComparison.Ordinal))
                {
                    string raw = pair.Substring(4);
                    return plusIsSpace ? WebUtility.UrlDecode(raw) : Uri.UnescapeDataString(raw);
                }
            }
            return null;
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                {
                    return line.ToString().TrimEnd('\r');
                }
                line.Append((char)b);
            }
            return line.Length > 0 ? line.ToString() : null;
        }
    }
}
