/*
 * CodeDom compiler for Visual Basic. Each read of CodeDomProvider builds a new VBCodeProvider set
 * to compiler version v4.0.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.CodeDom.Compiler;
using System.CodeDom;

namespace Flame.Dlr
{
	public class VisualBasicNetCompiler : CodeDomCompiler
	{
		public VisualBasicNetCompiler()
			: base()
		{ }

		public override System.CodeDom.Compiler.CodeDomProvider CodeDomProvider
		{
			get
			{
				return new VBCodeProvider(new Dictionary<string,string>{{"CompilerVersion","v4.0"}});
			}
		}
	}
}
