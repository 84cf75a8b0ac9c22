using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
				Assert.Equal("got été as text/plain", client.UploadString(url, "été"));

				using (var raw = new TcpClient("127.0.0.1", server.Port))
				{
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

		[Fact]
		public void TcpServerSendsByLengthAndReadsUpToZero()
		{
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			var server = new TcpServer_("127.0.0.1", port);
			TcpServer_.MessageEventArgs received = null;
			var done = new ManualResetEvent(false);
			server.OnMessage += (s, e) => { received = e; done.Set(); };
			server.Start();
			while (server.StatusServer != StatusServer.WaitingForClient)
				Thread.Sleep(10);
			using (var client = new TcpClient("127.0.0.1", port))
			{
				server.Send(new TcpServer_.Message { Id = 7, Script = "1 + 1" });
				var stream = client.GetStream();
				var length = new byte[4];
				stream.Read(length, 0, 4);
				var script = new byte[BitConverter.ToInt32(length, 0)];
				for (int n = 0; n < script.Length; n += stream.Read(script, n, script.Length - n)) { }
				Assert.Equal("1 + 1", Encoding.ASCII.GetString(script));
				byte[] reply = Encoding.ASCII.GetBytes("2\0");
				stream.Write(reply, 0, reply.Length);
				Assert.True(done.WaitOne(10000));
			}
			server.Close();
			Assert.Equal(7, received.Message.Id);
			Assert.Equal("2", received.Result.Data);
		}
	}
}
