/*
 * Runs text with the engine that a manager gives for a language type. It also builds settings by
 * scanning loaded assemblies whose name contains 'Flame.Dlr' for concrete classes with a
 * parameterless constructor, sorting them into compilers and executables.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Flame.Dlr
{
	public static class ManagerHelper
	{
		public static Result Execute(this IExecEngines exec,Type type, string text)
		{
			// An engine's exception becomes the result's data, as the cells show it.
			try
			{
				return exec.GetEngine(type).Execute(text);
			}
			catch (Exception e)
			{
				return new Result { Data = e };
			}
		}

		public static ManagerSettings GetFromAllExecutableInCurrentDomain()
		{
			var settings = new ManagerSettings();

			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.FullName.Contains("Flame.Dlr"))
				{
					foreach (var type in assembly.GetTypes())
					{
						if (type != typeof(NoneExec) && type.IsClass && !type.IsAbstract)
						{
							if (type.GetConstructor(Type.EmptyTypes) != null)
							{
								try
								{
									// A type that implements ICompilable goes only to the compiler
									// list, even if it also implements IExecutable; NoneExec is
									// never listed.
									if (type.GetInterfaces().Contains(typeof(ICompilable)))
									{
										settings.CompilersType.Add(type);
									}
									else if (type.GetInterfaces().Contains(typeof(IExecutable)))
									{
										settings.ExecsType.Add(type);
									}
								}
								catch { }
							}
						}
					}
				}
			}
			return settings;
		}
	}
}
