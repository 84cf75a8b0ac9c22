/*
 * CodeDom compiler for C#. Each read of CodeDomProvider builds a new CSharpCodeProvider set to
 * compiler version v4.0.
 */
using System.Collections.Generic;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.CodeDom;

namespace Flame.Dlr
{
	public class CSharpCompiler : CodeDomCompiler
	{
		public CSharpCompiler()
			: base()
		{ }

		public override System.CodeDom.Compiler.CodeDomProvider CodeDomProvider
		{
			get
			{
				return new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } });
			}
		}
	}
}
