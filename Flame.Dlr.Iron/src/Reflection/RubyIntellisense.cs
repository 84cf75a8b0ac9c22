/*
 * Gives completion lists for Ruby code by evaluating words with eval in the executor's scope and
 * reading back CLR types or method names. Both :: and . act as member separators.
 */
using System;
using System.Collections;
using System.Linq;

namespace Flame.Reflection
{
    public class RubyIntellisense : AIntellisense
    {
        private IntellisenseParsing _regex;
        private IntellisenseParsing _regexM;
        public RubyIntellisense(Flame.Dlr.IExecutable rubycompiler)
            : base(rubycompiler)
        {
            _regex = IntellisenseParsing.RegexBuilder("", @"((\:\:)|\.)", "[a-zA-Z0-9_]", "");
            _regexM = IntellisenseParsing.RegexBuilder("", @"((\:\:)|\.)", "[a-zA-Z0-9_]", @"\([^\)]*");
        }

        protected override IntellisenseParsing IntellisenseParsing_Method { get { return _regexM; } }
        protected override IntellisenseParsing IntellisenseParsing_Type { get { return _regex; } }

        protected override Type InstanceTypeFromName(string word)
        {
            // The word is wrapped in quotes inside eval, so the script text is built around it.
            return (Type)_compiler.Execute("eval( '(" + word + ").GetType')").Data;
        }
        protected override Type ClassTypeFromName(string word)
        {
            // to_clr_type maps a Ruby class to its CLR type.
            return (Type)_compiler.Execute("eval( '(" + word + ").to_clr_type')").Data;
        }
        protected override string[] ClassTypeFromName_More(string word)
        {
            // Methods inherited from Object are subtracted so only the object's own members are
            // listed. The engine answers a Ruby array of symbols, each named by its ToString.
            return ((IEnumerable)_compiler.Execute("eval( '(" + word + ").methods - Object.instance_methods')").Data).Cast<object>().Select(m => m.ToString()).ToArray();
        }

        /// <summary>
        /// Splitting on single characters gives System::IO as System, an empty entry, and IO.
        /// </summary>
        protected override string[] Split(string word) { return word.Split(new[] { ':', '.' }); }
        /// <summary>
        /// For example, System:: becomes System.
        /// </summary>
        protected override string Clean(string word) { return word.TrimEnd(new[] { '.', ':' }); }
    }
}
