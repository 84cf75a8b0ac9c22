/*
 * Hosts a ScintillaNET editor as an input plugin. The constructor wires the call tip and
 * autocomplete helpers to one shared Scintilla control. It also strips margins, scroll bars and
 * wrapping so the editor reads as a plain input box. A language change picks a lexer and
 * smart-indent mode from the language name. The remaining properties report caret, line and size
 * values that the base class reads.
 */
using System.Windows.Forms;
using ScintillaNET;
using Flame.Dlr;
using Flame.Controls.Common;
using Flame.Reflection;
using Flame.Scintilla;
using Flame.Controls;
using System.Drawing;

namespace Flame.Scintilla
{
    [InputPlugin]
    public class ScintillaNETInput : ATextInput
    {
        private const int IntraLineDistance = 0;
        private const int LineGap = 5;

        public override Control Control
        {
            get { return _scintilla; }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the control already exists
        /// when the helpers below receive it.
        /// </summary>
        private ScintillaNET.Scintilla _scintilla = new ScintillaNET.Scintilla();

        private ScintillaNETAutoComplete _autocomplete;
        public override IAutocomplete IAutocomplete
        {
            get { return _autocomplete; }
        }

        private ICallTip _callTip; 


        public override ICallTip ICallTip
        {
            get{ return _callTip; }
        }

        public override int CurrentPos
        {
            get { return _scintilla.CurrentPos; }
            set { _scintilla.CurrentPos = value; }
        }

        public ScintillaNETInput(IExecEngines compilers):base(compilers)
        {
             // The call tip must exist before the autocomplete is built, because the autocomplete
             // receives it.
             _callTip = new ScintillaNETCallTip(_scintilla.CallTip);
             _autocomplete = new ScintillaNETAutoComplete(compilers, _callTip, _scintilla);

            _scintilla.Folding.IsEnabled = false;                           // disable folding

            _scintilla.Folding.UseCompactFolding = true;                    // set compact folding to true
            _scintilla.Margins.Margin1.IsMarkerMargin = false;              // disable the marker col
            _scintilla.Margins.Margin1.IsFoldMargin = false;                // disable the folding col
            // A zero-width margin plus no scroll bars or wrapping leaves only the text area, so
            // the height must come from ContentHeight.
            _scintilla.Margins.Margin1.Width = 0;
            _scintilla.Caret.HighlightCurrentLine = true;                   // set hihglight line
            _scintilla.ConfigurationManager.ClearMargins = true;            // remove all style of margins
            _scintilla.Scrolling.ScrollBars = System.Windows.Forms.ScrollBars.None;
            _scintilla.LineWrapping.Mode = LineWrappingMode.None;
        }

        protected override void onLanguageChanged()
        {

            try
            {
                // Known engine names map to Scintilla lexer names; any other language is passed by
                // its ToString value.
                string language = Language.Name;
                switch (language)
                {
                    case "NoneExec":
                        _scintilla.ConfigurationManager.Language = "None";
                        _scintilla.Indentation.SmartIndentType = SmartIndent.None;
                        break;
                    case "CSharpCompiler":
                    case "CSharpExec":
                    case "HttpServerExec":
                        _scintilla.ConfigurationManager.Language = "cs";
                        _scintilla.Indentation.SmartIndentType = SmartIndent.CPP; //C#排版
                        break;
                    case "IronPythonExec":
                        _scintilla.ConfigurationManager.Language = "Python";
                        _scintilla.Indentation.SmartIndentType = SmartIndent.Simple;
                            break;
                    case "IronRubyExec":
                        _scintilla.ConfigurationManager.Language = "Ruby";
                        _scintilla.Indentation.SmartIndentType = SmartIndent.CPP;
                        break;
                    case "PowerShellExec":
                        _scintilla.ConfigurationManager.Language = "Powershell";
                        _scintilla.Indentation.SmartIndentType = SmartIndent.CPP;
                        break;
                    default:
                        _scintilla.ConfigurationManager.Language = Language.ToString();
                        _scintilla.Indentation.SmartIndentType = SmartIndent.None;
                        break;
                }
            }
            catch
            {
                // do nothing... when the language is not supported.
            }
        }

        public override int CaretOnScreenPosY
        {
            get
            { 
                // Takes the caret's y in client coordinates at x 0 and converts it to screen
                // coordinates, for example to place a popup under the current line.
                return _scintilla.PointToScreen(new Point(0, _scintilla.PointYFromPosition(_scintilla.Caret.Position))).Y;
            }
        }

        public override int ContentHeight
        {
            get 
            { 
                // Assumes every line is as tall as the first. For example, 3 lines of 16 pixels
                // give 3 × 16 + 5 = 53.
                return _scintilla.Lines[0].Height * _scintilla.Lines.Count + LineGap;
            }
        }

        public override int caret_LineNumber
        {
            get 
            { 
                return _scintilla.Caret.LineNumber;
            }
        }

        public override int lines_Count
        {
            get 
            { 
                return _scintilla.Lines.Count;
            }
        }



        public override string selection_Text
        { 
            get 
            { 
                return _scintilla.Selection.Text;
            }
        }

        public override string lines_Current_Text
        { 
            get
            { 
                return _scintilla.Lines.Current.Text;
            }
        }

        private class LanguageOptions
        {
            public SmartIndent SmartIndent { get; set; }
        }
    }
}
