using System.IO;

namespace Flame.Dlr
{
	public static class PathsHelper
	{
		/// <summary>
		/// Relative to the current working directory, not to the executable's location.
		/// </summary>
		public const string MainPath = @".\Data";
		/// <summary>
		/// Gets the exe path.
		/// </summary>
		/// <param name="relativepath">The relativepath.</param>
		/// <returns></returns>
		public static string GetExePath(string relativepath)
		{
			// Path.Combine returns relativepath unchanged when it is rooted.
			return Path.Combine(@".", relativepath);
		}

		/// <summary>
		/// Gets the main path.
		/// </summary>
		/// <param name="relativepath">The relativepath.</param>
		/// <returns></returns>
		public static string GetMainPath(string relativepath)
		{
			return Path.Combine(MainPath, relativepath);
		}

		private static string fullname(string name)
		{
			// FileInfo resolves relative paths against the current directory at call time, so
			// "a.txt" becomes "<cwd>\Data\a.txt" through GetMainPathFullName.
			return new FileInfo(name).FullName;
		}

		/// <summary>
		/// Gets the full name of the main path.
		/// </summary>
		/// <param name="relativepath">The relativepath.</param>
		/// <returns></returns>
		public static string GetMainPathFullName(string relativepath)
		{
			return fullname(GetMainPath(relativepath));
		}

		/// <summary>
		/// Gets the main path full name.
		/// </summary>
		/// <value>The main path full name.</value>
		public static string MainPathFullName
		{
			get{
				return fullname(MainPath);
			}
		}
	}
}
