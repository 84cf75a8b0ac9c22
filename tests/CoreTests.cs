/*
 * Checks the core of the notebook through xunit facts: compiling C# and Visual Basic through one
 * Manager, the round trip and rejections of the cell text format, lookup of languages by name, the
 * events a script run raises, and the result for an unknown language. LoadPlugins and NewManager
 * are shared helpers. EditorTests and IronTests also call them from their static constructors, so
 * each of those classes builds its one Manager the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flame;
using Flame.Dlr;
using Xunit;
using static Flame.Dlr.CodeDomCompiler;

namespace Flame.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// Registers the languages of every plug-in beside the tests, as the program does with its
		/// plug-in folder.
		/// </summary>
		internal static void LoadPlugins()
		{
			Flame.Base.DlrPluginLoader.LoadAll(System.IO.Path.GetDirectoryName(typeof(CoreTests).Assembly.Location));
		}

		/// <summary>
		/// Builds a Manager over the executable types found in the current domain. It adds the
		/// given variables, then the domain's assemblies, and calls Clear last. Each caller gets a
		/// Manager of its own.
		/// </summary>
		internal static Manager NewManager(params Variable[] variables)
		{
			var manager = new Manager(new ScopeParameters(), ManagerHelper.GetFromAllExecutableInCurrentDomain());
			manager.ScopeParameters.Variables.AddRange(variables);
			manager.ScopeParameters.AddAppDomainAssemblies();
			manager.Clear();
			return manager;
		}

		[Fact]
		public void CSharpClassIsUsableFromAnotherEngine()
		{
			var manager = NewManager();
			var cs = manager.Execute(typeof(CSharpCompiler), "namespace CoreGreeting { public class Greeter { public static string Hi() { return \"hi\"; } } }");
			Assert.IsAssignableFrom<System.Reflection.Assembly>(cs.Data);
			// The VB class calls CoreGreeting.Greeter.Hi, so the assembly the C# cell produced
			// must be usable by this later compile.
			var vb = manager.Execute(typeof(VisualBasicNetCompiler), "Public Class UsesGreeter\n Public Shared Function Say() As String\n Return CoreGreeting.Greeter.Hi()\n End Function\nEnd Class");
			// When the compile fails, Data is a CompilationResult and the assertion shows the
			// compiler message. When it succeeds, the cast gives null and the expected empty
			// string holds.
			Assert.Equal("", (vb.Data as CompilationResult)?.ResultAssembly.Exception.Message ?? "");
			var type = ((System.Reflection.Assembly)vb.Data).GetType("UsesGreeter");
			Assert.Equal("hi", type.GetMethod("Say").Invoke(null, null));
		}

		[Fact]
		public void BrokenCSharpGivesCompilerMessage()
		{
			var result = NewManager().Execute(typeof(CSharpCompiler), "public class Broken { UnknownType x; }");
			var compilation = Assert.IsType<CompilationResult>(result.Data);
			Assert.False(compilation.ResultAssembly.Loaded);
			Assert.Contains("UnknownType", compilation.ResultAssembly.Exception.Message);
		}

		[Fact]
		public void CellTextRoundTrip()
		{
			// The cells hold a code line starting with two dashes, an empty cell, a first line
			// starting with six dashes, and a last cell. Each header and code must come back
			// unchanged.
			var cells = new[]
			{
				new ScriptBrute { Header = "IronPython;a", Code = "x = 1\n-- not a separator\nprint(x)".Replace("\n", Environment.NewLine) },
				new ScriptBrute { Header = "CSharp", Code = "" },
				new ScriptBrute { Header = "none", Code = "------ first line" },
				new ScriptBrute { Header = "none", Code = "last" },
			};
			string text = CellManager.ToText(cells);
			Assert.StartsWith("#!flame/0/----", text);
			// Split as File.ReadAllLines reads the saved file: the last newline ends the last line.
			var back = CellManager.FromText(text.Substring(0, text.Length - Environment.NewLine.Length).Split(new[] { Environment.NewLine }, StringSplitOptions.None), true).ToList();
			Assert.Equal(cells.Select(c => c.Header + "|" + c.Code), back.Select(c => c.Header + "|" + c.Code));
		}

		/// <summary>
		/// Each case is a file split into lines at '|': a format line with 1 in place of 0, a file
		/// with no format line, and a file ending in a header line with no code after it.
		/// </summary>
		[Theory]
		[InlineData("#!flame/1/--|--none|x")]
		[InlineData("--none|x")]
		[InlineData("#!flame/0/--|--none|x|--none")]
		public void FromTextRejects(string file)
		{
			// ToList runs the whole enumeration inside the lambda, so the exception is caught
			// wherever in the sequence it is thrown.
			Assert.ThrowsAny<Exception>(() => CellManager.FromText(file.Split('|'), true).ToList());
		}

		[Fact]
		public void LanguagesByAliasAndCase()
		{
			// Lookup is expected to ignore case and to accept both a short alias and the full type
			// name. An unknown name gives null rather than throwing.
			Assert.Equal(typeof(CSharpCompiler), Languages.Get("csHARP"));
			Assert.Equal(typeof(VisualBasicNetCompiler), Languages.Get("VisualBasicNetCompiler"));
			Assert.Equal(typeof(NoneExec), Languages.Get("NONE"));
			Assert.Null(Languages.Get("cobol"));
		}

		[Fact]
		public void ExecuteScriptRaisesInputThenResultOrError()
		{
			var manager = NewManager();
			var events = new List<string>();
			manager.OnInput += (s, e) => events.Add("input " + e.Input);
			manager.OnResult += (s, e) => events.Add("result");
			manager.OnError += (s, e) => events.Add("error " + e.Error.GetType().Name);
			// Every Execute raises OnInput first. The broken C# is expected to raise OnResult, not
			// OnError, while ExceptionExec's failure raises OnError with a FlameException.
			manager.Execute(new Script(typeof(NoneExec), "a"));
			manager.Execute(new Script(typeof(CSharpCompiler), "class {"));
			manager.Execute(new Script(typeof(ExceptionExec), "b"));
			Assert.Equal(new[] { "input a", "result", "input class {", "result", "input b", "error FlameException" }, events);
		}

		[Fact]
		public void UnknownLanguageIsNotAvailable()
		{
			// An unknown name still yields an engine, whose Execute returns a FlameException as
			// its data instead of throwing.
			var result = Manager.GetNewEngine("cobol").Execute("x");
			Assert.Equal("cobol not available", Assert.IsType<FlameException>(result.Data).Message);
		}
	}
}
