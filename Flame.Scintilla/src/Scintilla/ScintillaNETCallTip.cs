/*
 * Exposes the Scintilla call tip through the ICallTip interface. The constructor installs a fresh
 * overload list on the call tip and wraps that same list. Items added through IOverloadList are
 * therefore the ones that ShowOverload later displays.
 */
using Flame.Controls.Common;
using ScintillaNET;

namespace Flame.Scintilla
{
    internal class ScintillaNETCallTip : ICallTip
    {
        private CallTip _calltip;
        private ScintillaNETOverloadList _overlist;

        public ScintillaNETCallTip(CallTip calltip)
        {
            _calltip = calltip;
            // Any overload list already on the call tip is replaced here, so only entries added
            // through _overlist are shown.
            _calltip.OverloadList = new ScintillaNET.OverloadList();
            _overlist = new ScintillaNETOverloadList(_calltip.OverloadList);
        }

        public bool IsActive
        {
            get { return _calltip.IsActive; }
        }

        /// <summary>
        /// Shows the overloads at the given document position, starting at overload startIndex and
        /// highlighting the character range between the two highlight offsets.
        /// </summary>
        public void ShowOverload(int position, uint startIndex, int highlightStart, int highlightEnd)
        {
            _calltip.ShowOverload(position, startIndex, highlightStart, highlightEnd);
        }

        public IOverloadList IOverloadList
        {
            get { return _overlist; }
        }

        public void ShowOverload()
        {
            _calltip.ShowOverload();
        }

    }
}
