/*
 * The contract a script back end meets, so callers can reset its scope, feed it code and data, and
 * ask for completion help.
 */
using Flame.Reflection;

namespace Flame.Dlr
{
    public interface IExecutable
    {
        void ClearScope(ScopeParameters scopeParameters);
        Result Execute(string text);
        ResultAssembly AddAssembly(AssemblyWrapper res);
        void AddVariable(Variable variable);
        IIntellisense Intellisense { get; }
    }
}
