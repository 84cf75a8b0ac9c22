/*
 * Checks the PowerShell plugin. Manager variables are bound as $variables, and each output object
 * of a script comes back as a PSObject, in order. A variable set by one script is still there for
 * the next one on the same manager. A thrown error becomes an exception in Data.
 */
using System;
using System.Linq;
using System.Management.Automation;
using Flame.Dlr;
using Xunit;

namespace Flame.Tests
{
	public class PowerShellTests
	{
		static object Run(Manager manager, string script)
		{
			return manager.Execute(new Script(Languages.Get("ps1"), script)).Data;
		}

		[Fact]
		public void ScriptUsesBoundVariablesAndReturnsEachObject()
		{
			CoreTests.LoadPlugins();
			var manager = CoreTests.NewManager(new Variable { Name = "answer", Data = 41 }, new Variable { Name = "when", Data = new DateTime(2020, 1, 2) });
			var output = Assert.IsAssignableFrom<System.Collections.Generic.IEnumerable<PSObject>>(Run(manager, "$answer + 1; 'two'; $when.GetType().Name"));
			// $when reports String as its type, so the DateTime value reaches the script as a
			// string.
			Assert.Equal(new[] { "42", "two", "String" }, output.Select(o => o.ToString()));

			Run(manager, "$kept = 'across scripts'");
			Assert.Equal("across scripts", ((System.Collections.Generic.IEnumerable<PSObject>)Run(manager, "$kept")).Single().ToString());
		}

		[Fact]
		public void FailingScriptGivesAnException()
		{
			var powershell = new PowerShellExec();
			Assert.Contains("boom", Assert.IsAssignableFrom<Exception>(powershell.Execute("throw 'boom'").Data).Message);
			// An assembly path that does not exist yields a wrapper with Loaded false instead of
			// an exception.
			Assert.False(powershell.AddAssembly(new AssemblyWrapper("no_such_assembly.dll")).Loaded);
		}
	}
}
