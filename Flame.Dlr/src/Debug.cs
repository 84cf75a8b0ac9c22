using System.Collections.Generic;
using System.Diagnostics;

namespace Flame
{
	/// <summary>
	/// Static class providing methods to save variable in the Debug dictionnary
	/// and open a prompt user to choose if he wants to open a debugger.
	/// </summary>
	public static class Debug
	{
		static Dictionary<string,object> _map = new Dictionary<string,object>();
		
		/// <summary>
		/// Calls are removed unless the caller compiles with FLAME; the first value for a name is
		/// kept and later ones ignored.
		/// </summary>
		[Conditional("FLAME")]
		public static void Add(string name, object value)
		{
			if (!_map.ContainsKey(name))
			{
				_map.Add(name, value);
			}
		}
		
		/// <summary>
		/// Returns null for unknown names, including every name when Add was compiled away.
		/// </summary>
		public static object Get(string name)
		{
			if (!_map.ContainsKey(name))
			{
				return null;
			}
			return _map[name];
		}

		[Conditional("FLAME")]
		public static void StartDebugger()
		{
			Debugger.Launch();
		}

	}
}
