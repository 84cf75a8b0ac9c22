/*
 * Pairs code with the language type that runs it. A raw cell's header is split on ';', its first
 * field is looked up in Languages, and all fields go to the fromParameters hook before the code is
 * copied.
 */
using System;

namespace Flame.Dlr
{
	public class ScriptBrute
	{
		public string Code
		{
			get;
			set;
		}
		public string Header
		{
			get;
			set;
		}
	}
	public class Script
	{
		public Type Language
		{
			get;
			set;
		}

		public string Code
		{
			get;
			set;
		}

		protected virtual void fromParameters(string[] parameters)
		{ }

		public Script(ScriptBrute s)
		{
			string[] parameters = s.Header.Split(';');
			this.Language = Languages.Get(parameters[0]);
			// An unknown language name throws an ExceptionExec carrying that name.
			if (this.Language == null)
				throw new ExceptionExec(parameters[0]);
			fromParameters(parameters);
			this.Code = s.Code;
		}

		public Script(Type language, string code)
		{
			this.Language = language;
			this.Code = code;
		}

		/// <summary>
		/// The header holds only the type's name, which Languages.Set always registers; the setter
		/// discards values.
		/// </summary>
		public virtual ScriptBrute Brute
		{ 
			get{
				return new ScriptBrute() {
					Code = this.Code,
					Header = this.Language.Name
				};
			}
			set{}
		}
	}
}
