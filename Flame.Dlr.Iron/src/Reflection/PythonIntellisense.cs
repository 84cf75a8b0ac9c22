/*
 * Gives completion lists for Python code by evaluating expressions in the executor's scope and
 * reading back CLR types or dir() names. Words are split on dots and trailing dots are trimmed
 * before lookup. Type lookup relies on clr being importable in that scope.
 */
using IronPython.Runtime;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Flame.Reflection
{
    public class PythonIntellisense : AIntellisense
    {
        private IntellisenseParsing _regex;
        private IntellisenseParsing _regexM;
        public PythonIntellisense(Flame.Dlr.IExecutable pycompiler)
            : base(pycompiler)
        {
            _regex = IntellisenseParsing.RegexBuilder("", @"\.", "[a-zA-Z0-9_]", "");
            // The method pattern adds an opening parenthesis followed by any text up to a closing
            // one, so a call being typed still matches.
            _regexM = IntellisenseParsing.RegexBuilder("", @"\.", "[a-zA-Z0-9_]", @"\([^\)]*");
        }

        public IEnumerable<string> GetList(string s)
        {
            // dir() returns a Python list, which is cast to PythonList; a non-list result leaves r null
            // and Select then throws.
            PythonList r = _compiler.Execute("dir(" + s + ")").Data as PythonList;
            return r.Select(x => x.ToString());
        }

        protected override IntellisenseParsing IntellisenseParsing_Method { get { return _regexM; } }
        protected override IntellisenseParsing IntellisenseParsing_Type { get { return _regex; } }

        public IEnumerable<IntellisenseItem> GetIntellisenseItemList(string s)
        {
            // No items are produced here, so callers get null.
            return null;
        }

        protected override Type InstanceTypeFromName(string word)
        {
            // The word is evaluated as an expression, and the .NET type of its value is returned.
            return (Type)_compiler.Execute("(" + word + ").GetType()").Data;
        }
        protected override Type ClassTypeFromName(string word)
        {
            // clr.GetClrType maps a Python class name to its CLR type.
            return (Type)_compiler.Execute("clr.GetClrType(" + word + ")").Data;
        }
        protected override string[] ClassTypeFromName_More(string word)
        {
            return GetList(word).ToArray();
        }

        protected override string[] Split(string word) { return word.Split(new[] { '.' }); }
        /// <summary>
        /// For example, System.IO. becomes System.IO.
        /// </summary>
        protected override string Clean(string word) { return word.TrimEnd(new[] { '.' }); }
    }
}
