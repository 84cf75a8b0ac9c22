/*
 * Runs IronPython and IronRuby code through one shared Manager and checks values, printed output,
 * errors and Python completion. Output from every engine goes into one StringBuilder for the whole
 * class, so tests only check that their text is contained in it.
 */
using System;
using System.Linq;
using System.Text;
using Flame.Dlr;
using Flame.Reflection;
using Xunit;

namespace Flame.Tests
{
	public class IronTests
	{
		static readonly Manager manager;
		static readonly StringBuilder printed = new StringBuilder();

		static IronTests()
		{
			CoreTests.LoadPlugins();
			manager = CoreTests.NewManager();
			manager.OnOutput += (s, e) => printed.Append(e.Output);
		}

		static object Run(Type language, string code)
		{
			// Returns the result's Data. For a failing script that holds the exception instead of
			// a throw, as PythonErrorReachesTheCaller expects.
			return manager.Execute(new Script(language, code)).Data;
		}

		[Fact]
		public void PythonCellGivesValueAndPrints()
		{
			Assert.Equal(42, Run(typeof(IronPythonExec), "print('hello from python')\n40 + 2"));
			Assert.Contains("hello from python", printed.ToString());
			Assert.Equal(typeof(IronPythonExec), Languages.Get("IPY"));
		}

		[Fact]
		public void PythonErrorReachesTheCaller()
		{
			Assert.IsAssignableFrom<Exception>(Run(typeof(IronPythonExec), "1/0"));
			// A new IronPythonExec called directly is expected to throw, while Manager.Execute
			// turned the 1/0 error into data.
			Assert.Throws<IronPython.Runtime.Exceptions.ImportException>(() => new IronPythonExec().Execute("import no_such_module"));
		}

		[Fact]
		public void RubyKeepsNamesPrintsAndReturnsValues()
		{
			var ruby = manager.GetEngine(typeof(IronRubyExec));
			// Names defined in one Execute must stay available to later calls on the same engine.
			ruby.Execute("def twice(x) x * 2 end; name = 'kept'");
			Assert.Equal(42, ruby.Execute("puts 'hello from ruby'; twice(21)").Data);
			Assert.Contains("hello from ruby", printed.ToString());
			Assert.Equal("kept", ruby.Execute("name").Data);
			// Ruby values are expected converted: symbols and strings to a string array, nil to
			// Null, and a lambda to its text.
			Assert.Equal(new[] { "a", "b" }, ruby.Execute("[:a, 'b']").Data);
			Assert.Equal(1.5, ruby.Execute("1.5").Data);
			Assert.IsType<Null>(ruby.Execute("nil").Data);
			Assert.StartsWith("#<Proc", (string)ruby.Execute("lambda { 1 }").Data);
			Assert.Contains("ZeroDivisionError", Assert.ThrowsAny<Exception>(() => ruby.Execute("1 / 0")).Message);
		}

		[Fact]
		public void PythonCompletion()
		{
			var intellisense = manager.GetIntellisense(typeof(IronPythonExec));
			// In "x = System.Math.Ab" the partial word is "Ab", so PartialLength is 2.
			var members = Intellisense.Instance.GetListOfMembers("x = System.Math.Ab", intellisense, true);
			Assert.Contains(members.List, i => i.Name == "Abs" && i.Type == IntellisenseItemType.Method);
			Assert.True(members.StartingWithCount >= 1);
			Assert.Equal(2, members.PartialLength);

			var overloads = Intellisense.Instance.GetListMethodsInfo("y = max(System.Math.Abs(", intellisense);
			Assert.Contains(overloads.List, i => i.Name == "Double Abs(Double value)");
			Assert.True(overloads.List.Count > 1);

			// A prefix that cannot be resolved gives null for both lookups, not an empty list.
			Assert.Null(Intellisense.Instance.GetListOfMembers("no_such_name.Ab", intellisense, true));
			Assert.Null(Intellisense.Instance.GetListMethodsInfo("no_such_name.f(", intellisense));
			// The name exists only after this run, so completion is expected to read the engine's
			// current variables.
			Run(typeof(IronPythonExec), "completion_value = 5");
			Assert.Contains(Intellisense.Instance.GetListOfNames("completion_va", intellisense).List, i => i.Name == "completion_value");
		}
	}
}
