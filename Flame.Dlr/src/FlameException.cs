using System;

namespace Flame
{
	/// <summary>
	/// An error reported by Flame itself, usually carried as a Result's data rather than thrown.
	/// </summary>
	public class FlameException : Exception
	{
		public FlameException(string message)
			: base(message)
		{ }

		public FlameException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
