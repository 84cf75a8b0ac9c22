using System;
using System.Linq;
using System.Windows.Forms;
using Flame.Base;
using Flame.Controls;
using Flame.Controls.Common;
using Flame.Dlr;

namespace Flame
{
	/// <summary>
	/// The start: loads the language and editor plug-ins from the Data folder, makes the main window
	/// and hands it to the GUI plug-ins. Run it from its own folder (PathsHelper is relative to it).
	/// The folders are given as full paths: native libraries beside a plug-in are found only on a
	/// path without PathsHelper's backslash.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(Start());
		}

		public static ScripterControlForm Start()
		{
			DlrPluginLoader.LoadAll(PathsHelper.GetMainPathFullName("Dlr"));
			var settings = new ScripterControlFormSettings
			{
				TextinputResolverType = InputPluginLoader.LoadAll(PathsHelper.GetMainPathFullName("Input")).First(),
				ManagerSettings = ManagerHelper.GetFromAllExecutableInCurrentDomain(),
				DefaultLanguage = "IronPython"
			};
			var form = new ScripterControlForm(new ScopeParameters(), settings);
			GuiPluginLoader.LoadAll(PathsHelper.GetMainPathFullName("Gui"), new ScripterControlFormInfo(form, settings));
			return form;
		}
	}
}
