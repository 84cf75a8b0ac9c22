/*
 * Exercises the socket layer. HttpServer_WithEvent routes GET and POST requests to event handlers
 * and answers a malformed request with 400. AutoItSocket runs expressions through an external
 * AutoIt3 process listening on a port and returns its text replies. TcpServer raises OnEnd when
 * the client closes early. Calls that could block run in tasks with a ten-second wait, so a hang
 * fails the test instead of stalling it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Bend.Util;
using Flame.Socket;
using Xunit;

namespace Flame.Tests
{
	public class ServerTests
	{
		[Fact]
		public void HttpServerAnswersGetAndPostThroughItsHandlers()
		{
			// Port 0 lets the OS pick a free port; server.Port then gives the one actually bound.
			var server = new HttpServer_WithEvent(IPAddress.Loopback, 0);
			server.handleGETRequested += (s, e) => e.HttpProcessor.WriteResponse("200 OK", "text/plain", e.RequestType + " " + e.HttpProcessor.Url);
			server.handlePOSTRequested += (s, e) => e.HttpProcessor.WriteResponse("200 OK", "text/plain", "got " + e.HttpProcessor.InputData.ReadToEnd() + " as " + e.HttpProcessor.Headers["content-type"]);
			server.Start();
			try
			{
				var client = new WebClient();
				string url = "http://127.0.0.1:" + server.Port + "/path?q=1";
				Assert.Equal("Get /path?q=1", client.DownloadString(url));
				client.Headers[HttpRequestHeader.ContentType] = "text/plain";
				// The non-ASCII body must come back intact, and the content-type header is read by
				// its lower-case name.
				Assert.Equal("got été as text/plain", client.UploadString(url, "été"));

				using (var raw = new TcpClient("127.0.0.1", server.Port))
				{
					// A request line with no path or version must be answered with a 400 status.
					byte[] line = Encoding.ASCII.GetBytes("NONSENSE\r\n\r\n");
					raw.GetStream().Write(line, 0, line.Length);
					var answer = new byte[64];
					Assert.StartsWith("HTTP/1.0 400", Encoding.ASCII.GetString(answer, 0, raw.GetStream().Read(answer, 0, answer.Length)));
				}
			}
			finally
			{
				server.Stop();
			}
		}

		/// <summary>
		/// Binds to port 0 so the OS picks a port, reads which one it chose, then releases it.
		/// </summary>
		static int FreePort()
		{
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		[Fact]
		public void AutoItSocketRunsScriptsInTheStandInAndCloses()
		{
			int port = FreePort();
			// stubs/AutoIt3 is found on PATH, as the README's test command sets it.
			var autoit = new AutoItSocket("AutoIt3", "127.0.0.1", port);
			// Replies are text. 1 + 2 * 3 gives "7", and (2 ^ 3 + 2) / 4 = 10 / 4 gives "2.5".
			Assert.Equal("7", autoit.Execute("1 + 2 * 3"));
			Assert.Equal("2.5", autoit.Execute("(2 ^ 3 + 2) / 4"));
			// The port is taken by the first socket's listener: the second fails instead of waiting.
			var second = Task.Run(() => new AutoItSocket("AutoIt3", "127.0.0.1", port));
			// Wait wraps the constructor's FlameException in an AggregateException.
			Assert.IsType<FlameException>(Assert.Throws<AggregateException>(() => second.Wait(10000)).InnerException);
			Assert.True(Task.Run(() => autoit.Close()).Wait(10000));

			// x() ends the interpreter; the next script fails instead of waiting for an answer.
			autoit = new AutoItSocket("AutoIt3", "127.0.0.1", FreePort());
			// x() still answers "00" before the interpreter ends.
			Assert.Equal("00", autoit.Execute("x()"));
			var after = Task.Run(() => autoit.Execute("1 + 1"));
			Assert.IsType<FlameException>(Assert.Throws<AggregateException>(() => after.Wait(10000)).InnerException);
		}

		[Fact]
		public void TcpServerEndsWhenTheClientClosesBeforeTheZeroByte()
		{
			int port = FreePort();
			var server = new TcpServer("127.0.0.1", port);
			var ended = new ManualResetEventSlim();
			server.OnEnd += (s, e) => { if (e.Message != null) ended.Set(); };
			server.Start();
			// Spins until the server is listening, so the client's connect does not race Start.
			while (server.StatusServer != StatusServer.WaitingForClient) { }
			using (var client = new TcpClient("127.0.0.1", port))
			{
				server.Send(new TcpServer.Message { Id = 1, Script = "1 + 1" });
				// This message arrives as exactly 9 bytes. The loop keeps reading because one Read
				// may return fewer bytes.
				var sent = new byte[9];
				for (int read = 0; read < sent.Length; )
					read += client.GetStream().Read(sent, read, sent.Length - read);
				// The client answers '2' with no trailing zero byte and then closes. OnEnd with a
				// non-null Message signals the early end.
				client.GetStream().Write(new byte[] { (byte)'2' }, 0, 1);
			}
			Assert.True(ended.Wait(10000));
			Assert.Equal(StatusServer.ConnectionClientClosing, server.StatusServer);
		}
	}
}
