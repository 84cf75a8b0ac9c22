using System;
using System.Collections.Generic;
using System.Linq;

namespace Flame.Dlr
{
	/// <summary>
	/// Holds one engine per language type for its whole life, hands every compiled assembly to the
	/// other engines and passes on what the engines print.
	/// </summary>
	public class Manager : IExecEngines
	{
		private Dictionary<Type, IExecutable> _engines = new Dictionary<Type, IExecutable>();

		public ScopeParameters ScopeParameters { get; private set; }

		public event EventHandler<StreamOutput.StreamOutputEventArg> OnOutput;
		public event EventHandler<ErrorEventArg> OnError;
		public event EventHandler<InputEventArg> OnInput;
		public event EventHandler<ResultEventArg> OnResult;
		public event EventHandler<ClearedScopeEventArgs> OnClearedScope;

		public Manager(ScopeParameters scopeParameters, ManagerSettings settings)
		{
			ScopeParameters = scopeParameters;
			foreach (var type in settings.ExecsType.Concat(settings.CompilersType))
				GetEngine(type);
		}

		/// <summary>
		/// Creates an engine of the language of that name, or an ExceptionExec when the name is
		/// unknown or the engine cannot be created.
		/// </summary>
		public static IExecutable GetNewEngine(string languageName)
		{
			return create(Languages.Get(languageName), languageName);
		}

		private static IExecutable create(Type type, string name)
		{
			if (type == null)
				return new ExceptionExec(name);
			try
			{
				return (IExecutable)Activator.CreateInstance(type);
			}
			catch (Exception e)
			{
				return new ExceptionExec(name, e.InnerException ?? e);
			}
		}

		public override IExecutable GetEngine(Type type)
		{
			if (type == null)
				return new ExceptionExec("null");
			IExecutable engine;
			if (_engines.TryGetValue(type, out engine))
				return engine;

			engine = create(type, type.Name);
			engine.ClearScope(ScopeParameters);
			if (engine is IStreamedOutput)
			{
				var stream = new StreamOutput();
				stream.OnOutput += (s, e) =>
				{
					if (OnOutput != null)
						OnOutput(this, e);
				};
				((IStreamedOutput)engine).Set(stream);
			}
			// Every compiler hands its assemblies to every other engine, whichever was made first.
			foreach (var other in _engines.Values)
			{
				if (other is ICompilable)
					((ICompilable)other).AddAssemblyDestination(engine);
				if (engine is ICompilable)
					((ICompilable)engine).AddAssemblyDestination(other);
			}
			_engines.Add(type, engine);
			return engine;
		}

		/// <summary>
		/// Gives every engine a fresh scope built from ScopeParameters.
		/// </summary>
		public void Clear()
		{
			foreach (var engine in _engines.Values)
			{
				engine.ClearScope(ScopeParameters);
				if (OnClearedScope != null)
					OnClearedScope(this, new ClearedScopeEventArgs { Exec = engine });
			}
		}

		/// <summary>
		/// Runs a script and reports it: OnInput first, then OnResult, or OnError when the result is
		/// an exception; an error handler that sets ReTry runs the script again.
		/// </summary>
		public Result Execute(Script script)
		{
			if (OnInput != null)
				OnInput(this, new InputEventArg { Language = script.Language, Input = script.Code });
			Result result;
			ErrorEventArg error;
			do
			{
				error = null;
				result = this.Execute(script.Language, script.Code);
				if (result.Data is Exception)
				{
					error = new ErrorEventArg { Language = script.Language, Error = (Exception)result.Data };
					if (OnError != null)
						OnError(this, error);
				}
				else if (OnResult != null)
					OnResult(this, new ResultEventArg { Language = script.Language, Result = result });
			} while (error != null && error.ReTry);
			return result;
		}
	}
}
