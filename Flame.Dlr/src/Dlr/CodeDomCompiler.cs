using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Flame.Reflection;

namespace Flame.Dlr
{
	/// <summary>
	/// Compiles a cell into a library on disk with a CodeDom provider and hands the library to every
	/// engine given through AddAssemblyDestination.
	/// </summary>
	public abstract class CodeDomCompiler : ICompilable
	{
		/// <summary>
		/// Returned as a Result's data when the compile fails; ResultAssembly.Exception holds the
		/// compiler's messages.
		/// </summary>
		public class CompilationResult
		{
			public ResultAssembly ResultAssembly { get; set; }
		}

		private List<IExecutable> _destinations = new List<IExecutable>();
		private List<string> _references = new List<string>();

		public abstract CodeDomProvider CodeDomProvider { get; }

		public void AddAssemblyDestination(IExecutable exec)
		{
			_destinations.Add(exec);
		}

		public void ClearScope(ScopeParameters scopeParameters)
		{
			_references.Clear();
			if (scopeParameters != null)
				scopeParameters.Apply(this);
		}

		public Result Execute(string text)
		{
			var parameters = new CompilerParameters(_references.ToArray())
			{
				GenerateExecutable = false,
				GenerateInMemory = false,
				OutputAssembly = Path.Combine(Path.GetTempPath(), "flame_" + Guid.NewGuid().ToString("N") + ".dll")
			};
			CompilerResults results = CodeDomProvider.CompileAssemblyFromSource(parameters, text);
			if (results.Errors.HasErrors)
			{
				string messages = string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));
				return new Result
				{
					Data = new CompilationResult
					{
						ResultAssembly = new ResultAssembly { Loaded = false, Exception = new FlameException(messages), Language = GetType() }
					}
				};
			}
			var assembly = new AssemblyWrapper(results.CompiledAssembly);
			foreach (var exec in _destinations)
				AssemblyHelper.Apply(new[] { assembly }, exec);
			return new Result { Data = results.CompiledAssembly };
		}

		/// <summary>
		/// The assembly becomes a reference of the next compiles; one without a file is skipped, and
		/// so is a second file of the same name, which the compilers reject.
		/// </summary>
		public ResultAssembly AddAssembly(AssemblyWrapper res)
		{
			bool loaded = !string.IsNullOrEmpty(res.Location);
			if (loaded && !_references.Any(r => Path.GetFileName(r) == Path.GetFileName(res.Location)))
				_references.Add(res.Location);
			return new ResultAssembly { Loaded = loaded, Exception = null, Language = GetType() };
		}

		/// <summary>
		/// Compiled code has no variables to bind.
		/// </summary>
		public void AddVariable(Variable variable)
		{ }

		public IIntellisense Intellisense
		{
			get { return null; }
		}
	}
}
