/*
 * Container contract that turns a compiler Result into a TextCompilerResult, plus Clear.
 */
namespace Flame.Controls {
	using Flame.Dlr;
	
	using System.Windows.Forms;
	
	public interface IOutput : IContainer
	{
		TextCompilerResult Set(Result compilerResult);
		
		void Clear();
	}
	
}
