using System;

namespace Flame.Base
{
	/// <summary>
	/// This class attribute is used to Identify a plugin.
	/// To be seen as a plugin a class must
	/// - be public
	/// - have a static void Load() method
	/// </summary>
	public class DlrPlugin : Attribute { }
}
