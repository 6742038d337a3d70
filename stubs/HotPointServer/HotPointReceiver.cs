// Stand-in for the hot-point server: a small HTTP receiver on 127.0.0.1. Clients reach it as their HTTP
// proxy (HTTP_PROXY=http://127.0.0.1:<port>), so every upload, a GET whatever its absolute URL, is answered
// here with 200, and the decoded `mes` query field is logged and kept.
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
            string[] parts = ReadLine(stream).Split(' ');
            while (ReadLine(stream) != "")
            {
            }

            // "GET <url>?mes=<value> HTTP/1.1"
            string target = parts[1];
            int q = target.IndexOf("?mes=", StringComparison.Ordinal);
            string mes = Uri.UnescapeDataString(target.Substring(q + 5));
            lock (messages)
            {
                messages.Add(mes);
            }
            log("HotPointServer: " + parts[0] + " " + target.Substring(0, q) + " mes=" + mes);

            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
            stream.Write(reply, 0, reply.Length);
            stream.Flush();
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
            return line.ToString();
        }
    }
}
