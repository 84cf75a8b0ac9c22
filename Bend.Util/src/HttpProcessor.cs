/*
 * Reads the request straight from the network stream, byte by byte, so no buffering reader takes
 * body bytes ahead of the Content-Length read. Process parses the request line, then the headers,
 * then the body, and calls the server's handler. It flushes the writer and disposes the client,
 * which closes the connection. Handlers must write through WriteResponse or OutputStream before
 * Process returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Bend.Util
{
    /// <summary>
    /// One request on one connection: parses the request line, the headers and a POST's body, then
    /// hands the request to the server's handler, which answers through WriteResponse or
    /// OutputStream. A request line that can't be parsed is answered 400.
    /// </summary>
    public class HttpProcessor
    {
        private TcpClient _client;
        private HttpServer _server;

        public string Method { get; private set; }
        public string Url { get; private set; }
        public Dictionary<string, string> Headers { get; private set; }
        /// <summary>
        /// A POST's body (Content-Length bytes); empty for other requests.
        /// </summary>
        public StreamReader InputData { get; private set; }
        public StreamWriter OutputStream { get; private set; }

        public HttpProcessor(TcpClient client, HttpServer server)
        {
            _client = client;
            _server = server;
            // Names match without regard to case, so "content-length" is found; a repeated header
            // keeps its last value.
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public void Process()
        {
            // Disposing the client closes the connection once the handler is done, which is what
            // the Connection: close header promises.
            using (_client)
            {
                Stream stream = _client.GetStream();
                // UTF8Encoding(false) writes no byte-order mark ahead of the status line.
                OutputStream = new StreamWriter(stream, new UTF8Encoding(false));
                // The split is on single spaces, so "GET /a b HTTP/1.1" gives four parts and is
                // answered 400.
                string[] request = readLine(stream).Split(' ');
                if (request.Length != 3 || !request[2].StartsWith("HTTP/"))
                {
                    WriteResponse("400 Bad Request", "text/plain", "Bad Request");
                    return;
                }
                Method = request[0].ToUpperInvariant();
                Url = request[1];
                // The loop ends at the blank line after the headers, or at end of stream, where
                // readLine also returns "".
                for (string line = readLine(stream); line != ""; line = readLine(stream))
                {
                    int colon = line.IndexOf(':');
                    // Lines with no colon, or one in the first position, are skipped.
                    if (colon > 0)
                        Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                string length;
                var body = new byte[Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                // Read may return fewer bytes than asked for, so the loop keeps going until the
                // body is full. At end of stream it stops early and the rest stays zero.
                for (int done = 0, n; done < body.Length; done += n)
                    if ((n = stream.Read(body, done, body.Length - done)) <= 0)
                        break;
                InputData = new StreamReader(new MemoryStream(body), Encoding.UTF8);

                // Method was upper-cased earlier, so "get" also reaches the GET handler.
                if (Method == "GET")
                    _server.handleGETRequest(this);
                else if (Method == "POST")
                    _server.handlePOSTRequest(this, InputData);
                else
                    WriteResponse("400 Bad Request", "text/plain", "Bad Request");
                OutputStream.Flush();
            }
        }

        /// <summary>
        /// Writes a whole response, for example WriteResponse("200 OK", "text/html", "&lt;p&gt;hi&lt;/p&gt;").
        /// </summary>
        public void WriteResponse(string status, string contentType, string content)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            // Content-Length counts bytes, not characters: "é" counts as 2.
            OutputStream.Write("HTTP/1.0 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            // The writer buffers its text, so it is flushed first to put the headers before the
            // body bytes that go to BaseStream.
            OutputStream.Flush();
            OutputStream.BaseStream.Write(bytes, 0, bytes.Length);
        }

        private static string readLine(Stream stream)
        {
            var line = new List<byte>();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                line.Add((byte)b);
            // Trimming '\r' accepts both CRLF and bare LF line endings.
            return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }
    }
}
