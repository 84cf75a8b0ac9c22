/*
 * Runs IronRuby, turning Proc results into their text and loading assemblies by full name or by
 * file path.
 */
using IronRuby;
using IronRuby.Builtins;
using Microsoft.Scripting.Hosting;
using Flame.Reflection;

namespace Flame.Dlr
{
    public class IronRubyExec : AExecutablePR
    {
        protected override ScriptEngine ScriptEngine
        {
            get { return Ruby.CreateEngine(); }
        }

        protected override Result checkForSpecialType(Result cr)
        {
            try
            {
                // A Proc result is replaced by its string form. Any error during this check leaves
                // the result unchanged.
                if (cr.Data is Proc)
                {
                    return new Result { Data = cr.Data.ToString() };
                }
            }
            catch { }
            return cr;
        }

        protected override void clearScope(ScopeParameters scopeParameters)
        {
        
        }
        /// <summary>
        /// The outcome in r is not read, so the returned result reports a loaded assembly whenever
        /// no exception escapes.
        /// </summary>
        public override ResultAssembly AddAssembly(AssemblyWrapper assembly)
        {
            Result r;
            if (assembly.FullName != null)
            {
                // Loading by full name is tried first; a failure, thrown or as an Exception result,
                // falls back to requiring the file path.
                try
                {
                    r = Execute("load_assembly '" + assembly.FullName + "'");
                }
                catch (System.Exception ex)
                {
                    r = new Result { Data = ex };
                }
                if (r.Data is System.Exception)
                {
                    r = Execute("require '" + assembly.Location + "'");
                }
            }
            else
            {
                // Without a full name, the file path is the only way left to load the assembly.
                r = Execute("require '" + assembly.Location + "'");
            }
            return new ResultAssembly { Exception = null, Loaded = true, Language = this.GetType() };
        }

        private RubyIntellisense _intellisense;
        public override IIntellisense Intellisense
        {
            get
            {
                // The helper is created on first use and reused for this instance.
                if (_intellisense == null) _intellisense = new RubyIntellisense(this);
                return _intellisense;
            }
        }
    }
}
