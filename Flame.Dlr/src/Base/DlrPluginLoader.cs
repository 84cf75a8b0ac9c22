/*
 * Loads every DLL in a directory as an assembly and calls the static Load method of each type
 * marked DlrPlugin. Any file whose loading or Load call throws is copied, under the same name,
 * into the current directory unless a file of that name already exists there.
 */
using System;
using System.IO;
using System.Reflection;
using Flame.Dlr;

namespace Flame.Base
{
	public static class DlrPluginLoader
	{
		/// <summary>
		/// Load all DynamicLanguageRuntime plugin in this directory
		/// </summary>
		/// <param name="path">path given to loader</param>
		public static void LoadAll(string path)
		{
			if (!Directory.Exists(path))
				return;

			foreach (string filename in Directory.EnumerateFiles(path, "*.dll"))
			{

				try
				{
					Assembly assembly = Assembly.LoadFrom(filename);
					foreach (Type type in assembly.GetTypes())
					{
						// The inherit argument is false, so the attribute counts only when it is
						// on the type itself; the call with a null target and no arguments runs a
						// static Load method.
						if (type.IsDefined(typeof(DlrPlugin), false))
							type.InvokeMember("Load", BindingFlags.InvokeMethod, null, null, null);
					}
				}
				catch
				{
					FileInfo file = new FileInfo(filename);
					string newName = PathsHelper.GetExePath(file.Name);
					if (!File.Exists(newName))
					{
						File.Copy(filename, newName);
					}
				}
			}
		}
	}
}
