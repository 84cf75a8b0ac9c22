/*
 * Data for a completion request: a full name, a list of names, a partial name, and one of three
 * kinds.
 */
using System;

namespace Flame.Reflection
{
	public class IntellisenseResult
	{
		public enum ResultType
		{
			InsideMethod,
			Type,
			Instance
		}
		public string FullName
		{
			get;
			set;
		}
		public string[] Names
		{
			get;
			set;
		}
		public string Partialname
		{
			get;
			set;
		}
		public ResultType Type
		{
			get;
			set;
		}
	}
}
