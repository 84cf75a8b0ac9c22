// Stand-in for IronRuby, which no package registry serves: a small DLR language whose engine keeps
// one process of Debian's `ruby` and hands it each piece of code. Names defined by one Execute are
// seen by the next; what the code prints goes to the runtime's output; the last value comes back
// as the nearest .NET value; a Ruby error is thrown as an exception. Only what Flame.Dlr.Iron uses.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using IronRuby.Builtins;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Runtime;

namespace IronRuby
{
	public static class Ruby
	{
		public static ScriptEngine CreateEngine()
		{
			var setup = new ScriptRuntimeSetup();
			setup.LanguageSetups.Add(new LanguageSetup(typeof(RubyContext).AssemblyQualifiedName, "IronRuby", new[] { "IronRuby", "Ruby", "rb" }, new[] { ".rb" }));
			return new ScriptRuntime(setup).GetEngine("Ruby");
		}
	}

	/// <summary>
	/// Each request is the code's byte count on a line, then the code. Each answer is a tag, a byte
	/// count and the bytes: O for printed text, then one of n t F i f s a p o (the value) or e.
	/// </summary>
	internal sealed class RubyContext : LanguageContext
	{
		private const string Host = @"
require 'stringio'
$stdin.binmode
out = $stdout.dup
out.binmode
top = TOPLEVEL_BINDING
answer = lambda { |tag, text| text = text.to_s.b; out.write(""#{tag}#{text.bytesize}\n""); out.write(text) }
while (line = $stdin.gets)
  code = $stdin.read(line.to_i).force_encoding('UTF-8')
  printed = StringIO.new
  $stdout = $stderr = printed
  begin
    v = top.eval(code)
    tag, text = case v
      when nil then ['n', '']
      when true then ['t', '']
      when false then ['F', '']
      when Integer then ['i', v]
      when Float then ['f', v]
      when String, Symbol then ['s', v]
      when Proc then ['p', v.inspect]
      when Array then v.all? { |x| x.is_a?(String) || x.is_a?(Symbol) } ? ['a', v.join(""\0"")] : ['o', v.inspect]
      else ['o', v.inspect]
    end
  rescue Exception => e
    tag, text = 'e', ""#{e.class}: #{e.message}""
  end
  $stdout, $stderr = STDOUT, STDERR
  answer.call('O', printed.string)
  answer.call(tag, text)
  out.flush
end
";
		private Process _ruby;

		public RubyContext(ScriptDomainManager manager, IDictionary<string, object> options)
			: base(manager)
		{ }

		public override ScriptCode CompileSourceCode(SourceUnit sourceUnit, CompilerOptions options, ErrorSink errorSink)
		{
			return new RubyCode(sourceUnit, this);
		}

		internal object Run(string code)
		{
			if (_ruby == null)
			{
				string host = Path.Combine(Path.GetTempPath(), "flame_ruby_host.rb");
				File.WriteAllText(host, Host);
				_ruby = Process.Start(new ProcessStartInfo("ruby", "\"" + host + "\"")
				{
					UseShellExecute = false,
					RedirectStandardInput = true,
					RedirectStandardOutput = true
				});
			}
			byte[] bytes = Encoding.UTF8.GetBytes(code);
			Stream input = _ruby.StandardInput.BaseStream;
			byte[] count = Encoding.ASCII.GetBytes(bytes.Length + "\n");
			input.Write(count, 0, count.Length);
			input.Write(bytes, 0, bytes.Length);
			input.Flush();

			Stream output = _ruby.StandardOutput.BaseStream;
			byte[] printed = Encoding.UTF8.GetBytes(read(output).Value);
			if (printed.Length > 0)
			{
				DomainManager.SharedIO.OutputStream.Write(printed, 0, printed.Length);
				DomainManager.SharedIO.OutputStream.Flush();
			}
			KeyValuePair<char, string> value = read(output);
			switch (value.Key)
			{
				case 'n': return null;
				case 't': return true;
				case 'F': return false;
				case 'i':
					int i;
					long l;
					if (int.TryParse(value.Value, out i)) return i;
					if (long.TryParse(value.Value, out l)) return l;
					return BigInteger.Parse(value.Value);
				case 'f': return double.Parse(value.Value, CultureInfo.InvariantCulture);
				case 'a': return value.Value.Length == 0 ? new string[0] : value.Value.Split('\0');
				case 'p': return new Proc(value.Value);
				case 'e': throw new Exception(value.Value);
				default: return value.Value;
			}
		}

		private static KeyValuePair<char, string> read(Stream stream)
		{
			var header = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) != '\n')
			{
				if (b < 0)
					throw new IOException("ruby has ended");
				header.Append((char)b);
			}
			var bytes = new byte[int.Parse(header.ToString(1, header.Length - 1))];
			for (int done = 0, n; done < bytes.Length; done += n)
			{
				n = stream.Read(bytes, done, bytes.Length - done);
				if (n <= 0)
					throw new IOException("ruby has ended");
			}
			return new KeyValuePair<char, string>(header[0], Encoding.UTF8.GetString(bytes));
		}
	}

	internal sealed class RubyCode : ScriptCode
	{
		private RubyContext _context;

		public RubyCode(SourceUnit sourceUnit, RubyContext context)
			: base(sourceUnit)
		{
			_context = context;
		}

		public override object Run(Scope scope)
		{
			return _context.Run(SourceUnit.GetCode());
		}
	}
}

namespace IronRuby.Builtins
{
	/// <summary>
	/// A Ruby Proc, known here by its inspect text.
	/// </summary>
	public class Proc
	{
		private string _inspect;

		public Proc(string inspect)
		{
			_inspect = inspect;
		}

		public override string ToString()
		{
			return _inspect;
		}
	}
}
