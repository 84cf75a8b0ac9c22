// Stand-in for System.Management.Automation, which is served only for .NET and not for Mono: the
// members Flame.Dlr.Powershell calls, handing each script on to real PowerShell in a small .NET program
// (Host/, run by dotnet from PowerShellHost/ beside this DLL) that keeps one runspace alive per
// Runspace here. Output objects come back as their text; a failing script makes Invoke throw.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace System.Management.Automation
{
	public class PSObject
	{
		private string _text;

		internal PSObject(string text)
		{
			_text = text;
		}

		public override string ToString()
		{
			return _text;
		}
	}
}

namespace System.Management.Automation.Runspaces
{
	public static class RunspaceFactory
	{
		public static Runspace CreateRunspace()
		{
			return new Runspace();
		}
	}

	public class Runspace
	{
		private Process _host;

		public static Runspace DefaultRunspace { get; set; }

		public SessionStateProxy SessionStateProxy { get; private set; }

		internal Runspace()
		{
			SessionStateProxy = new SessionStateProxy(this);
		}

		/// <summary>
		/// Starts the PowerShell program and waits until its runspace is open; throws when it can't.
		/// </summary>
		public void Open()
		{
			string host = Path.Combine(Path.GetDirectoryName(typeof(Runspace).Assembly.Location), "PowerShellHost", "PowerShellHost.dll");
			if (!File.Exists(host))
				throw new FileNotFoundException("The PowerShell program is missing", host);
			_host = Process.Start(new ProcessStartInfo("dotnet", "\"" + host + "\"")
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true
			});
			if (Read().Key != 'R')
				throw new InvalidOperationException("PowerShell did not start");
		}

		/// <summary>
		/// The PowerShell program ends when its input closes. Close is called from a finalizer, so it
		/// neither waits for the process (that can hang Mono's shutdown) nor flushes a writer that
		/// may be finalized already: everything sent was flushed, and the stream closes idempotently.
		/// </summary>
		public void Close()
		{
			if (_host != null)
			{
				_host.StandardInput.BaseStream.Dispose();
				_host = null;
			}
		}

		public Pipeline CreatePipeline()
		{
			return new Pipeline(this);
		}

		internal void Send(char tag, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			byte[] header = Encoding.ASCII.GetBytes(tag + bytes.Length.ToString(CultureInfo.InvariantCulture) + "\n");
			Stream input = _host.StandardInput.BaseStream;
			input.Write(header, 0, header.Length);
			input.Write(bytes, 0, bytes.Length);
			input.Flush();
		}

		internal KeyValuePair<char, string> Read()
		{
			Stream output = _host.StandardOutput.BaseStream;
			var header = new StringBuilder();
			for (int b = output.ReadByte(); b != '\n'; b = output.ReadByte())
			{
				if (b < 0)
					throw new IOException("PowerShell has ended");
				header.Append((char)b);
			}
			var bytes = new byte[int.Parse(header.ToString(1, header.Length - 1), CultureInfo.InvariantCulture)];
			for (int done = 0, n; done < bytes.Length; done += n)
				if ((n = output.Read(bytes, done, bytes.Length - done)) <= 0)
					throw new IOException("PowerShell has ended");
			return new KeyValuePair<char, string>(header[0], Encoding.UTF8.GetString(bytes));
		}
	}

	public class SessionStateProxy
	{
		private Runspace _runspace;

		internal SessionStateProxy(Runspace runspace)
		{
			_runspace = runspace;
		}

		/// <summary>
		/// Numbers and strings cross as they are; any other value as its text.
		/// </summary>
		public void SetVariable(string name, object value)
		{
			string kind = value is int || value is long || value is short || value is byte ? "i"
				: value is double || value is float || value is decimal ? "f" : "s";
			_runspace.Send('v', name + "\0" + kind + "\0" + Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}

	public class CommandCollection
	{
		internal StringBuilder Script = new StringBuilder();

		public void AddScript(string scriptContents)
		{
			Script.AppendLine(scriptContents);
		}
	}

	public class Pipeline
	{
		public Runspace Runspace { get; private set; }
		public CommandCollection Commands { get; private set; }

		internal Pipeline(Runspace runspace)
		{
			Runspace = runspace;
			Commands = new CommandCollection();
		}

		public Collection<PSObject> Invoke()
		{
			Runspace.Send('s', Commands.Script.ToString());
			var results = new Collection<PSObject>();
			for (var answer = Runspace.Read(); answer.Key != 'D'; answer = Runspace.Read())
			{
				if (answer.Key == 'E')
					throw new InvalidOperationException(answer.Value);
				results.Add(new PSObject(answer.Value));
			}
			return results;
		}
	}
}
