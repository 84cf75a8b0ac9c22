using System.Reflection;

namespace Flame.Dlr
{
	/// <summary>
	/// This class stores informations about an assembly to know how to load it in a Executable
	/// </summary>
	public class AssemblyWrapper
	{
		/// <summary>
		/// Gets the full name of the assembly.
		/// </summary>
		/// <value>The full name.</value>
		public string FullName { get; private set; }
		/// <summary>
		/// Gets the location of the assembly.
		/// </summary>
		/// <value>The location.</value>
		public string Location { get; private set; }
		/// <summary>
		/// Gets the DLL file.
		/// </summary>
		/// <value>The assembly.</value>
		public Assembly Assembly { get; private set; }

		public AssemblyWrapper() { }

		public AssemblyWrapper(string location)
		{
			// Only the path is known here; FullName and Assembly stay null until something loads
			// the file.
			this.FullName = null;
			this.Location = location;
		}

		public AssemblyWrapper(Assembly a)
		{
			this.Assembly = a;
			this.FullName = a.FullName;
			try
			{
				// Reading Location can throw, for instance on a dynamic assembly; the wrapper then
				// keeps a null location instead of failing.
				this.Location = a.Location;
			}
			catch
			{
				this.Location = null;
			}
		}
	}
}
