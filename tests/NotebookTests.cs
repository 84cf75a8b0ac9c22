/*
 * Drives the notebook controls end to end. Cells are parsed from pipe-separated text, placed in a
 * ScripterControl hosted on a real shown form, then run, reordered, saved and reloaded, and their
 * output panels are inspected. A static constructor loads the plugins once and builds one Manager
 * that every test in the class shares. Helpers turn cells back into "Header:Code" text and pull
 * the visible InOutControls and their output controls out of the control tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Flame.Controls;
using Flame.Dlr;
using Flame.Scintilla;
using Xunit;

namespace Flame.Tests
{
	public class NotebookTests
	{
		static readonly Manager manager;

		/// <summary>
		/// A static constructor runs once before the class is first used, so plugins are loaded
		/// before Creator builds any input control.
		/// </summary>
		static NotebookTests()
		{
			CoreTests.LoadPlugins();
			manager = CoreTests.NewManager();
		}

		static TextInputCreator Creator()
		{
			return new TextInputCreator(typeof(ScintillaNETInput), manager);
		}

		/// <summary>
		/// The form is shown and DoEvents pumps pending messages so handles and layout exist before
		/// assertions read sizes or children.
		/// </summary>
		static T Shown<T>(T control) where T : Control
		{
			var form = new Form { Width = 700, Height = 500 };
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			form.Show();
			Application.DoEvents();
			return control;
		}

		static IEnumerable<ScriptBrute> Cells(string text)
		{
			// Splitting on '|' gives FromText its array of lines. For example "--none|a" becomes
			// two lines, a header and then its code.
			return CellManager.FromText(text.Split('|'));
		}

		static string Text(IEnumerable<ScriptBrute> cells)
		{
			return string.Join("|", cells.Select(c => c.Header + ":" + c.Code));
		}

		static List<InOutControl> InOuts(ScripterControl scripter)
		{
			// Hidden InOutControls are skipped, so only visible ones count as cells.
			return scripter.Controls.Cast<InOutControl>().Where(c => c.Visible).ToList();
		}

		static List<Control> Output(InOutControl cell)
		{
			// The output controls sit at a fixed nesting: the cell's second child, that child's
			// first child, then its children. A change to InOutControl's layout breaks this path.
			return cell.Controls[1].Controls[0].Controls.Cast<Control>().ToList();
		}

		[Fact]
		public void CellShowsItsResultAndAutoStartCellsRunOnLoad()
		{
			var scripter = new ScripterControl(Creator(), "IronPython");
			scripter.Cells = Cells("#!flame/0/--|--IronPython;a|auto_ran = 6 * 7|--IronPython|auto_ran|--CSharp|class {");
			Shown(scripter.VerticalPanelScroll);
			// The "#!flame/0/--" line is not a cell. Each "--Language" header maps to its exec or
			// compiler type name, and the ";a" suffix is kept.
			Assert.Equal("IronPythonExec;a:auto_ran = 6 * 7|IronPythonExec:auto_ran|CSharpCompiler:class {", Text(scripter.Cells));

			var cells = InOuts(scripter);
			// cells[1] reads auto_ran, which exists only because the ";a" cell ran when the
			// notebook was shown: 6 * 7 gives 42.
			scripter.ExecCell(cells[1]);
			Assert.Equal(42, cells[1].Result.Data);
			Assert.Equal("42", Assert.IsType<RichTextBox>(Output(cells[1]).Single()).Text);
			// The cell grows past its input height to make room for the output.
			Assert.True(cells[1].Height > cells[1].Input.ContentHeight);

			scripter.ExecCell(cells[2]);
			// "class {" fails to compile, and the failure is shown as a single control whose text
			// contains "error".
			Assert.Contains("error", Output(cells[2]).Single().Text);
		}

		[Fact]
		public void CellCommandsChangeTheCells()
		{
			// The scripter is found again as the single ScripterControl among the children of its
			// own VerticalPanelScroll.
			var scripter = Shown(new ScripterControl(Creator(), "IronPython")).VerticalPanelScroll.Controls.OfType<ScripterControl>().Single();
			scripter.Cells = Cells("--none|a|--none|b|--none|c");
			var cells = InOuts(scripter);
			// Focusing the last cell appends an empty one, so trailing empty cells are left out.
			Func<string> order = () => System.Text.RegularExpressions.Regex.Replace(Text(scripter.Cells).Replace("NoneExec:", ""), @"\|*$", "");
			// The captured list follows the controls, not their positions. Start a,b,c; moving a
			// down gives b,a,c; cells[2] is still c and moves up to give b,c,a; cells[1] is b and
			// is copied to give b,b,c,a; cells[0] is a and is removed to leave b,b,c.
			scripter.MoveDownCell(cells[0]);
			Assert.Equal("b|a|c", order());
			scripter.MoveUpCell(cells[2]);
			Assert.Equal("b|c|a", order());
			scripter.CopyCellToNext(cells[1]);
			Assert.Equal("b|b|c|a", order());
			scripter.RemoveCell(cells[0]);
			Assert.Equal("b|b|c", order());
			int count = scripter.Cells.Count();
			scripter.AddNewCellAfter(cells[2]);
			Assert.Equal(count + 1, scripter.Cells.Count());
			// The added cell is empty and sits at index 3, right after cells[2], the "c" cell.
			Assert.Equal("", scripter.Cells.ElementAt(3).Code);

			scripter.Cells = Cells("--none|a|--none|b");
			scripter.RemoveCell(InOuts(scripter)[1]);
			Assert.Equal("a", order());
		}

		[Fact]
		public void TabSavesAndLoadsItsNotebook()
		{
			var path = Path.GetTempFileName();
			var tab = new ScripterLoaderControl(Creator(), "IronPython");
			Shown(new TabControl()).TabPages.Add(tab);
			// The header line makes "----" the cell marker, so "--loaded" is plain code joined to
			// the previous cell, as the reload check below expects.
			tab.ScripterControl.Cells = Cells("#!flame/0/----|----IronPython;a|loaded = 6 * 7|--loaded|----CSharp|class A {}");
			// SaveState records the baseline that HasStateChanged compares against.
			tab.ScripterControl.SaveState();
			Assert.False(tab.HasStateChanged);
			InOuts(tab.ScripterControl)[1].InputText = "class B {}";
			Assert.True(tab.HasStateChanged);
			// Saving writes the file, clears the changed flag and titles the tab with the file
			// name.
			tab.Save(path);
			Assert.False(tab.HasStateChanged);
			Assert.Equal(Path.GetFileName(path), tab.Text);

			var other = new ScripterLoaderControl(Creator(), "IronPython");
			Shown(new TabControl()).TabPages.Add(other);
			other.LoadFile(path);
			Assert.Equal(path, other.DocPath);
			// On reload, the lines of a multi-line cell are joined with Environment.NewLine.
			Assert.Equal("IronPythonExec;a:loaded = 6 * 7\n--loaded|CSharpCompiler:class B {}".Replace("\n", Environment.NewLine), Text(other.ScripterControl.Cells));
			// The auto-start cell ran once, when the file was loaded into the shown tab.
			Assert.Equal("42", Output(Assert.Single(other.ScripterControl.CalledCells)).Single().Text);
			Assert.False(other.HasStateChanged);
			File.Delete(path);
		}

		[Fact]
		public void OutputShowsListsExceptionsAndFailedCompiles()
		{
			var output = new RichOutputCompiler();
			var panel = Shown(new Panel());
			output.SetParent(panel);
			Func<object, List<Control>> show = data =>
			{
				// Each Set must report a height equal to the compiler's ContentHeight.
				Assert.Equal(output.Set(new Result { Data = data }).Height, output.ContentHeight);
				return panel.Controls[0].Controls.Cast<Control>().ToList();
			};

			// A nested array renders as one row, with three controls sharing a Top. A flat list
			// renders as a column, with distinct Tops.
			var row = show(new[] { new[] { 1, 2, 3 } });
			Assert.Equal(new[] { "1", "2", "3" }, row.Select(c => c.Text));
			Assert.Single(row.Select(c => c.Top).Distinct());
			var column = show(new List<string> { "a", "b" });
			Assert.Equal(2, column.Select(c => c.Top).Distinct().Count());

			// An exception is shown as a single button that carries its message.
			var button = Assert.IsType<Button>(show(new InvalidOperationException("bad")).Single());
			Assert.Equal("bad", button.Text);
			// A failed compile result is also shown as a button, here with "error" in its text.
			var failed = manager.Execute(typeof(CSharpCompiler), "class {").Data;
			Assert.Contains("error", Assert.IsType<Button>(show(failed).Single()).Text);
		}
	}
}
