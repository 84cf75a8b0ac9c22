/*
 * Drives the Scintilla cell editor through simulated key presses in a shown window: completion and
 * overload tips on Ctrl+Space, running a cell with Shift+Enter, and running the selection or the
 * caret's line with Ctrl+Shift+Enter. All tests share one Manager, made in the static constructor
 * after the plug-ins are loaded. The Python engine checked in
 * CtrlShiftEnterRunsTheSelectionOrTheLine is taken from that Manager, so code the editor runs is
 * seen there.
 */
using System.Reflection;
using System.Windows.Forms;
using Flame.Controls;
using Flame.Dlr;
using Flame.Scintilla;
using Xunit;

namespace Flame.Tests
{
	public class EditorTests
	{
		static readonly Manager manager;

		static EditorTests()
		{
			CoreTests.LoadPlugins();
			manager = CoreTests.NewManager();
		}

		/// <summary>
		/// A cell editor as the notebook makes it, in a shown window, with Python as its language.
		/// </summary>
		static TextInputWithInfo Cell(string text, out ScintillaNET.Scintilla editor)
		{
			var input = new TextInputWithInfo(new ScintillaNETInput(manager));
			var form = new Form();
			form.Controls.Add(input.Control);
			input.Control.Dock = DockStyle.Fill;
			// The form is shown so the controls get handles and a laid-out size, which the width
			// assertion in ShiftEnterRunsTheCell reads.
			form.Show();
			input.Language = typeof(IronPythonExec);
			input.Text = text;
			input.CurrentPos = text.Length;
			// The Scintilla control is the first child of the input's control, and the tests press
			// keys on it directly.
			editor = (ScintillaNET.Scintilla)((Control)input.Control).Controls[0];
			input.Focus();
			// DoEvents lets the queued focus and layout messages run before a test presses keys.
			Application.DoEvents();
			return input;
		}

		static void Press(Control editor, Keys keys)
		{
			// OnKeyDown is protected, so reflection calls it. Invoke dispatches virtually, so the
			// editor's own override runs as it would for a real key press, with no window message
			// sent.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new KeyEventArgs(keys) });
			Application.DoEvents();
		}

		[Fact]
		public void CtrlSpaceCompletesAndShowsOverloads()
		{
			ScintillaNET.Scintilla editor;
			var input = Cell("System.Math.Ab", out editor);
			Press(editor, Keys.Control | Keys.Space);
			Assert.True(input.IAutocomplete.IsActive);
			// Entries carry an image index after '?', so Abs is listed as "Abs?4". Enter then
			// inserts the bare name.
			Assert.Contains("Abs?4", editor.AutoComplete.List);
			Press(editor, Keys.Enter);
			Assert.False(input.IAutocomplete.IsActive);
			Assert.Equal("System.Math.Abs", input.Text);

			input.Text = "System.Math.Abs(";
			input.CurrentPos = input.Text.Length;
			Press(editor, Keys.Control | Keys.Space);
			Assert.True(input.ICallTip.IsActive);
			Assert.True(input.ICallTip.IOverloadList.Count > 1);
			// Down moves from overload 0 to 1. The two Ups go from 1 to 0 and then wrap to the
			// last overload.
			Press(editor, Keys.Down);
			Assert.Equal(1, input.ICallTip.IOverloadList.CurrentIndex);
			Press(editor, Keys.Up);
			Press(editor, Keys.Up);
			Assert.Equal(input.ICallTip.IOverloadList.Count - 1, input.ICallTip.IOverloadList.CurrentIndex);
		}

		[Fact]
		public void ShiftEnterRunsTheCell()
		{
			ScintillaNET.Scintilla editor;
			var input = Cell("6 * 7", out editor);
			// The editor ends at the cell's right edge, right of the 50-pixel info panel.
			Assert.Equal(input.Control.Width, editor.Right);
			Result result = null;
			input.OnCompile += (s, e) => result = e.CompilerResult;
			Press(editor, Keys.Shift | Keys.Enter);
			Assert.Equal(42, result.Data);

			input.Language = typeof(PowerShellExec);
			// Changing the language is expected to set the editor's language value to
			// "Powershell".
			Assert.Equal("Powershell", editor.ConfigurationManager.Language);

			// An editor with no subscriber to its events runs and moves as well.
			var bare = new ScintillaNETInput(manager);
			bare.Text = "1 + 1";
			// This input is never placed in a form. Only the absence of an exception is checked.
			Press(bare.Control, Keys.Shift | Keys.Enter);
			Press(bare.Control, Keys.Up);
			Press(bare.Control, Keys.Down);
		}

		[Fact]
		public void CtrlShiftEnterRunsTheSelectionOrTheLine()
		{
			ScintillaNET.Scintilla editor;
			var input = Cell("first_var = 1\nsecond_var = 2", out editor);
			// Only the second line is selected, so afterwards only second_var should exist in
			// Python.
			editor.Select(input.Text.IndexOf("second"), "second_var = 2".Length);
			Press(editor, Keys.Control | Keys.Shift | Keys.Enter);
			var python = manager.GetEngine(typeof(IronPythonExec));
			Assert.Equal(2, python.Execute("second_var").Data);
			Assert.Equal(false, python.Execute("'first_var' in dir()").Data);

			// With no selection and the caret at 2, inside the first line, that whole line is
			// expected to run and define first_var.
			input.CurrentPos = 2;
			Press(editor, Keys.Control | Keys.Shift | Keys.Enter);
			Assert.Equal(1, python.Execute("first_var").Data);
		}
	}
}
