/*
 * Two loopback TCP servers stand in for outside HTTP and SMTP endpoints during tests. Each starts
 * listening in its constructor and serves connections one at a time on a background thread. What
 * arrives is added to a list under a lock, so the test thread can read it while serving goes on.
 * HttpStub records each request's method, target and body and replies with the current Answer,
 * which it gzips when Gzip is set. SmtpStub walks a minimal SMTP dialogue and records each
 * message. Dispose stops the listener; the blocked accept then throws, and the catch ends the
 * serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ObteVel.Tests
{
    /// <summary>
    /// 本机的小HTTP服务：代替外部的短信网关与网站，记下收到的请求，回答给定的内容
    /// （作为HTTP代理时请求行里是完整地址）
    /// </summary>
    public sealed class HttpStub : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, and Url reads the chosen one back.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Thread thread;

        /// <summary>
        /// Answer and Gzip are read again for every request, so a test can change them between
        /// requests.
        /// </summary>
        public HttpStub(string answer, bool gzip = false)
        {
            Answer = answer;
            Gzip = gzip;
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public string Answer { get; set; }

        public bool Gzip { get; set; }

        /// <summary>收到的请求：方法、请求行里的地址、正文</summary>
        public List<string[]> Requests { get; } = new List<string[]>();

        /// <summary>
        /// Any exception ends the whole loop, not just the current connection: a read timeout, a
        /// bad Content-Length or a stopped listener.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        // The 10-second timeout keeps a silent client from blocking the thread
                        // forever; the resulting exception ends serving.
                        stream.ReadTimeout = 10000;
                        // "GET /a HTTP/1.1" gives line[0] "GET" and line[1] "/a"; when the stub is
                        // used as a proxy, line[1] is the full address.
                        string[] line = ReadLine(stream).Split(' ');
                        int length = 0;
                        string header;
                        // Headers end at the first empty line. If no Content-Length header
                        // arrives, length stays 0 and no body is read.
                        while ((header = ReadLine(stream)).Length > 0)
                        {
                            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            {
                                // "Content-Length:" is 15 characters, so "Content-Length: 42"
                                // yields "42" after Trim.
                                length = int.Parse(header.Substring(15).Trim());
                            }
                        }
                        byte[] body = new byte[length];
                        // Read may return fewer bytes than asked, so it is called until the whole
                        // body has arrived.
                        for (int read = 0; read < length;)
                        {
                            read += stream.Read(body, read, length - read);
                        }
                        lock (Requests)
                        {
                            Requests.Add(new[] { line[0], line[1], Encoding.UTF8.GetString(body) });
                        }
                        byte[] content = Encoding.UTF8.GetBytes(Answer);
                        if (Gzip)
                        {
                            // The GZipStream is disposed before ToArray so that its final block
                            // reaches the MemoryStream.
                            var zipped = new MemoryStream();
                            using (var gz = new GZipStream(zipped, CompressionMode.Compress))
                            {
                                gz.Write(content, 0, content.Length);
                            }
                            content = zipped.ToArray();
                        }
                        // Content-Length counts the bytes actually sent, which are the compressed
                        // bytes when Gzip is on. Connection: close matches the using block, which
                        // closes the socket after one exchange.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\n"
                            + (Gzip ? "Content-Encoding: gzip\r\n" : "") + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(content, 0, content.Length);
                    }
                }
            }
            catch (Exception)
            {
                // 停止时结束
            }
        }

        /// <summary>
        /// Bytes are read one at a time instead of through a StreamReader, so nothing past the
        /// header is buffered away before the body loop reads raw bytes. CR is dropped and LF ends
        /// the line. At end of stream the bytes read so far are returned, which is empty once
        /// nothing is left, and that ends the header loop.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    bytes.Add((byte)b);
                }
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// 本机的小SMTP服务：代替邮件设置里的SMTP服务器，记下收到的邮件（发件人、收件人、内容）
    /// </summary>
    public sealed class SmtpStub : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Thread thread;

        /// <summary>
        /// The port is fixed by the caller, not chosen by the system; Start throws if that port is
        /// already taken.
        /// </summary>
        public SmtpStub(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        /// <summary>收到的邮件：MAIL FROM、RCPT TO（逗号分隔）、DATA</summary>
        public List<string[]> Mails { get; } = new List<string[]>();

        /// <summary>
        /// The server greets with 220 and answers QUIT with 221. DATA gets 354 before its body.
        /// Every other line, including HELO, EHLO and unknown commands, gets 250 OK.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        stream.ReadTimeout = 10000;
                        var reader = new StreamReader(stream, Encoding.UTF8);
                        // AutoFlush pushes each reply out at once, and NewLine is set to CRLF as
                        // SMTP requires.
                        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        writer.WriteLine("220 localhost SMTP ready");
                        string from = null;
                        var to = new List<string>();
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Only the first four characters are compared, uppercased, so "mail
                            // from:" and "MAIL FROM:" both match. Lines shorter than four
                            // characters are compared whole.
                            string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                            if (command == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                break;
                            }
                            if (command == "MAIL")
                            {
                                // The sender is the text after the first colon, so "MAIL FROM:<x>"
                                // gives "<x>". Without a colon, IndexOf returns -1 and the whole
                                // line is kept.
                                from = line.Substring(line.IndexOf(':') + 1).Trim();
                            }
                            else if (command == "RCPT")
                            {
                                to.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                            }
                            else if (command == "DATA")
                            {
                                writer.WriteLine("354 end with .");
                                var data = new StringBuilder();
                                // Body lines are collected until a line that is only ".", or until
                                // the stream ends.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    data.AppendLine(line);
                                }
                                lock (Mails)
                                {
                                    Mails.Add(new[] { from, string.Join(",", to), data.ToString() });
                                }
                                // Recipients are cleared after each message while the sender is
                                // kept, so a second message on the same connection starts with no
                                // recipients.
                                to.Clear();
                            }
                            writer.WriteLine("250 OK");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 停止时结束
            }
        }

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, and the catch in Serve ends the
        /// thread.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
        }
    }
}
