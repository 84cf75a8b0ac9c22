using System.Text.RegularExpressions;

namespace Flame.Reflection
{
	/// <summary>
	/// Finds the expression being typed at the end of a text: identifiers joined by a separator,
	/// followed by the suffix (for methods, an open argument list).
	/// </summary>
	public class IntellisenseParsing
	{
		private Regex _regex;

		private IntellisenseParsing(Regex regex)
		{
			_regex = regex;
		}

		public static IntellisenseParsing RegexBuilder(string prefix, string separator, string identifierChars, string suffix)
		{
			// The expression starts where no identifier character or separator stands before it.
			return new IntellisenseParsing(new Regex(prefix + "(?<!" + identifierChars + "|" + separator + ")(?<expr>(" + identifierChars + "+" + separator + ")*" + identifierChars + "*)" + suffix + "$"));
		}

		/// <summary>
		/// The rightmost expression that ends the text with the suffix, or null.
		/// </summary>
		public string Expression(string text)
		{
			string found = null;
			for (Match m = _regex.Match(text); m.Success; m = _regex.Match(text, m.Index + 1))
			{
				if (m.Groups["expr"].Length > 0)
					found = m.Groups["expr"].Value;
				if (m.Index >= text.Length)
					break;
			}
			return found;
		}
	}
}
