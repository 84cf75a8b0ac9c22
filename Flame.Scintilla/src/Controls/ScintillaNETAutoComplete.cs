/*
 * Adapts a ScintillaNET editor to the shared autocomplete base class. The constructor registers
 * the icon images and sets the list behaviour once. The base class reads the text up to the caret
 * through textToCaret and passes each lookup result to show. show turns every result entry into a
 * Scintilla list word with an icon suffix and either filters the popup by the typed prefix or
 * deletes that prefix first. IsActive reports whether Scintilla's popup is open.
 */
using System;
using System.Collections.Generic;
using ScintillaNET;
using System.Windows.Forms;
using System.Drawing;
using Flame.Controls;
using Flame.Reflection;
using Flame.Dlr;
using Flame.Controls.Common;
using System.Linq;

namespace Flame.Controls
{
    internal class ScintillaNETAutoComplete : AAutoComplete
    {
        /// <summary>
        /// Shared with the owning input control, so edits and popups made here act on the visible
        /// editor.
        /// </summary>
        private ScintillaNET.Scintilla _scintilla = null;
        private ImageList _imageList = null;

        internal ScintillaNETAutoComplete(IExecEngines compilerManager, ICallTip calltip, ScintillaNET.Scintilla scintilla)
            : base(compilerManager, calltip)
        {
            _scintilla = scintilla;
            _imageList = new ImageList();
            // Images must be filled and registered before any list is shown, since the "?n"
            // suffixes produced below refer to positions in this list; white is passed as the
            // colour treated as transparent.
            ImageListIntellisense.FillIntellisense(_imageList);
            _scintilla.AutoComplete.RegisterImages(_imageList, Color.White);

            // Accepting an entry replaces the remainder of the word after the caret, and matching
            // ignores case. show always passes the typed-prefix length to Show itself.
            _scintilla.AutoComplete.DropRestOfWord = true;
            _scintilla.AutoComplete.IsCaseSensitive = false;
            _scintilla.AutoComplete.AutomaticLengthEntered = false;
        }

        protected override string textToCaret
        {
            get
            {
                // Receives the caret's offset within the current line, so the substring keeps only
                // what lies left of the caret. For example, with "foo.ba|r" the offset is 6 and
                // the result is "foo.ba".
                int caret_to_start;
                string currentLine = _scintilla.GetCurrentLine(out caret_to_start);
                return currentLine.Substring(0, caret_to_start);
            }
        }

        /// <summary>
        /// Builds the suffix Scintilla reads as "?" plus a registered image number. Namespaces and
        /// unlisted types get an empty suffix and so show no icon.
        /// </summary>
        private string getScintillaImageIndex(IntellisenseItemType t)
        {
            switch(t)
            {
                case IntellisenseItemType.Method:
                    return "?4";

                case IntellisenseItemType.Field:
                    return "?3";

                case IntellisenseItemType.Namespace:
                    return "";

                case IntellisenseItemType.Class:
                    return "?0";

                case IntellisenseItemType.Enum:
                case IntellisenseItemType.Interface:
                    return "?2";

                case IntellisenseItemType.Keyword:
                    return "?1";

                default:
                    return "";
            }
        }

        protected override bool show(Intellisense.Result r)
        {
            if (r != null)
            {
                // The whole list is replaced on each call, so entries never carry over from an
                // earlier lookup.
                _scintilla.AutoComplete.List = r.List.Select(x => x.Name + getScintillaImageIndex(x.Type)).ToList();
                // A single candidate is shown even when nothing starts with the typed prefix,
                // letting Scintilla filter it by PartialLength.
                if (r.StartingWithCount > 0 || r.List.Count == 1)
                {
                    _scintilla.AutoComplete.Show(r.PartialLength);
                }
                else
                {
                    // Moving the caret back leaves the anchor in place, so the PartialLength typed
                    // characters become selected and clearing the selection deletes them. For
                    // example, typed "Wri" with no match: three characters are removed and the
                    // full list opens with an empty prefix.
                    _scintilla.Caret.Position -= r.PartialLength;
                    _scintilla.Selection.Text = "";
                    _scintilla.AutoComplete.Show(0);
                }
                return true;
            }

            // A null result opens nothing and tells the caller no popup was shown.
            return false;
        }

        public override bool IsActive
        {
            get { return _scintilla.AutoComplete.IsActive; }
        }
    }
}
