/*
 * Runs IronPython with sys and clr imported into every fresh scope, and exposes assemblies to
 * scripts by path.
 */
using IronPython.Hosting;
using System.IO;
using Microsoft.Scripting.Hosting;
using Flame.Reflection;

namespace Flame.Dlr
{
    public class IronPythonExec : AExecutablePR
    {
        protected override ScriptEngine ScriptEngine
        {
            get { return Python.CreateEngine(); }
        }

        protected override Result checkForSpecialType(Result cr)
        {
            return cr;
        }

        protected override void clearScope(ScopeParameters scopeParameters)
        {
            Execute("import sys");
            Execute("import clr");
        }
        public override ResultAssembly AddAssembly(AssemblyWrapper assembly)
        {
            // For a Location of C:\libs\Foo.dll, the script appends C:\libs to sys.path,
            // references Foo.dll, then runs import Foo.
            FileInfo fi = new FileInfo(assembly.Location);
            Execute("sys.path.append(r\"" + fi.Directory.FullName + "\")");
            Execute("clr.AddReferenceToFile(\"" + fi.Name + "\")");
            try
            {
                Execute("import " + fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length));
            }
            catch { }
            return new ResultAssembly { Exception = null, Loaded = true, Language = this.GetType() };
        }

        private PythonIntellisense _intellisense;
        public override IIntellisense Intellisense
        {
            get
            {
                // The helper is created on first use and reused for this instance.
                if (_intellisense == null) _intellisense = new PythonIntellisense(this);
                return _intellisense;
            }
        }
    }
}
