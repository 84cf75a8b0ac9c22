/*
 * Wraps a WinForms editor control, which a subclass supplies through Control, as a code input. It
 * re-raises the control's focus, text, wheel and key events as its own and turns key chords into
 * actions. Running code goes through ManagerHelper.Execute with the engines given to the
 * constructor and the current Language, and the language setter also passes the language to the
 * autocomplete popup. Up and Down cycle call-tip overloads while a tip is shown. Otherwise, on the
 * first or last line, they ask the host to move focus to the previous or next input. Subclasses
 * supply caret, line, selection and popup objects.
 */
using System;
using System.Windows.Forms;
using Flame.Controls.Common;
using Flame.Dlr;

namespace Flame.Controls
{
    public abstract class ATextInput
    {
        public virtual event EventHandler GotFocus;
        public virtual event KeyEventHandler KeyDown;
        public virtual event EventHandler AskForFocusToPrevious;
        public virtual event EventHandler AskForFocusToNext;
        public virtual event EventHandler OnMoveCaretOnScreen;
        public virtual event EventHandler OnResizeHeight;
        public virtual event EventHandler<CompilerResultEventArgs> OnCompile;
        public virtual event EventHandler<LanguageChangedEventArgs> OnLanguageChanged;
        public virtual event EventHandler<AutoStartChangedEventArgs> OnAutoStartChanged;
        public virtual event EventHandler<MouseEventArgs> MouseWheelFromChilds;
        private bool _autostart;
        /// <summary>
        /// Holds the language used by ManagerHelper.Execute and by autocomplete. The engine
        /// constructor starts it at Languages.None without using the Language setter, so at that
        /// point no event fires and autocomplete is not updated.
        /// </summary>
        private Type _language;
        protected IExecEngines _compilers;
        /// <summary>
        /// setEvents reads the abstract Control property inside this base constructor, before the
        /// subclass constructor body runs. A subclass must therefore have its control ready
        /// earlier, for instance from a field initializer. Setting AutoStart here raises
        /// OnAutoStartChanged while it has no subscribers.
        /// </summary>
        public ATextInput(IExecEngines compilers)
        {
            _language = Languages.None;
            AutoStart = false;
            _compilers = compilers;
            setEvents();
        }

        /// <summary>
        /// This constructor never calls setEvents, so for such an instance the control's events are
        /// not forwarded, no shortcuts are handled, and the engines and language stay null.
        /// </summary>
        public ATextInput()
        { }

        private void setEvents()
        {
            Control.GotFocus += (s, e) =>
                {
                    if (GotFocus != null)
                        GotFocus(s, e);
                };
            // Resize requests are skipped when the text becomes empty.
            Control.TextChanged += (sender, e) =>
                {
                    if (Control.Text != "" && OnResizeHeight != null)
                        OnResizeHeight(sender, e);
                };
            Control.MouseWheel += (object sender, MouseEventArgs e) =>
                {
                    if (MouseWheelFromChilds != null)
                        MouseWheelFromChilds(sender, e);
                };
            // KeyDown subscribers see every key first, including the chords below, and those
            // chords are still handled after them.
            Control.KeyDown += (object sender, KeyEventArgs e) =>
                {
                    if (KeyDown != null)
                        KeyDown(sender, e);

                    #region CTRL + SHIFT + ENTER Execute Line or Selection
                    // Executes only the caret's line when nothing is selected, otherwise the
                    // selection. Suppressing the key press keeps Enter from inserting a newline.
                    if (e.Control == true && e.Alt == false && e.Shift == true && e.KeyCode == Keys.Return)
                    {
                        if (this.selection_Text.Length == 0)
                        {
                            Flame.Dlr.ManagerHelper.Execute(_compilers, this.Language, this.lines_Current_Text);
                        }
                        else
                        {
                            Flame.Dlr.ManagerHelper.Execute(_compilers, this.Language, this.selection_Text);
                        }
                        e.SuppressKeyPress = true;
                    }
                    #endregion
                    #region SHIFT + ENTER Compile All Text
                    else if (e.Control == false && e.Alt == false && e.Shift == true && e.KeyCode == Keys.Return)
                    {
                        // Runs the whole text, then in this order asks the host to focus the next
                        // input, keep the caret visible and refit the height.
                        Compile();
                        e.SuppressKeyPress = true;
                        if (AskForFocusToNext != null)
                            AskForFocusToNext(sender, e);
                        if (OnMoveCaretOnScreen != null)
                            OnMoveCaretOnScreen(sender, e);
                        if (OnResizeHeight != null)
                            OnResizeHeight(sender, e);
                    }
                    #endregion
                    #region + ALT + UP-DOWN-PAGEUP-PAGEDOWN Move Caret on Screen
                    else if (e.Control == false && e.Alt == true && e.Shift == false && (e.KeyCode == Keys.Prior || e.KeyCode == Keys.Next))
                    {
                        // Only Alt with PageUp (Prior) or PageDown (Next) reaches this branch;
                        // plain Up and Down are handled in the last branch.
                        if (OnMoveCaretOnScreen != null)
                            OnMoveCaretOnScreen(sender, e);
                    }
                    #endregion
                    #region + CTRL + SPACE auto complete
                    else if (e.Control == true && e.Alt == false && e.Shift == false && e.KeyCode == Keys.Space)
                    {
                        // Setting both Handled and SuppressKeyPress keeps the space out of the
                        // text when Ctrl+Space opens autocomplete.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        IAutocomplete.TryShow();
                    }
                    #endregion
                    #region Try view IntelliSense CallTip(UP-DOWN)
                    else if (e.Control == false && e.Alt == false && e.Shift == false && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
                    {
                        if (e.KeyCode == Keys.Up)
                        {
                            // With a call tip open, Up selects the previous overload and wraps
                            // from the first to the last. For example, index 0 of 3 becomes 2.
                            // Returning skips the caret-on-screen event.
                            if (ICallTip.IsActive)
                            {
                                uint newIndex = 0;
                                if (ICallTip.IOverloadList.CurrentIndex == 0)
                                {
                                    newIndex = (uint)(ICallTip.IOverloadList.Count - 1);
                                }
                                else newIndex = (uint)(ICallTip.IOverloadList.CurrentIndex - 1);
                                ICallTip.ShowOverload(-1, newIndex, -1, -1);
                                e.SuppressKeyPress = true;
                                return;
                            }
                            else if (IAutocomplete.IsActive)
                            {
                                //на IntelliHelper не работает моя система передачи курсора в другие компонненты, так как хватает события по OnKeyDown
                                return;
                            }
                            else
                            {
                                // The key is not suppressed here, so the control still moves its
                                // own caret; leaving this input happens only on the first line.
                                if (caret_LineNumber == 0)//если первая строчка, то переводим в другой
                                    if (AskForFocusToPrevious != null)
                                        AskForFocusToPrevious(sender, e);
                            }
                        }
                        else
                        {
                            if (ICallTip.IsActive)
                            {
                                uint newIndex = 0;
                                // Down wraps from the last overload to index 0 because newIndex
                                // keeps its initial 0. For example, with 3 overloads, index 2
                                // becomes 0 and index 0 becomes 1.
                                if (ICallTip.IOverloadList.CurrentIndex == ICallTip.IOverloadList.Count - 1)
                                {
                                }
                                else newIndex = (uint)(ICallTip.IOverloadList.CurrentIndex + 1);
                                ICallTip.ShowOverload(-1, newIndex, -1, -1);
                                e.SuppressKeyPress = true;
                                return;
                            }
                            else if (IAutocomplete.IsActive)
                            {
                                //на IntelliHelper не работает моя система передачи курсора в другие компонненты, так как хватает события по OnKeyDown
                                return;
                            }
                            else
                            {
                                if (caret_LineNumber == lines_Count - 1)//если последняя строчка, то переводим в другой
                                    if (AskForFocusToNext != null)
                                        AskForFocusToNext(sender, e);
                            }
                        }
                        // Reached only when neither a call tip nor the autocomplete popup took the
                        // key.
                        if (OnMoveCaretOnScreen != null)
                            OnMoveCaretOnScreen(sender, e);
                    }
                    #endregion
                };
        }


        /// <summary>
        /// The setter works in a fixed order: store the value, point autocomplete at it, let the
        /// subclass react through onLanguageChanged, then notify subscribers.
        /// </summary>
        public virtual Type Language
        {
            get { return _language; }
            set
            {
                _language = value;
                IAutocomplete.CurrentLanguage = _language;
                onLanguageChanged();
                if (OnLanguageChanged != null)
                    OnLanguageChanged(this, new LanguageChangedEventArgs(value));
            }
        }
        public virtual string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }
        public virtual bool Focused
        {
            get { return Control.Focused;  }
        }

        public virtual bool Focus()
        {
            return Control.Focus();
        }

        /// <summary>
        /// Executes the full Text, not a line or selection, and passes the result to OnCompile
        /// subscribers; with no subscribers the result is discarded.
        /// </summary>
        public virtual void Compile()
        {
            var result = new CompilerResultEventArgs(Flame.Dlr.ManagerHelper.Execute(_compilers, this.Language, this.Text));
            if (OnCompile != null)
                OnCompile(this, result);
        }

        /// <summary>
        /// This class acts on the flag only by raising OnAutoStartChanged when it is set.
        /// </summary>
        public virtual bool AutoStart
        {
            get
            {
                return _autostart;
            }
            set
            {
                _autostart = value;
                if (OnAutoStartChanged != null)
                    OnAutoStartChanged(this, new AutoStartChangedEventArgs(value));
            }
        }

        public abstract int CurrentPos { get; set; }
        public abstract int CaretOnScreenPosY { get; }
        public abstract int ContentHeight { get; }
        /// <summary>
        /// Zero-based, so that the Up and Down focus checks compare it with 0 and with lines_Count
        /// - 1.
        /// </summary>
        public abstract int caret_LineNumber { get; }
        public abstract int lines_Count { get; }
        public abstract string selection_Text { get; }
        public abstract string lines_Current_Text { get; }

        /// <summary>
        /// Docks the control to fill the given panel, then adds it to the panel's controls.
        /// </summary>
        public virtual void SetParent(Panel panel)
        {
            Control.Dock = DockStyle.Fill;
            panel.Controls.Add(Control);
        }
        public abstract System.Windows.Forms.Control Control { get; }

        protected abstract void onLanguageChanged();
        public abstract IAutocomplete IAutocomplete { get; }
        public abstract ICallTip ICallTip { get; }
    }
}
