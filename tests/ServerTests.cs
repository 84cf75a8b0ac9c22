using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
		public void AutoItSocketRunsScriptsInTheStandInAndCloses()
		{
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			// stubs/AutoIt3 is found on PATH, as the README's test command sets it.
			var autoit = new AutoItSocket("AutoIt3", "127.0.0.1", port);
			Assert.Equal("7", autoit.Execute("1 + 2 * 3"));
			Assert.Equal("2.5", autoit.Execute("(2 ^ 3 + 2) / 4"));
			Assert.True(Task.Run(() => autoit.Close()).Wait(10000));
		}
	}
}
