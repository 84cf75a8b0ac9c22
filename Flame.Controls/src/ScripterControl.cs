using Flame.Dlr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Flame.Controls
{
	/// <summary>
	/// A control to show a series of flame.dlr cells, editable, with result output written above the cell.
	/// </summary>
	public partial class ScripterControl : UserControl, IScrollable
	{
		/// <summary>
		/// Gets or sets the type of the default language.
		/// </summary>
		/// <value>The type of the default language.</value>
		public Type DefaultLanguage
		{
			get;
			set;
		}

		const int version = 1006;

		#region KeyDownBubble
		/// <summary>
		/// Occurs when key down bubble.
		/// </summary>
		public event EventHandler<KeyDownBubbleEventArgs> KeyDownBubble;
		#endregion
		#region MouseWheelFromChilds

		/// <summary>
		/// Occurs when mouse wheel from childs.
		/// </summary>
		public event EventHandler<MouseEventArgs> MouseWheelFromChilds;
		#endregion
		#region _caretOnScreen

		/// <summary>
		/// Occurs when on move caret on screen.
		/// </summary>
		public event EventHandler OnMoveCaretOnScreen;

		#endregion
		#region _onRefreshed
		/// <summary>
		/// Occurs when on refreshed.
		/// </summary>
		public event EventHandler OnRefreshed;
		#endregion
		#region TextInputPropertyChanged
		/// <summary>
		/// Occurs when text input property changed.
		/// </summary>
		public event EventHandler<TextInputWithInfo.TextInputPropertyChangedEventArgs> TextInputPropertyChanged;

		/// <summary>
		/// Gets or sets called cells.
		/// </summary>
		/// <value>The called cells.</value>
		public CalledCells CalledCells {
			get;
			private set;
		}
		#endregion
		////////////////////////////////////

		/// <summary>
		///  used in designer only.
		/// </summary>
		public System.Windows.Forms.Control Control
		{
			get
			{
				return this;
			}
		}

		#region VerticalPanelScroll
		VerticalPanelScroll _verticalPanelScroll;

		/// <summary>
		/// Gets the scrolling panel which hosts this control, created on first use.
		/// </summary>
		/// <value>The vertical panel scroll.</value>
		public VerticalPanelScroll VerticalPanelScroll
		{
			get
			{
				// Created once on first access and reused afterwards.
				if (_verticalPanelScroll == null) {
					_verticalPanelScroll = Flame.Controls.VerticalPanelScroll.MakeScrollable (this);
					_verticalPanelScroll.Dock = DockStyle.Fill;
				}
				return _verticalPanelScroll;
			}
		}
		#endregion
		#region _textInputCreator
		TextInputCreator _textInputCreator;
		#endregion
		#region Manager
		/// <summary>
		/// Gets the manager of the text input creator.
		/// </summary>
		/// <value>The manager.</value>
		public Manager Manager
		{
			get
			{
				return _textInputCreator.Manager;
			}
		}
		#endregion
		#region OutputStreamWindow
		/// <summary>
		/// Gets the output stream window.
		/// </summary>
		/// <value>The output stream window.</value>
		public OutputStreamWindow OutputStreamWindow
		{
			get;
			private set;
		}
		#endregion

		#region _indexStartingfocused
		int _indexStartingfocused = -1;
		#endregion
		#region _childMap
		// contains arbitrarily-ordered list of childs, with intergers which indexes this.Controls
		List<int> _childMap = new List<int>();
		#endregion
		#region _trashStrings
		StringBuilder _trashStrings = new StringBuilder();
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Flame.Controls.ScripterControl"/> class.
		/// </summary>
		/// <param name="textInputCreator">Text input creator.</param>
		/// <param name="defaultLanguage">Default language.</param>
		public ScripterControl (TextInputCreator textInputCreator, string defaultLanguage = "None")
		{

			this.CalledCells = new CalledCells ();
			// because of designer, so much things must be the first:
			_textInputCreator = textInputCreator;
			DefaultLanguage = Languages.Get (defaultLanguage);
			Manager.ScopeParameters.AddAppDomainAssemblies ();
			Manager.Clear ();
			DefaultLanguageInheritFromLastChoosedLanguage = true;
			OutputStreamWindow = new OutputStreamWindow (Manager);
			InitializeComponent ();
		}
		#endregion
		#region DefaultLanguageInheritFromLastChoosedLanguage

		/// <summary>
		/// Gets or sets a value indicating whether default language inherit from last choosed language.
		/// </summary>
		/// <value><c>true</c> if default language inherit from last choosed language; otherwise, <c>false</c>.</value>
		public bool DefaultLanguageInheritFromLastChoosedLanguage
		{
			get;
			set;
		}
		#endregion

		#region Load
		void ScripterControl_Load (object sender, EventArgs e)
		{
			if (this.DesignMode == false) {
				// With no controls, one empty cell is created. Otherwise the cells were set before
				// loading, and the ones marked auto-start are compiled in display order.
				if (this.Controls.Count == 0)
					_addNewInOut ();
				else
					CompileAutoStartCells ();

				// put the input focus to the 0 InOutControl
				if (_indexStartingfocused > -1)
					((InOutControl)this.Controls [_indexStartingfocused]).InputFocus ();

				RefreshChilds ();
				// Subscribed only at run time and after the first layout. Setting Height in
				// RefreshChilds raises SizeChanged once more; the second pass sets the same height
				// and so stops.
				this.SizeChanged += (_s, _e) => RefreshChilds ();
			}
		}

		/// <summary>
		/// Compiles the cells marked auto-start, in display order.
		/// </summary>
		internal void CompileAutoStartCells ()
		{
			for (int a = 0; a < _childMap.Count; a++)
				if (((InOutControl)this.Controls [_childMap [a]]).InputAutoStart)
					((InOutControl)this.Controls [_childMap [a]]).CompileInput ();
		}
		#endregion
		#region RefreshChilds
		/// <summary>
		/// Refreshs the childs.
		/// It is neccesary that layout of children are managed by this method.
		/// Changes the size of children.
		/// Recalculate this size.
		/// Changes sizes, heights and line number for text.
		/// Call own method OnRefreshed.
		/// </summary>
		public void RefreshChilds ()
		{
			this.SuspendLayout ();
			// change the size of children
			int _height = 0;
			Control _c;
			// Stacks the cells top to bottom in display order at full width, each keeping its own
			// height. Heights 40 and 60 give tops 0 and 40 and a total height of 100.
			foreach (int a in _childMap) {
				_c = this.Controls [a];
				_c.Location = new System.Drawing.Point (0, _height);
				_c.Size = new System.Drawing.Size (this.Width, _c.Height);
				_height += _c.Height;
			}
			this.Height = _height;
			// false skips an immediate layout pass, since positions were set explicitly above.
			this.ResumeLayout (false);

			foreach (int a in _childMap) {
				// correct editor backgrounds
				InOutControl _ioc = (InOutControl)this.Controls [a];
				// This runs after all sizes are final.
				_ioc.ChangeInPanelHeight ();
			}
			if (OnRefreshed != null)
				OnRefreshed (this, new EventArgs ());
		}
		#endregion

		#region _remove
		void _remove (int i)
		{
			// The control stays in Controls and is only hidden, so the Controls indices held by
			// the other map entries stay valid. Nothing but the Cells setter ever takes controls
			// out of Controls.
			this.Controls [_childMap [i]].Visible = false;
			_childMap.RemoveAt (i);
		}
		#endregion
		#region _findControlIndex

		int _findControlIndex (Control c)
		{
			// Returns the position in display order, not the index into Controls, or -1 when the
			// control is not a listed cell.
			for (int a = 0; a < _childMap.Count; a++)
				if (this.Controls [_childMap [a]] == c)
					return a;
			return -1;
		}
		#endregion

		#region AddNewCellAfter
		/// <summary>
		/// Adds the new cell after the specified inOutControl.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void AddNewCellAfter (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			if (x > -1) {
				_insertNewInOut (x + 1).Focus ();
			}
			RefreshChilds ();
		}
		#endregion
		#region CopyCellFromPrevious

		/// <summary>
		/// Copies the cell from previous to the specified inOutControl.
		/// Adds text from the previous cell.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void CopyCellFromPrevious (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			// The first cell has no previous cell, so x must be at least 1. The previous text goes
			// in at the caret, e.g. "abcdef" with caret 3 and previous "XY" gives "abcXYdef" with
			// caret 5.
			if (x > 0) {
				// insert text to cell
				int _caret = ((InOutControl)this.Controls [_childMap [x]]).InputCurrentPos;
				string ins = ((InOutControl)this.Controls [_childMap [x - 1]]).InputText;
				((InOutControl)this.Controls [_childMap [x]]).InputText = ((InOutControl)this.Controls [_childMap [x]]).InputText.Insert (_caret, ins);
				((InOutControl)this.Controls [_childMap [x]]).InputCurrentPos = _caret + ins.Length;
			}
			RefreshChilds ();
		}
		#endregion
		#region CopyCellToNext

		/// <summary>
		/// Copies the cell to next.
		/// Does not copies the output.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void CopyCellToNext (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			if (x > -1) {
				_insertDuplicateInOut (x + 1).Focus ();
			}
			RefreshChilds ();
		}
		#endregion
		#region RemoveCell

		/// <summary>
		/// Removes the cell.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void RemoveCell (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			if (x > -1) {
				_remove (x);
				// After removal, position x holds the cell that followed the removed one; after the
				// last cell, the focus goes to the one before it.
				if (_childMap.Count > 0)
					this.Controls [_childMap [Math.Min (x, _childMap.Count - 1)]].Focus ();
			}
			RefreshChilds ();

		}
		#endregion
		#region RemoveOutputCell
		/// <summary>
		/// Removes the output cell (cleans an output from the cell).
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void RemoveOutputCell (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			if (x > -1) {
				((InOutControl)this.Controls [_childMap [x]]).Clear ();
			}
			RefreshChilds ();
		}
		#endregion
		#region ExecCell

		/// <summary>
		/// Execute cell.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void ExecCell (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			if (x > -1) {
				((InOutControl)this.Controls [_childMap [x]]).Input.Compile ();
			}
			RefreshChilds ();
		}
		#endregion
		#region MoveDownCell
		/// <summary>
		/// Moves down the cell.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void MoveDownCell (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			// The last cell cannot move down, and an unknown control (-1) is ignored.
			if (x > -1 && x < _childMap.Count - 1) {
				// move one third inside: 0 2 x 1 3 4 -> 0 2 1 x 3 4
				this.Controls [_childMap [x]].Focus ();
				// Swaps positions x and x+1 in display order only. The Controls indices themselves
				// never move, e.g. map [0,5,2] with x=1 becomes [0,2,5].
				_childMap.Reverse (x, 2);

				RefreshChilds ();
			}
		}
		#endregion
		#region MoveUpCell
		/// <summary>
		/// Moves the up cell.
		/// </summary>
		/// <param name="inOutControl">In out control.</param>
		public void MoveUpCell (InOutControl inOutControl)
		{
			int x = _findControlIndex (inOutControl);
			// The first cell cannot move up; this also rejects -1.
			if (x > 0) {
				this.Controls [_childMap [x]].Focus ();
				_childMap.Reverse (x - 1, 2);
				RefreshChilds ();
			}
		}
		#endregion

		#region Control manipulation via current cell interface
		/// <summary>
		/// Adds the new cell after the focused one.
		/// </summary>
		public void NewCell ()
		{
			// When no cell has focus, CurrentCell is null, no map entry matches, and each of these
			// calls only refreshes the layout.
			AddNewCellAfter (CurrentCell);
		}
		
		/// <summary>
		/// Copies the cell from previous.
		/// </summary>
		public void CopyCellFromPrevious ()
		{
			CopyCellFromPrevious (CurrentCell);
		}
		/// <summary>
		/// Copies the cell to next.
		/// </summary>
		public void CopyCellToNext ()
		{
			CopyCellToNext (CurrentCell);
		}
		/// <summary>
		/// Removes the cell.
		/// </summary>
		public void RemoveCell ()
		{
			RemoveCell (CurrentCell);
		}
		/// <summary>
		/// Removes the output cell.
		/// </summary>
		public void RemoveOutputCell ()
		{
			RemoveOutputCell (CurrentCell);
		}
		/// <summary>
		/// Moves up cell.
		/// </summary>
		public void MoveUpCell ()
		{
			MoveUpCell (CurrentCell);
		}
		/// <summary>
		/// Moves down cell.
		/// </summary>
		public void MoveDownCell ()
		{
			MoveDownCell (CurrentCell);
		}
		/// <summary>
		/// Execute the current cell.
		/// </summary>
		public void ExecCell ()
		{
			ExecCell (CurrentCell);
		}
		#endregion
		#region _createNewInOut
		InOutControl _createNewInOut ()
		{
			TextInputWithInfo _txt = new TextInputWithInfo (
				                         _textInputCreator.CreateATextInput ()
			                         );
			_txt.TextInputPropertyChanged += (object s, TextInputWithInfo.TextInputPropertyChangedEventArgs e) => {
				if (TextInputPropertyChanged != null)
					TextInputPropertyChanged (this, e);
			};


			InOutControl _inOutControl = new InOutControl (_txt, new RichOutputCompiler ());
			// A new cell takes the language of the focused cell, or DefaultLanguage when no cell
			// has focus.
			if (CurrentCell != null)
				_inOutControl.InputLanguage = CurrentCell.Language;
			else
				_inOutControl.InputLanguage = DefaultLanguage;
			
			_inOutControl.OnChangeSize += (object s, EventArgs e) => RefreshChilds ();

			_inOutControl.OnLanguageChanged += (object s, LanguageChangedEventArgs e) => {
				// The constructor turns this on, so by default the last chosen language becomes
				// the default.
				if (DefaultLanguageInheritFromLastChoosedLanguage) {
					DefaultLanguage = e.Language;			
				}
			};
			// Focusing the last cell appends a fresh empty cell, so there is always an empty cell
			// to type into at the end.
			_inOutControl.OnGotFocusChanged += (object s, InOutControlEventArgs y) => _addIfLastHasFocus (y.InOutControl);

			_inOutControl.AskForFocusToNext += (object s, InOutControlEventArgs y) => {
				// When the cell is last there is no next cell, and nothing gets focus.
				bool _inToNext = false;
				foreach (int key in _childMap) {
					Control con = this.Controls [key];
					if (_inToNext) {
						con.Focus ();
						((InOutControl)con).SetInputCursorBegin ();
						break;
					}
					if (con == y.InOutControl)
						_inToNext = true;
				}
			};

			_inOutControl.AskForFocusToPrevious += (object s, InOutControlEventArgs y) => {
				Control _previous = null;
				Control con;
				foreach (int key in _childMap) {
					con = this.Controls [key];
					if (con == y.InOutControl) {
						if (_previous != null) { // if is not the first
							_previous.Focus ();
							((InOutControl)_previous).SetInputCursorEnd ();
						}
						break;
					}
					_previous = con;
				}
			};
			_inOutControl.MouseWheelFromChilds += (object s, MouseEventArgs e) => {
				if (MouseWheelFromChilds != null)
					MouseWheelFromChilds (this, e);

			};

			_inOutControl.OnMoveCaretOnScreen += (object s, EventArgs e) => {
				if (OnMoveCaretOnScreen != null)
					OnMoveCaretOnScreen (this, e);
			};


			_inOutControl.KeyDownBubble += (object s, KeyDownBubbleEventArgs e) => {
				if (KeyDownBubble != null)
					KeyDownBubble (this, e);
			};
			// Every compile of a cell adds it to CalledCells, including repeated runs of the same
			// cell.
			_inOutControl.OnCompile += (object s, EventArgs e) => {
				CalledCells.Add (s as InOutControl);
			};

			return _inOutControl;
		}
		#endregion
		#region _addNewInOut
		InOutControl _addNewInOut ()
		{
			InOutControl _inOutControl = _createNewInOut ();
			this.Controls.Add (_inOutControl);
			// Add appends, so the new control's Controls index is Count-1. That index is what the
			// map stores.
			_childMap.Add (this.Controls.Count - 1);
			return _inOutControl;
		}
		#endregion
		#region _insertNewInOut
		InOutControl _insertNewInOut (int pos)
		{
			InOutControl _inOutControl = _createNewInOut ();
			this.Controls.Add (_inOutControl);
			// The control is appended to Controls but placed at pos in display order.
			_childMap.Insert (pos, this.Controls.Count - 1);
			return _inOutControl;
		}
		#endregion
		#region _insertDuplicateInOut
		InOutControl _insertDuplicateInOut (int pos)
		{
			InOutControl _inOutControl = _createNewInOut ();
			this.Controls.Add (_inOutControl);
			// pos is x+1, so pos-1 is the source cell. Text, caret and language are copied, the
			// output is not.
			_inOutControl.InputText = ((InOutControl)this.Controls [_childMap [pos - 1]]).InputText;
			_inOutControl.InputCurrentPos = ((InOutControl)this.Controls [_childMap [pos - 1]]).InputCurrentPos;
			_inOutControl.InputLanguage = ((InOutControl)this.Controls [_childMap [pos - 1]]).InputLanguage;
			_childMap.Insert (pos, this.Controls.Count - 1);

			return _inOutControl;
		}
		#endregion
		#region _addIfLastHasFocus
		void _addIfLastHasFocus (InOutControl x)
		{
			// While the Cells setter rebuilds the list, focus events must not append extra cells.
			if (inserialization)
				return;
			if (this.Controls.Count == 0) {
				_addNewInOut ();
				RefreshChilds ();
			} else if (this.Controls [_childMap [_childMap.Count - 1]] == x) {
				_addNewInOut ();
				RefreshChilds ();
			}
		}
		#endregion

		#region Cells
		/// <summary>
		/// Gets or sets all cells via IEnumerable.
		/// </summary>
		/// <value>The cells.</value>
		public IEnumerable<ScriptBrute> Cells
		{
			get
			{
				// This is evaluated lazily on each enumeration and reads current state. It holds
				// listed cells in display order; hidden removed cells and outputs are not
				// included.
				return _childMap.Select (x => ((InOutControl)this.Controls [x])).Select (y => new Cell (y.InputLanguage, y.InputText, y.InputAutoStart).Brute);
			}
			set
			{
				this.SuspendLayout ();
				inserialization = true;
				// Clearing Controls resets its indices, so the map must be cleared too and rebuilt
				// by _addNewInOut, which records Count-1 for each cell.
				this.Controls.Clear ();
				_childMap.Clear ();
				foreach (ScriptBrute s in value) {
					Cell c = new Cell (s);
					InOutControl i = _addNewInOut ();
					i.InputLanguage = c.Language;
					i.InputText = c.Code;
					i.InputAutoStart = c.Auto;
					// Heights are settled per cell first so that RefreshChilds stacks them
					// correctly.
					i.RefreshHeights();
				}
				// fill text
				RefreshChilds ();
				// The flag stays set until layout is done, so focus changes during the refresh add
				// no cells.
				inserialization = false;
				this.ResumeLayout (false);
			}
		}
		bool inserialization;
		#endregion

		/// <summary>
		/// Gets the focused (a.k.a current) cell.
		/// </summary>
		/// <value>The current cell or null.</value>
		public InOutControl CurrentCell
		{
			get
			{
				// Returns the first cell in display order whose input has focus, or null.
				foreach (int key in _childMap) {
					// to works fine, must be ony one focused
					InOutControl tioc = (InOutControl)this.Controls [key];
					if (tioc.InputFocused)
						return tioc;
				}
				return null;
			}
		}

		#region CaretOnScreenPosY
		/// <summary>
		/// Gets the caret on screen position y.
		/// </summary>
		/// <value>The caret on screen position y.</value>
		public int CaretOnScreenPosY {
			get {
				// gets focused cell, that cell has a caret, last active cell with a caret
				InOutControl _inFocus = CurrentCell;
				if (_inFocus == null) // if no cell has focus return 0
					return 0;
				return _inFocus.InputCaretOnScreenPosY;
			}
		}
		#endregion

		#region SaveState
		/// <summary>
		/// Saves the state - this is called when changes are saved.
		/// One must avoid using Controls.Clear or SuspendingLayout, to ensure that all things are saved correctly.
		/// Use Enabled (property) and RefreshChilds() to avoid flickering.
		/// </summary>
		public void SaveState ()
		{
			// Only listed cells are saved; hidden removed cells are skipped.
			foreach (int key in _childMap) {
				InOutControl tioc = (InOutControl)this.Controls [key];
				tioc.SaveState ();
			}
		}
		#endregion
		#region HasStateChanged

		/// <summary>
		/// Determines whether this instance has state changed.
		/// </summary>
		/// <returns><c>true</c> if this instance has state changed; otherwise, <c>false</c>.</returns>
		public bool HasStateChanged {
			get {
				// Only listed cells are checked. True as soon as one of them reports a change.
				foreach (int key in _childMap) {
					InOutControl tioc = (InOutControl)this.Controls [key];
					if (tioc.HasStateChanged)
						return true;
				}
				return false;
			}
		}
		#endregion
	}
}
