/*
 * Wraps a DLR script engine so scripts run against one shared, resettable scope and come back as
 * Result values, with subclasses supplying the engine, scope setup, result adjustment and assembly
 * loading. The constructor fetches the engine, then builds the first scope. Execute passes every
 * raw value through the subclass hook, then maps null to Result.Null.
 */
using System.IO;
using Microsoft.Scripting.Hosting;
using Flame.Reflection;

namespace Flame.Dlr
{
    public abstract class AExecutablePR : IExecutable, IStreamedOutput
    {
        protected ScriptEngine _engine;
        protected abstract ScriptEngine ScriptEngine { get; }
        public ScriptScope Scope { get; private set; }
        public abstract IIntellisense Intellisense { get; }

        internal AExecutablePR ()
	    {
            // The engine must be stored before ClearScope runs, because ClearScope creates the
            // scope from it.
            _engine = ScriptEngine;
            ClearScope(null);
        }

        protected abstract Result checkForSpecialType(Result cr);
        private Result check(Result cr)
        {
            cr = checkForSpecialType(cr);

            // A failure while reading Data is reported as Result.Bad instead of being thrown.
            try { if (cr.Data == null) return Result.Null; }
            catch { return Result.Bad; }

            return cr;
        }
        public Result Execute(string script)
        {
            return check(new Result { Data = _engine.Execute(script, Scope) });
        }

        public void AddVariable(Variable variable)
        {
            Scope.SetVariable(variable.Name, variable.Data);
        }

        protected abstract void clearScope(ScopeParameters scopeParameters);
        public void ClearScope(ScopeParameters scopeParameters)
        {
            // The old scope is replaced rather than emptied, so Scope is set before the subclass
            // hook runs scripts in it and before parameters are applied.
            Scope = _engine.CreateScope();
            clearScope(scopeParameters);
            if (scopeParameters != null)
            {
                scopeParameters.Apply(this);
            }
        }
        public void Set(Stream stream)
        {
            // Normal and error output both go to the same stream as UTF-8.
            _engine.Runtime.IO.SetOutput(stream, System.Text.Encoding.UTF8);
            _engine.Runtime.IO.SetErrorOutput(stream, System.Text.Encoding.UTF8);
        }

        public abstract ResultAssembly AddAssembly(AssemblyWrapper res);
    }
}
