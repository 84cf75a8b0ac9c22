using System;
using System.Collections.Generic;
using System.Linq;

namespace Flame.Dlr
{
	public static class AssemblyHelper
	{
		/// <summary>
		/// Gets the curent app domain assembly.
		/// </summary>
		/// <value>The current app domain assemblies.</value>
		public static IEnumerable<AssemblyWrapper> CurrentAppDomainAssemblies
		{
			get
			{
				// Lazy: each enumeration reads the domain again and builds new wrappers.
				return AppDomain.CurrentDomain.GetAssemblies().Select( x => new AssemblyWrapper(x));
			}
		}
		/// <summary>
		/// Gets All CurrentApplicationDomain Assemblies
		/// which contains "Flame" in their names
		/// </summary>
		/// <value>The current flame assemblies.</value>
		public static IEnumerable<AssemblyWrapper> CurrentFlameAssemblies
		{
			get
			{
				// Case-sensitive substring match on the full display name.
				return CurrentAppDomainAssemblies.Where(x => x.FullName.Contains("Flame"));
			}
		}

		public static void Apply(IEnumerable<AssemblyWrapper> assemblyInfos, IExecutable exec)
		{
			foreach (var assembly in assemblyInfos)
			{
				// A throwing engine is skipped so the remaining assemblies are still applied;
				// returned ResultAssembly values are dropped.
				try
				{
					exec.AddAssembly(assembly);
				}
#pragma warning disable 0168
				catch (Exception e)
				{
				}
#pragma warning restore 0168
			}
		}
	}
}
