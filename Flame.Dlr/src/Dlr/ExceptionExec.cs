/*
 * An exception that can also serve as an executable for the language it names. Executing text
 * returns a FlameException saying that name is not available, with the cause's message appended
 * when a cause was given.
 */
using System;
using Flame.Reflection;

namespace Flame.Dlr
{
	public class ExceptionExec : Exception, IExecutable
	{
		string _name;
		string _messageCause;
		public ExceptionExec(string name)
			: base()
		{
			_name = name;
		}
		public ExceptionExec(string name, Exception e)
			: base()
		{
			_name = name;
			_messageCause = e.Message;
		}

		public Result Execute(string text)
		{
			if (_messageCause == null)
			{
				return new Result { Data = new FlameException(_name + " not available") };
			}
			return new Result { Data = new FlameException(_name + " not available" + Environment.NewLine + _messageCause) };
		}

		public void AddVariable(Variable variable)
		{ }

		public void ClearScope(ScopeParameters scopeParameters)
		{ }

		public ResultAssembly AddAssembly(AssemblyWrapper ainfo)
		{
			// Unlike Execute, this result never includes the cause's message, and it reports
			// ExceptionExec as its language.
			return new ResultAssembly { Exception = new FlameException(_name + " not available"), Loaded =false, Language = GetType() };
		}

		public IIntellisense Intellisense
		{
			get { return null; }
		}
	}
}
