/*
 * Keeps a case-insensitive map from language names to executable types, filled by the static
 * constructor; Get lowercases the name and returns null when it is unknown.
 */
using System;
using System.Collections.Generic;

namespace Flame.Dlr
{
	public class Languages
	{
		private static Dictionary<string, Type> _map;

		public static Type Get(string name)
		{
			string key = name.ToLower();
			if (!_map.ContainsKey(key))
				return null;
			return _map[key];
		}
		private static void addIfNotExist(string name, Type type)
		{
			string key = name.ToLower();
			if (!_map.ContainsKey(key))
				_map.Add(key, type);
		}
		/// <summary>
		/// Each alias and the type's own name are stored lowercased, and the first type to claim a
		/// name keeps it, so CSharpCompiler answers to 'csharp' and 'csharpcompiler'.
		/// </summary>
		public static void Set(Type type, params string[] alternatives_names)
		{
			foreach (string name in alternatives_names)
			{
				addIfNotExist(name, type);
			}
			addIfNotExist(type.Name, type);
		}

		static Languages()
		{
			_map = new Dictionary<string, Type>();

			Set(typeof(NoneExec), "none");
			Set(typeof(CSharpCompiler), "CSharp");
			Set(typeof(VisualBasicNetCompiler));
		}

		public static Type None
		{
			get
			{
				return typeof(NoneExec);
			}
		}
	}
}
