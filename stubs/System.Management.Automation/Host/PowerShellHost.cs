// The program behind the System.Management.Automation stand-in (stubs/System.Management.Automation):
// keeps one real PowerShell runspace open (NuGet Microsoft.PowerShell.SDK) and runs what the stand-in
// sends over stdin. Each message is a tag, a byte count on a line, then the bytes.
// In: v (name, kind, value, split by NUL; kind i, f or s) sets a variable; s runs a script.
// Out: R when ready; for a script, o for each output object's text, then D (done) or E (error).
using System;
using System.Globalization;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Text;

static class PowerShellHost
{
	static Stream output = Console.OpenStandardOutput();

	static void Main()
	{
		Stream input = Console.OpenStandardInput();
		using Runspace runspace = RunspaceFactory.CreateRunspace(InitialSessionState.CreateDefault());
		runspace.Open();
		send('R', "");
		for (string message = read(input); message != null; message = read(input))
		{
			string text = message.Substring(1);
			if (message[0] == 'v')
			{
				string[] parts = text.Split('\0');
				object value = parts[1] == "i" ? long.Parse(parts[2], CultureInfo.InvariantCulture)
					: parts[1] == "f" ? double.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
				runspace.SessionStateProxy.SetVariable(parts[0], value);
				continue;
			}
			using Pipeline pipeline = runspace.CreatePipeline();
			pipeline.Commands.AddScript(text);
			try
			{
				foreach (PSObject result in pipeline.Invoke())
					send('o', result == null ? "" : result.ToString());
				send('D', "");
			}
			catch (Exception e)
			{
				send('E', e.Message);
			}
		}
	}

	static void send(char tag, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		byte[] header = Encoding.ASCII.GetBytes(tag + bytes.Length.ToString(CultureInfo.InvariantCulture) + "\n");
		output.Write(header, 0, header.Length);
		output.Write(bytes, 0, bytes.Length);
		output.Flush();
	}

	static string read(Stream stream)
	{
		var header = new StringBuilder();
		for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
		{
			if (b < 0)
				return null;
			header.Append((char)b);
		}
		var bytes = new byte[int.Parse(header.ToString(1, header.Length - 1), CultureInfo.InvariantCulture)];
		for (int done = 0, n; done < bytes.Length; done += n)
			if ((n = stream.Read(bytes, done, bytes.Length - done)) <= 0)
				return null;
		return header[0] + Encoding.UTF8.GetString(bytes);
	}
}
