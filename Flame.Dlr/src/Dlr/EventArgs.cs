/*
 * Event argument types that carry a language type with an input text, an error together with a
 * retry flag, or a result, and one that carries the executable whose scope was cleared.
 */
using System;

namespace Flame.Dlr
{
	public class InputEventArg : EventArgs
	{
		public Type Language
		{
			get;
			set;
		}
		public string Input
		{
			get;
			set;
		}
	}
	public class ErrorEventArg : EventArgs
	{
		public Type Language
		{
			get;
			set;
		}
		public Exception Error
		{
			get;
			set;
		}
		public bool ReTry
		{
			get;
			set;
		}
		public ErrorEventArg()
		{
			ReTry = false;
		}
	}
	public class ResultEventArg : EventArgs
	{
		public Type Language
		{
			get;
			set;
		}
		public Result Result
		{
			get;
			set;
		}
	}
	public class ClearedScopeEventArgs : EventArgs
	{
		public IExecutable Exec
		{
			get;
			set;
		}
	}
}
