using System;
using Flame.Reflection;

namespace Flame.Dlr
{
	/// <summary>
	/// Subclasses only supply GetEngine; GetIntellisense returns null when no engine exists.
	/// </summary>
	public abstract class IExecEngines
	{
		/// <summary>
		/// Gets the engine.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public abstract IExecutable GetEngine(Type type);
		/// <summary>
		/// Gets the intellisense.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public virtual IIntellisense GetIntellisense(Type type)
		{ 
			IExecutable engine = GetEngine(type);
			if (engine == null)
				return null;
			return engine.Intellisense;
		}
	}
}
