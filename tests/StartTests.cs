/*
 * Runs the real start-up from the Start project's build folder. It checks that the main window
 * opens with one IronPython cell edited by a Scintilla control, that the menu has File, Cell and
 * Language, that each plugin language is listed, and that "New tab" adds a tab.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Flame.Dlr;
using Xunit;

namespace Flame.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartFindsThePluginsAndBuildsTheWindowAndItsMenu()
		{
			var tests = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
			// From a path like tests/bin/X/Y, four parents up is the folder that holds tests. The
			// last two folder names, X and Y, pick the matching folder under Start/bin.
			string exeFolder = Path.Combine(tests.Parent.Parent.Parent.Parent.FullName, "Start", "bin", tests.Parent.Name, tests.Name);
			string current = Environment.CurrentDirectory;
			// Start runs with its own output folder as the working directory; the finally block
			// restores the previous one for later tests.
			Environment.CurrentDirectory = exeFolder;
			try
			{
				var form = Program.Start();
				form.Show();
				Application.DoEvents();
				var tab = form.ScripterTabbedControl.ScripterLoaderControl;
				Assert.Single(tab.ScripterControl.Cells);
				Assert.Equal(typeof(IronPythonExec), tab.ScripterControl.DefaultLanguage);
				var cell = tab.ScripterControl.Controls.OfType<Flame.Controls.InOutControl>().Single();
				Assert.IsType<ScintillaNET.Scintilla>(cell.Input.Control.Controls[0]);

				var menus = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().ToDictionary(i => i.Text);
				Assert.Equal(new[] { "File", "Cell", "Language" }, menus.Keys);
				var languages = menus["Language"].DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
				// NoneExec must be the first entry in the Language menu.
				Assert.Equal(typeof(NoneExec).Name, languages[0]);
				foreach (var name in new[] { "IronPython", "IronRuby", "PowerShell", "js", "CSharp", "VisualBasicNetCompiler" })
					Assert.Contains(Languages.Get(name).Name, languages);

				menus["File"].DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "New tab").PerformClick();
				// After the click, the tabbed control's first child holds two tabs.
				Assert.Equal(2, form.ScripterTabbedControl.Controls[0].Controls.Count);
				form.Close();
			}
			finally
			{
				Environment.CurrentDirectory = current;
			}
		}
	}
}
