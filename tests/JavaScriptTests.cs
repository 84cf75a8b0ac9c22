/*
 * Checks the JavaScript language plugin through a Manager. The script reads bound variables, and
 * two aliases resolve to one type. Types compiled earlier by the C# compiler are reachable from
 * the script, and a thrown error comes back as the result's Data rather than being propagated. The
 * attribute below skips these tests on non-x64 processes.
 */
using System;
using System.Runtime.InteropServices;
using Flame.Dlr;
using Xunit;

namespace Flame.Tests
{
	/// <summary>
	/// Runs only where a V8 build is served (x64); elsewhere the tests say so and are skipped.
	/// </summary>
	public class X64FactAttribute : FactAttribute
	{
		public X64FactAttribute()
		{
			// Setting Skip makes xUnit report the test as skipped instead of running it.
			if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
				Skip = "No V8 build of ClearScript is served for " + RuntimeInformation.ProcessArchitecture + ": JavaScript cells run on x64 only";
		}
	}

	public class JavaScriptTests
	{
		[X64Fact]
		public void ScriptSeesVariablesAndCompiledTypes()
		{
			CoreTests.LoadPlugins();
			var manager = CoreTests.NewManager(new Variable { Name = "answer", Data = 41 });
			Type js = Languages.Get("clearscript");
			Assert.Equal(js, Languages.Get("JS"));
			Assert.Equal(42, manager.Execute(new Script(js, "answer + 1")).Data);

			manager.Execute(new Script(typeof(CSharpCompiler), "namespace Greeting { public class Greeter { public static string Hi(string name) { return \"hi \" + name; } } }"));
			// The compiled class Greeting.Greeter is reached from the script under the name
			// Greeting_Greeter.
			Assert.Equal("hi js", manager.Execute(new Script(js, "Greeting_Greeter.Hi('js')")).Data);
			Assert.Contains("boom", Assert.IsAssignableFrom<Exception>(manager.Execute(new Script(js, "throw new Error('boom')")).Data).Message);
		}
	}
}
