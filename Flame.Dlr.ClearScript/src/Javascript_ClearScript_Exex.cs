/*
 * Runs JavaScript text in a V8 engine through ClearScript and returns each evaluation's value.
 * Loaded assemblies expose their types to scripts as host types, and variables become script
 * globals. Clearing the scope swaps in a fresh engine and then reapplies the given parameters.
 */
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using Flame.Reflection;
using Flame;
using Flame.Dlr;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Flame.Dlr
{
    class Javascript_ClearScript_Exex : IExecutable, IStreamedOutput
    {
        private ScriptEngine _engine;
        private List<Assembly> _assemblies = new List<Assembly>();

        public Javascript_ClearScript_Exex()
        {
            _engine = new V8ScriptEngine();
        }

        public void ClearScope(ScopeParameters scopeParameters)
        {
            // A new engine drops the host types, objects and globals added to the old one.
            _assemblies.Clear();
            _engine.Dispose();
            _engine = new V8ScriptEngine();
            // This runs after the new engine exists, so whatever the parameters add goes into it
            // and not into the disposed one.
            scopeParameters.Apply(this);
        }

        public Result Execute(string text)
        {
            // Evaluate yields the value of the script's last expression; a script error surfaces
            // as an exception, not as a Result.
            return new Result { Data = _engine.Evaluate(text) };
        }

        public ResultAssembly AddAssembly(AssemblyWrapper res)
        {
            try
            {
                // If this or the loop throws, the assembly is reported as not loaded, but any
                // types already added stay in the engine.
                var types = res.Assembly.GetTypes();
                foreach (var type in types)
                {
                    // Dots become underscores so each name is one identifier, e.g. System.IO.Path
                    // becomes System_IO_Path.
                    _engine.AddHostType(type.FullName.Replace('.', '_'), type);
                }
            }
            catch (Exception ex)
            {
                return new ResultAssembly()
                {
                    Exception = ex,
                    Language = this.GetType(),
                    Loaded = false
                };
            }
            return new ResultAssembly()
            {
                Exception = null,
                Language = this.GetType(),
                Loaded = true
            };
        }

        public void AddVariable(Variable variable)
        {
            // A global of the script: numbers and strings as script values, other objects as host
            // objects (AddHostObject refuses numbers and strings).
            _engine.Script[variable.Name] = variable.Data;
        }

        public void Set(Stream stream)
        {
        }

        public IIntellisense Intellisense
        {
            get { return null; }
        }
    }
}
