/*
 * Declares an executable that accepts another executable as an assembly destination, and a
 * receiver that is handed a stream.
 */
using System.IO;
using Microsoft.CSharp;

namespace Flame.Dlr
{
    public interface ICompilable : IExecutable
    {
        void AddAssemblyDestination(IExecutable exec);
    }

    public interface IStreamedOutput
    {
        void Set(Stream stream);
    }
}
