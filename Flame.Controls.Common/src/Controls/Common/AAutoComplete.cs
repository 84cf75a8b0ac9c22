/*
 * Shows code completion for the text before the caret, using the intellisense engine the engine
 * manager returns for the current language. TryShow tries a member list first, then method
 * overload tips in the shared call tip, then a list of names, and stops at the first that shows
 * something. Subclasses decide how a list is displayed, and report success, through show. The
 * language is set from outside through CurrentLanguage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Flame.Controls.Common;
using Flame.Dlr;
using Flame.Reflection;

namespace Flame.Controls.Common
{
    public abstract class AAutoComplete : IAutocomplete
    {
        private ICallTip _calltip;
        private IExecEngines _compilerManager;
        private Type _currentLanguage;
        protected abstract string textToCaret { get; }
        protected abstract bool show(Intellisense.Result r);
        private bool showAutocompleteNames(string text)
        {
            return show(Intellisense.Instance.GetListOfNames(text, _currentIntellisenseEngine));
        }

        public abstract bool IsActive { get; }
        public AAutoComplete(IExecEngines compilerManager, ICallTip calltip)
        {
            _compilerManager = compilerManager;
            _calltip = calltip;
        }
        public Type CurrentLanguage
        {
            set { _currentLanguage = value; }
        }
        /// <summary>
        /// Looked up again on every access, so a language change applies to the next request.
        /// </summary>
        private IIntellisense _currentIntellisenseEngine
        {
            get { return _compilerManager.GetIntellisense(_currentLanguage); }
        }
        private bool showInfoTips(string textOfMethod)
        {
            // The list is cleared even when no method info comes back, so entries from an earlier
            // tip do not remain.
            _calltip.IOverloadList.Clear();
            var result = Intellisense.Instance.GetListMethodsInfo(textOfMethod, _currentIntellisenseEngine);
            if (result != null)
            {
                foreach (var i in result.List)
                {
                    _calltip.IOverloadList.Add(i.Name);
                }
                _calltip.ShowOverload();
                return true;
            }
            return false;
        }
        public void TryShow()
        {
            // Returns without showing anything when the current language has no intellisense
            // engine.
            if ( _compilerManager.GetIntellisense(_currentLanguage) == null)
                return;

            string text = textToCaret;

            if (!showAutocomplete(text))
            {
                if (!showInfoTips(text))
                {
                    showAutocompleteNames(text);
                }
            }
        }
        private bool showAutocomplete(string text)
        {
            return show(Intellisense.Instance.GetListOfMembers( text, _currentIntellisenseEngine , true));
        }
    }
}
