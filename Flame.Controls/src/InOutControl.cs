/*
 * Pairs a code input editor with an output view stacked beneath it in one bordered user control,
 * and passes the editor's events on to outside listeners. The input sits in the top panel and the
 * output in the bottom panel, whose top edge follows the input panel's height; the control's own
 * height is kept as the sum of both. When the input compiles, the result is stored, handed to the
 * output and announced, and then the output panel takes the height the output reports. A snapshot
 * of language, text and auto-start, taken at construction and by SaveState, lets HasStateChanged
 * detect edits.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using Flame.Dlr;

namespace Flame.Controls
{
    public class InOutControl : UserControl
    {
        public event EventHandler OnMoveCaretOnScreen;
        public event EventHandler OnChangeSize;
        public event EventHandler<InOutControlEventArgs> OnGotFocusChanged;
        public event EventHandler<InOutControlEventArgs> AskForFocusToNext;
        public event EventHandler<InOutControlEventArgs> AskForFocusToPrevious;
        public event EventHandler<KeyDownBubbleEventArgs> KeyDownBubble;
        public event EventHandler<LanguageChangedEventArgs> OnLanguageChanged;
        public event EventHandler<MouseEventArgs> MouseWheelFromChilds;
        public event EventHandler<EventArgs> OnCompile;

        public IOutput Output { get; private set; }
        public ATextInput Input { get; private set; }
        public Result Result { get; private set; }

        /// <summary>
        /// Reset height of input panel. Should be called when we 
        /// know that the output is empty 
        /// </summary>
        public void ChangeInPanelHeight(){
            // Fits the input panel to its content, recomputes the control height and pushes the
            // output panel down to start right below the input; e.g. content 120 and output 40
            // give a height of 160 with the output at y=120.
            _panelIn.Height = Input.ContentHeight;
            this.Height = _panelIn.Height + _panelOut.Height;
            _panelOut.Location = new Point(_panelOut.Location.X, _panelIn.Height);
        }

        private Panel _panelIn;
        private Panel _panelOut;

        public bool AutoStart { 
            get {
                return Input.AutoStart;
            }
            set {
                Input.AutoStart = value;
            }
        }

        public Type Language {
            get {
                return Input.Language;
            }
            set {
                Input.Language = value;
            }
        }

        /// <summary>
        /// Unlike ChangeInPanelHeight this does not move the output panel, so the output's top must
        /// already match the input panel's height.
        /// </summary>
        private void changeOutPanelHeight(int h)
        {
            _panelOut.Height = h;
            this.Height = _panelIn.Height + _panelOut.Height;
        }

        public InOutControl(ATextInput input, IOutput output)
        {
            // The panels exist before InitializeComponent: under Mono its font scaling already
            // resizes the control, and the Resize handler sizes the panels.
            _panelIn = new Panel();
            _panelOut = new Panel();
            InitializeComponent();
            Result = null;
            Input = input;
            Output = output;
            Controls.Add(_panelIn);
            Controls.Add(_panelOut);
            // Each side is parented into its own panel, so the panel sizes govern where input and
            // output appear.
            input.SetParent(_panelIn); 
            Output.SetParent(_panelOut);

            Input.MouseWheelFromChilds += (s, e) =>
                {
                    if (MouseWheelFromChilds != null)
                    {
                        MouseWheelFromChilds(s, e);
                    }
                };

            input.OnMoveCaretOnScreen += delegate(object sender, EventArgs e)
            {
                if(OnMoveCaretOnScreen != null){
                    OnMoveCaretOnScreen(sender,e);
                }
            };

            Input.OnLanguageChanged += (s, e) =>
                {
                    if (OnLanguageChanged != null)
                    {
                        // The sender is replaced by this control, while the mouse-wheel and caret
                        // relays above pass the editor's original sender.
                        OnLanguageChanged(this, e);
                    }
                };

            input.OnCompile += (s, e) =>
                {
                    // Result is stored before OnCompile fires, so subscribers that read Result see
                    // this compilation; the output panel is resized only after they return.
                    Result = e.CompilerResult;
                    TextCompilerResult textCompilerResult = Output.Set(Result);
                    if (OnCompile != null)
                    {
                        OnCompile(this, new EventArgs());
                    }
                    changeOutPanelHeight(textCompilerResult.Height);
                };

            // The input panel is resized before OnChangeSize fires, so listeners already see the
            // new total height.
            input.OnResizeHeight += (s, e) => { ChangeInPanelHeight(); if (OnChangeSize != null) OnChangeSize(s, e); };

            input.GotFocus += delegate(object sender, EventArgs e)
            {
                if (OnGotFocusChanged != null)
                    OnGotFocusChanged(sender, new InOutControlEventArgs(this));
            };

            input.AskForFocusToNext += (s, e) => { if (AskForFocusToNext != null) AskForFocusToNext(s, new InOutControlEventArgs(this)); };
            input.AskForFocusToPrevious += (s, e) => { if (AskForFocusToPrevious != null) AskForFocusToPrevious(s, new InOutControlEventArgs(this)); };
            input.KeyDown += (sender, e) =>
            {
                var args = new KeyDownBubbleEventArgs(this, e);
                if(KeyDownBubble != null){
                    KeyDownBubble(this, args);
                }
                // OR keeps a suppression the editor already set and adds one when any bubble
                // handler marked the key handled; a handler cannot undo a suppression.
                e.SuppressKeyPress = e.SuppressKeyPress || args.Handled;
            };
            // Takes the first snapshot so HasStateChanged has a baseline; until SaveState runs
            // again, any change since construction counts as changed.
            SaveState();
        }

        public void RefreshHeights()
        {
            // Only the panel heights change here; the control's own height and the output panel's
            // position stay as they were, unlike in ChangeInPanelHeight.
            _panelIn.Height = Input.ContentHeight;
            _panelOut.Height = Output.ContentHeight;
        }

        #region Events

        private void InOutControl_Load(object sender, EventArgs e)
        {
            _panelIn.Location = new Point(0, 0);
            // The input panel first fills the whole control and the output panel starts empty at
            // the bottom edge; the two calls below then fit the input to its content and collapse
            // the output, so the control ends up as tall as the input.
            _panelIn.Size = this.Size;
            _panelOut.Size = new Size(this.Size.Width, 0);
            _panelOut.Location = new Point(0, this.Size.Height);
            ChangeInPanelHeight();
            changeOutPanelHeight(0);
        }

        private void InOutControl_Resize(object sender, EventArgs e)
        {
            // Only widths follow the control; heights are driven by content through the height
            // methods.
            _panelIn.Width = this.Width;
            _panelOut.Width = this.Width;
        }
#endregion

        #region Control specific

        public bool IsInputEmpty { get { return Input.Text == ""; } }
        internal void SetInputCursorBegin() { Input.CurrentPos = 0; }
        /// <summary>
        /// Places the caret after the last character.
        /// </summary>
        internal void SetInputCursorEnd() { Input.CurrentPos = Input.Text.Length; }

        #endregion
        Script _inputTextTemp;
        public bool HasStateChanged { get { 
            // Builds a fresh snapshot from the current language, text and auto-start and compares
            // it with the saved one using Equals.
            return !_inputTextTemp.Equals(new Cell(InputLanguage, InputText, InputAutoStart)); 
        }}
        public void SaveState() {
            _inputTextTemp = new Cell(InputLanguage, InputText, InputAutoStart);
        }




        public string InputText {
            get {
                return Input.Text;
            }
            set {
                Input.Text = value;
            }
        }
        internal int InputCurrentPos {
            get {
                return Input.CurrentPos;
            }
            set {
                Input.CurrentPos = value;
            }
        }
        public bool InputFocused {
            get {
                return Input.Focused;
            }
        }
        internal void InputFocus() {
            Input.Focus();
        }
        public bool InputAutoStart {
            get {
                return Input.AutoStart;
            }
            set {
                Input.AutoStart = value;
            }
        }
        public int InputCaretOnScreenPosY {
            get {
                return Input.CaretOnScreenPosY;
            }
        } 
        public Type InputLanguage {
            get {
                return Input.Language;
            }
            set {
                Input.Language = value;
            }
        }
        internal void CompileInput() {
            Input.Compile();
        }

        #region Output Methods

        internal void Clear() {
            Output.Clear();
            // Collapsing the output panel to zero makes the control exactly as tall as the input
            // panel again.
            changeOutPanelHeight(0);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "InOutControl";
            this.Size = new Size(421, 277);
            this.Load += new EventHandler(this.InOutControl_Load);
            this.Resize += new EventHandler(this.InOutControl_Resize);
            this.ResumeLayout(false);
        }
    }
}
