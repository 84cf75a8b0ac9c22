using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Flame.Reflection
{
	public enum IntellisenseItemType
	{
		Method,
		Field,
		Namespace,
		Class,
		Enum,
		Interface,
		Keyword
	}

	public class IntellisenseItem
	{
		public string Name { get; set; }
		public IntellisenseItemType Type { get; set; }
	}

	/// <summary>
	/// Builds completion lists from what a language's IIntellisense finds in the typed text.
	/// </summary>
	public class Intellisense
	{
		public static readonly Intellisense Instance = new Intellisense();

		public class Result
		{
			public List<IntellisenseItem> List { get; set; }
			/// <summary>
			/// How many entries start with the typed part, ignoring case.
			/// </summary>
			public int StartingWithCount { get; set; }
			public int PartialLength { get; set; }
		}

		private static Result result(IEnumerable<IntellisenseItem> items, string partial)
		{
			var list = items.GroupBy(i => i.Name).Select(g => g.First()).OrderBy(i => i.Name, StringComparer.OrdinalIgnoreCase).ToList();
			if (list.Count == 0)
				return null;
			return new Result
			{
				List = list,
				PartialLength = partial.Length,
				StartingWithCount = list.Count(i => i.Name.StartsWith(partial, StringComparison.OrdinalIgnoreCase))
			};
		}

		private static IntellisenseItemType kind(MemberInfo member)
		{
			var type = member as Type;
			if (member is MethodInfo)
				return IntellisenseItemType.Method;
			if (type == null)
				return IntellisenseItemType.Field;
			if (type.IsEnum)
				return IntellisenseItemType.Enum;
			return type.IsInterface ? IntellisenseItemType.Interface : IntellisenseItemType.Class;
		}

		/// <summary>
		/// The members of the typed expression's owner (static ones for a class), and with
		/// languageNames the language's own names for it; null when the owner doesn't resolve.
		/// </summary>
		public Result GetListOfMembers(string text, IIntellisense engine, bool languageNames)
		{
			IntellisenseResult r = engine == null ? null : engine.GetMatchResults(text);
			if (r == null || r.Type == IntellisenseResult.ResultType.InsideMethod || r.FullName == "")
				return null;
			Type type = engine.GetType(r.FullName);
			if (type == null)
				return null;
			var flags = BindingFlags.Public | (r.Type == IntellisenseResult.ResultType.Type ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			var items = type.GetMembers(flags)
				.Where(m => !(m is ConstructorInfo) && !(m is MethodInfo && ((MethodInfo)m).IsSpecialName))
				.Select(m => new IntellisenseItem { Name = m.Name, Type = kind(m) });
			if (languageNames && r.Names != null)
				items = items.Concat(r.Names.Select(n => new IntellisenseItem { Name = n, Type = IntellisenseItemType.Namespace }));
			return result(items, r.Partialname);
		}

		/// <summary>
		/// The overloads of the method whose argument list is open, as signatures.
		/// </summary>
		public Result GetListMethodsInfo(string text, IIntellisense engine)
		{
			IntellisenseResult r = engine == null ? null : engine.GetMatchResults(text);
			if (r == null || r.Type != IntellisenseResult.ResultType.InsideMethod || r.FullName == "")
				return null;
			Type type = engine.GetType(r.FullName);
			if (type == null)
				return null;
			var items = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
				.Where(m => m.Name == r.Partialname)
				.Select(m => new IntellisenseItem
				{
					Name = m.ReturnType.Name + " " + m.Name + "(" + string.Join(", ", m.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")",
					Type = IntellisenseItemType.Method
				});
			return result(items, "");
		}

		/// <summary>
		/// The language's names for the typed expression's owner, or in scope for a bare name.
		/// </summary>
		public Result GetListOfNames(string text, IIntellisense engine)
		{
			IntellisenseResult r = engine == null ? null : engine.GetMatchResults(text);
			if (r == null || r.Names == null)
				return null;
			return result(r.Names.Select(n => new IntellisenseItem { Name = n, Type = IntellisenseItemType.Namespace }), r.Partialname);
		}
	}
}
