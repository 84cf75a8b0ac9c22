/*
 * Exception with no message that CellManager.FromText throws for a bad header.
 */
using System;

namespace Flame.Dlr
{
	public class ScriptException : Exception
	{
		public ScriptException()
			: base()
		{ }
	}
}
