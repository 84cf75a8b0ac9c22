/*
 * Wraps an existing text input so that its control sits inside an outer panel, shifted right past
 * a fixed-width info panel on the left. Each event of the inner input is re-raised as the
 * wrapper's own event, with the inner sender and arguments unchanged. Language and auto-start
 * changes also raise TextInputPropertyChanged first. Nearly every ATextInput member passes
 * straight through to the inner input, but Control returns the outer panel, so hosts lay out the
 * whole composite rather than the bare editor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Flame.Controls;
using Flame.Controls.Common;
using Flame.Dlr;

namespace Flame.Controls
{
    public class TextInputWithInfo : ATextInput
    {
        /// <summary>
        /// The wrapped input; every forwarded member and event reads from it, and its control
        /// becomes a child of _panel.
        /// </summary>
        ATextInput _textInput;
        public Panel InfoPanel { get; private set; }
        /// <summary>
        /// Outer container holding both the inner control and InfoPanel; it is exposed as Control,
        /// and its size follows the inner control's size plus infoPanelWidth.
        /// </summary>
        private Panel _panel;

        #region Eventing
        /// <summary>
        /// Raised before the forwarded OnLanguageChanged or OnAutoStartChanged, and gives
        /// subscribers the info panel and the inner input together.
        /// </summary>
        public event EventHandler<TextInputPropertyChangedEventArgs> TextInputPropertyChanged;

        /// <summary>
        /// Builds fresh arguments on each call, so subscribers get the current InfoPanel and inner
        /// input; it does nothing when no handler is attached.
        /// </summary>
        private void _somethingChanged()
        {
            if (TextInputPropertyChanged != null)
                TextInputPropertyChanged(this, new TextInputPropertyChangedEventArgs
                {
                    InfoPanel = this.InfoPanel,
                    TextInput = this._textInput,
                });
        }

        public override event EventHandler GotFocus;
        public override event KeyEventHandler KeyDown;
        public override event EventHandler AskForFocusToNext;
        public override event EventHandler AskForFocusToPrevious;
        public override event EventHandler OnMoveCaretOnScreen;
        public override event EventHandler OnResizeHeight;
        public override event EventHandler<CompilerResultEventArgs> OnCompile;
        public override event EventHandler<LanguageChangedEventArgs> OnLanguageChanged;
        public override event EventHandler<AutoStartChangedEventArgs> OnAutoStartChanged;
        public override event EventHandler<MouseEventArgs> MouseWheelFromChilds;
        #endregion

        /// <summary>
        /// Pixel width kept on the left for InfoPanel, and the x offset of the inner control; for
        /// example, an inner control 300 wide makes the outer panel 350 wide.
        /// </summary>
        private const int infoPanelWidth = 50;
        public TextInputWithInfo(ATextInput textInput)
        {
            this._textInput = textInput;
            this._panel = new Panel();

            // Events:
            this._textInput.GotFocus += (s, e) => { if (GotFocus != null) GotFocus(s, e); };
            // These forwarding handlers pass the inner input's sender through, so wrapper
            // subscribers receive the inner input, not this wrapper, as sender.
            this._textInput.KeyDown += (s, e) => { if (KeyDown != null) KeyDown(s, e); };
            this._textInput.AskForFocusToNext += (s, e) =>
            {
                if (AskForFocusToNext != null) AskForFocusToNext(s, e);
            };
            this._textInput.AskForFocusToPrevious += (s, e) =>
            {
                if (AskForFocusToPrevious != null) AskForFocusToPrevious(s, e);
            };
            this._textInput.OnMoveCaretOnScreen += (s, e) =>
            {
                if (OnMoveCaretOnScreen != null) OnMoveCaretOnScreen(s, e);
            };
            this._textInput.OnResizeHeight += (s, e) =>
            {
                if (OnResizeHeight != null) OnResizeHeight(s, e);
            };
            this._textInput.OnCompile += (s, e) =>
            {
                if (OnCompile != null) OnCompile(s, e);
            };
            this._textInput.OnLanguageChanged += (s, e) =>
            {
                // Runs before forwarding, so TextInputPropertyChanged handlers run ahead of
                // OnLanguageChanged handlers.
                _somethingChanged();
                if (OnLanguageChanged != null) OnLanguageChanged(s, e);
            };
            this._textInput.OnAutoStartChanged += (s, e) =>
            {
                _somethingChanged();
                if (OnAutoStartChanged != null) OnAutoStartChanged(s, e);
            };
            this._textInput.MouseWheelFromChilds += (s, e) =>
            {
                if (MouseWheelFromChilds != null) MouseWheelFromChilds(s, e);
            };

            // Registered before the sizing below, so that sizing also sets the outer panel to the
            // inner control's size plus the info panel's width.
            this._textInput.Control.Resize += (s, e) =>
            {
                _panel.Size = new Size(_textInput.Control.Width + infoPanelWidth, _textInput.Control.Height);
            };

            // Some Size arrangements:
            this._textInput.Control.Location = new Point(infoPanelWidth, 0);
            // Fits the inner control into the outer panel minus the info strip; with outer width W
            // the inner width becomes W - 50, and if that changes its size, the Resize handler
            // above sets the outer width back to W.
            this._textInput.Control.Size = new Size(
                _panel.Width - infoPanelWidth, _panel.Height);
            // With anchors on all four sides the inner control stretches whenever the outer panel
            // is resized, which fires its Resize handler again.
            this._textInput.Control.Anchor = 
                AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._panel.Controls.Add(this._textInput.Control);
            this.InfoPanel = new Panel();

            this.InfoPanel.Location = new Point(0, 0);
            // Starts at the editor's height; the Resize handler below keeps it there.
            this.InfoPanel.Size = new Size(infoPanelWidth, _textInput.Control.Height);
            // Without a Right anchor the info strip keeps its fixed width while the editor takes
            // any extra width.
            this.InfoPanel.Anchor = 
                AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this._panel.Controls.Add(this.InfoPanel);
            this.InfoPanel.Controls.Clear();
            this.InfoPanel.Resize += (s, e) =>
            {
                // Any resize of the info panel resets its height to the editor's height.
                InfoPanel.Height = _textInput.Control.Height;
            };
        }
        
        #region ATextInput Implementation
        public override int CurrentPos
        {
            get
            {
                return _textInput.CurrentPos;
            }
            set
            {
                _textInput.CurrentPos = value;
            }
        }
        public override int CaretOnScreenPosY { get { return _textInput.CaretOnScreenPosY; } }
        public override int ContentHeight { get { return _textInput.ContentHeight; } }
        public override int caret_LineNumber { get { return _textInput.caret_LineNumber; } }
        public override int lines_Count { get { return _textInput.lines_Count; } }
        public override string selection_Text { get { return _textInput.selection_Text; } }
        public override string lines_Current_Text { get { return _textInput.lines_Current_Text; } }
        /// <summary>
        /// Returns the outer panel rather than the inner control, so adding this to a form shows
        /// the info strip together with the editor.
        /// </summary>
        public override Control Control { get { return this._panel; } }
        public override IAutocomplete IAutocomplete { get { return _textInput.IAutocomplete; } }
        public override ICallTip ICallTip { get { return _textInput.ICallTip; } }
        /// <summary>
        /// Left empty; language changes reach the wrapper only through the inner input's forwarded
        /// OnLanguageChanged event.
        /// </summary>
        protected override void onLanguageChanged() { }
        /// <summary>
        /// Reads and writes go straight to the inner input; the wrapper keeps no language of its
        /// own.
        /// </summary>
        public override Type Language { get => _textInput.Language; set => _textInput.Language = value; }
        public override string Text { get => _textInput.Text; set => _textInput.Text = value; }
        public override bool Focused { get { return _textInput.Focused; } }
        public override bool Focus() { return _textInput.Focus(); }
        public override void Compile() { _textInput.Compile(); }
        public override bool AutoStart { get => _textInput.AutoStart; set => _textInput.AutoStart = value; }
        #endregion

        /// <summary>
        /// Payload of TextInputPropertyChanged; both properties refer to the wrapper's live panel
        /// and inner input objects.
        /// </summary>
        public class TextInputPropertyChangedEventArgs : EventArgs
        {
            public Panel InfoPanel { get; set; }
            public ATextInput TextInput { get; set; }
        }
    }
}
