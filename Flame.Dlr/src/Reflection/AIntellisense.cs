using System;
using System.Linq;
using Flame.Dlr;

namespace Flame.Reflection
{
	/// <summary>
	/// Completion for a script language: finds the expression being typed, resolves its owner to a
	/// Type and adds the language's own names for it. Nothing that fails here reaches the editor.
	/// </summary>
	public abstract class AIntellisense : IIntellisense
	{
		protected IExecutable _compiler;

		protected AIntellisense(IExecutable compiler)
		{
			_compiler = compiler;
		}

		protected abstract IntellisenseParsing IntellisenseParsing_Method { get; }
		protected abstract IntellisenseParsing IntellisenseParsing_Type { get; }
		protected abstract Type InstanceTypeFromName(string word);
		protected abstract Type ClassTypeFromName(string word);
		protected abstract string[] ClassTypeFromName_More(string word);
		protected abstract string[] Split(string word);
		protected abstract string Clean(string word);

		private static T orNull<T>(Func<T> get) where T : class
		{
			try
			{
				return get();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The class the name stands for, else the type of the value it names, else null.
		/// </summary>
		public Type GetType(string value)
		{
			return orNull(() => ClassTypeFromName(value)) ?? orNull(() => InstanceTypeFromName(value));
		}

		/// <summary>
		/// A member access being typed ("a.b.Pa") wins over an open argument list of a member
		/// ("a.M(x, "); a bare name gives an empty FullName. Null when the text ends in neither.
		/// </summary>
		public IntellisenseResult GetMatchResults(string text)
		{
			var type = IntellisenseResult.ResultType.Instance;
			string expression = IntellisenseParsing_Type.Expression(text);
			string method = IntellisenseParsing_Method.Expression(text);
			if (method != null && Split(method).Length > 1 && (expression == null || Split(expression).Length == 1))
			{
				expression = method;
				type = IntellisenseResult.ResultType.InsideMethod;
			}
			if (expression == null)
				return null;

			string partial = Split(expression).Last();
			string owner = Clean(expression.Substring(0, expression.Length - partial.Length));
			var result = new IntellisenseResult { FullName = owner, Partialname = partial, Type = type };
			if (type != IntellisenseResult.ResultType.InsideMethod)
			{
				if (owner != "" && orNull(() => ClassTypeFromName(owner)) != null)
					result.Type = IntellisenseResult.ResultType.Type;
				result.Names = orNull(() => ClassTypeFromName_More(owner));
			}
			return result;
		}
	}
}
