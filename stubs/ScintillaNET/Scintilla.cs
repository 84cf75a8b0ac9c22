// Stand-in for ScintillaNET, a Win32 editor control that is not served and whose native part does
// not run on Linux: a multiline Windows Forms text box with only the members Flame.Scintilla calls. The
// completion list is a real popup list and the call tip a real label; caret, lines and selection
// read the text box. Settings that only style Scintilla (folding, margins, lexer, indentation,
// scrolling, wrapping) are kept as values.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ScintillaNET
{
	public enum SmartIndent { None, CPP, Simple }

	public enum LineWrappingMode { None, Word, Char }

	public class Scintilla : TextBox
	{
		public AutoComplete AutoComplete { get; private set; }
		public CallTip CallTip { get; private set; }
		public Caret Caret { get; private set; }
		public Selection Selection { get; private set; }
		public new Lines Lines { get; private set; }
		public Folding Folding { get; private set; }
		public Margins Margins { get; private set; }
		public ConfigurationManager ConfigurationManager { get; private set; }
		public Indentation Indentation { get; private set; }
		public Scrolling Scrolling { get; private set; }
		public LineWrapping LineWrapping { get; private set; }

		public Scintilla()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			WordWrap = false;
			Font = new Font(FontFamily.GenericMonospace, 10);
			AutoComplete = new AutoComplete(this);
			CallTip = new CallTip(this);
			Caret = new Caret(this);
			Selection = new Selection(this);
			Lines = new Lines(this);
			Folding = new Folding();
			Margins = new Margins();
			ConfigurationManager = new ConfigurationManager();
			Indentation = new Indentation();
			Scrolling = new Scrolling();
			LineWrapping = new LineWrapping();
		}

		public int CurrentPos
		{
			get { return SelectionStart; }
			set { Select(value, 0); }
		}

		internal int LineFromPosition(int position)
		{
			return Text.Substring(0, Math.Min(position, Text.Length)).Count(c => c == '\n');
		}

		internal int LineStart(int line)
		{
			int start = 0;
			for (int i = 0; i < line; i++)
				start = Text.IndexOf('\n', start) + 1;
			return start;
		}

		public int PointYFromPosition(int position)
		{
			return LineFromPosition(position) * Lines.LineHeight;
		}

		/// <summary>
		/// The caret's line, and in caretPosition the caret's place in it.
		/// </summary>
		public string GetCurrentLine(out int caretPosition)
		{
			int line = Caret.LineNumber;
			caretPosition = CurrentPos - LineStart(line);
			return Lines[line].Text;
		}

		/// <summary>
		/// The point under the caret, in the coordinates of the given control.
		/// </summary>
		internal Point BelowCaret(Control host)
		{
			int line = Caret.LineNumber;
			string before = Text.Substring(LineStart(line), CurrentPos - LineStart(line));
			int x = TextRenderer.MeasureText(before, Font, Size.Empty, TextFormatFlags.NoPadding).Width;
			return host.PointToClient(PointToScreen(new Point(x, PointYFromPosition(CurrentPos) + Lines.LineHeight + 2)));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (AutoComplete.IsActive && AutoComplete.HandleKey(e.KeyData) || CallTip.IsActive && CallTip.HandleKey(e.KeyData))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			AutoComplete.Follow();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (!AutoComplete.HasFocus)
				AutoComplete.Cancel();
			CallTip.Hide();
		}
	}

	/// <summary>
	/// The completion list: a popup list under the caret. Entries may end in "?N", the index of
	/// their image among the registered ones; the list shows them without it.
	/// </summary>
	public class AutoComplete
	{
		private Scintilla _scintilla;
		private ListBox _box = new ListBox();
		private ImageList _images;
		private List<string> _entries = new List<string>();
		private int _start;

		public bool DropRestOfWord { get; set; }
		public bool IsCaseSensitive { get; set; }
		public bool AutomaticLengthEntered { get; set; }
		public bool IsActive { get; private set; }

		internal AutoComplete(Scintilla scintilla)
		{
			_scintilla = scintilla;
			IsCaseSensitive = true;
			_box.IntegralHeight = false;
			_box.TabStop = false;
			_box.DrawMode = DrawMode.OwnerDrawFixed;
			_box.DrawItem += drawItem;
			_box.DoubleClick += (s, e) => Complete();
		}

		internal bool HasFocus
		{
			get { return _box.Focused; }
		}

		public List<string> List
		{
			get { return _entries; }
			set { _entries = value; }
		}

		public void RegisterImages(ImageList images, Color transparentColor)
		{
			_images = images;
		}

		private static string name(string entry)
		{
			int mark = entry.LastIndexOf('?');
			return mark < 0 ? entry : entry.Substring(0, mark);
		}

		private void drawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			e.DrawBackground();
			string entry = _entries[e.Index];
			int mark = entry.LastIndexOf('?');
			int image;
			if (_images != null && mark >= 0 && int.TryParse(entry.Substring(mark + 1), out image) && image < _images.Images.Count)
				e.Graphics.DrawImage(_images.Images[image], e.Bounds.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height);
			TextRenderer.DrawText(e.Graphics, name(entry), e.Font, new Point(e.Bounds.Left + e.Bounds.Height + 2, e.Bounds.Top), e.ForeColor);
		}

		/// <summary>
		/// Opens the list for the word whose last lengthEntered characters stand left of the caret.
		/// </summary>
		public void Show(int lengthEntered)
		{
			_start = _scintilla.CurrentPos - lengthEntered;
			_box.Items.Clear();
			_box.Items.AddRange(_entries.Select(name).ToArray());
			Control host = _scintilla.FindForm() ?? _scintilla.Parent ?? _scintilla;
			if (_box.Parent != host)
				host.Controls.Add(_box);
			_box.Font = _scintilla.Font;
			_box.ItemHeight = _scintilla.Lines.LineHeight;
			_box.Size = new Size(260, Math.Min(_entries.Count, 10) * _box.ItemHeight + 4);
			_box.Location = _scintilla.BelowCaret(host);
			IsActive = true;
			Follow();
			_box.Visible = true;
			_box.BringToFront();
		}

		public void Cancel()
		{
			IsActive = false;
			_box.Visible = false;
		}

		/// <summary>
		/// Selects the first entry that starts with what was typed since the list opened; a caret
		/// moved before the word closes the list.
		/// </summary>
		internal void Follow()
		{
			if (!IsActive)
				return;
			if (_scintilla.CurrentPos < _start)
			{
				Cancel();
				return;
			}
			string typed = _scintilla.Text.Substring(_start, _scintilla.CurrentPos - _start);
			var comparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			int index = _box.Items.Cast<string>().ToList().FindIndex(n => n.StartsWith(typed, comparison));
			if (index >= 0)
				_box.SelectedIndex = index;
		}

		/// <summary>
		/// Replaces the typed part (and with DropRestOfWord the rest of the word) with the selected
		/// entry.
		/// </summary>
		public void Complete()
		{
			if (!IsActive || _box.SelectedIndex < 0)
			{
				Cancel();
				return;
			}
			string chosen = (string)_box.SelectedItem;
			string text = _scintilla.Text;
			int end = _scintilla.CurrentPos;
			while (DropRestOfWord && end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_'))
				end++;
			Cancel();
			_scintilla.Text = text.Substring(0, _start) + chosen + text.Substring(end);
			_scintilla.CurrentPos = _start + chosen.Length;
			_scintilla.Focus();
		}

		internal bool HandleKey(Keys key)
		{
			switch (key)
			{
				case Keys.Up:
				case Keys.Down:
					int index = _box.SelectedIndex + (key == Keys.Up ? -1 : 1);
					if (index >= 0 && index < _box.Items.Count)
						_box.SelectedIndex = index;
					return true;
				case Keys.Enter:
				case Keys.Tab:
					Complete();
					return true;
				case Keys.Escape:
					Cancel();
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// The overloads a call tip cycles through; CurrentIndex is the one shown.
	/// </summary>
	public class OverloadList : List<string>
	{
		public int CurrentIndex { get; internal set; }
	}

	/// <summary>
	/// A label under the caret showing the current overload.
	/// </summary>
	public class CallTip
	{
		private Scintilla _scintilla;
		private Label _label = new Label();

		public OverloadList OverloadList { get; set; }

		internal CallTip(Scintilla scintilla)
		{
			_scintilla = scintilla;
			_label.AutoSize = true;
			_label.BorderStyle = BorderStyle.FixedSingle;
			_label.BackColor = SystemColors.Info;
			_label.ForeColor = SystemColors.InfoText;
		}

		public bool IsActive { get; private set; }

		public void ShowOverload()
		{
			ShowOverload(-1, 0, -1, -1);
		}

		/// <summary>
		/// Shows the overload at startIndex; position, and the highlight range, -1 for none.
		/// </summary>
		public void ShowOverload(int position, uint startIndex, int highlightStart, int highlightEnd)
		{
			if (OverloadList == null || OverloadList.Count == 0)
				return;
			OverloadList.CurrentIndex = (int)Math.Min(startIndex, (uint)OverloadList.Count - 1);
			_label.Text = (OverloadList.CurrentIndex + 1) + " of " + OverloadList.Count + "  " + OverloadList[OverloadList.CurrentIndex];
			Control host = _scintilla.FindForm() ?? _scintilla.Parent ?? _scintilla;
			if (_label.Parent != host)
				host.Controls.Add(_label);
			if (!IsActive)
				_label.Location = _scintilla.BelowCaret(host);
			IsActive = true;
			_label.Visible = true;
			_label.BringToFront();
		}

		public void Hide()
		{
			IsActive = false;
			_label.Visible = false;
		}

		internal bool HandleKey(Keys key)
		{
			if (key == Keys.Escape)
			{
				Hide();
				return true;
			}
			if (key == Keys.Enter || key == (Keys.Shift | Keys.D0))
				Hide();
			return false;
		}
	}

	public class Caret
	{
		private Scintilla _scintilla;

		internal Caret(Scintilla scintilla)
		{
			_scintilla = scintilla;
		}

		public bool HighlightCurrentLine { get; set; }

		public int Position
		{
			get { return _scintilla.CurrentPos; }
			set { _scintilla.CurrentPos = value; }
		}

		public int LineNumber
		{
			get { return _scintilla.LineFromPosition(_scintilla.CurrentPos); }
		}
	}

	public class Selection
	{
		private Scintilla _scintilla;

		internal Selection(Scintilla scintilla)
		{
			_scintilla = scintilla;
		}

		public string Text
		{
			get { return _scintilla.SelectedText; }
			set { _scintilla.SelectedText = value; }
		}
	}

	public class Line
	{
		public string Text { get; internal set; }
		public int Height { get; internal set; }
	}

	public class Lines
	{
		private Scintilla _scintilla;

		internal Lines(Scintilla scintilla)
		{
			_scintilla = scintilla;
		}

		internal int LineHeight
		{
			get { return _scintilla.Font.Height; }
		}

		/// <summary>
		/// At least one: an empty text is one empty line.
		/// </summary>
		public int Count
		{
			get { return _scintilla.Text.Split('\n').Length; }
		}

		public Line this[int index]
		{
			get { return new Line { Text = _scintilla.Text.Split('\n')[index].TrimEnd('\r'), Height = LineHeight }; }
		}

		public Line Current
		{
			get { return this[_scintilla.Caret.LineNumber]; }
		}
	}

	public class Folding
	{
		public bool IsEnabled { get; set; }
		public bool UseCompactFolding { get; set; }
	}

	public class Margin
	{
		public bool IsMarkerMargin { get; set; }
		public bool IsFoldMargin { get; set; }
		public int Width { get; set; }
	}

	public class Margins
	{
		public Margin Margin1 { get; private set; }

		internal Margins()
		{
			Margin1 = new Margin();
		}
	}

	public class ConfigurationManager
	{
		public bool ClearMargins { get; set; }
		public string Language { get; set; }
	}

	public class Indentation
	{
		public SmartIndent SmartIndentType { get; set; }
	}

	public class Scrolling
	{
		public ScrollBars ScrollBars { get; set; }
	}

	public class LineWrapping
	{
		public LineWrappingMode Mode { get; set; }
	}
}
