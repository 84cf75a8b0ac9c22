/*
 * Collects the variables, assemblies and scripts that set up an executable's scope. Apply replays
 * them onto one executable in a fixed order: every variable first, then the assemblies through
 * AssemblyHelper, then only those scripts whose Language is the executable's exact runtime type.
 */
using System.Collections.Generic;
using System.Linq;

namespace Flame.Dlr
{
    public class ScopeParameters
    {
        public List<Variable> Variables { get; set; }
        public List<AssemblyWrapper> Assemblies { get; set; }
        public List<Script> Scripts { get; set; }
        public void Apply(IExecutable exec)
        {
            foreach (var variable in Variables)
            {
                exec.AddVariable(variable);
            }
            AssemblyHelper.Apply(Assemblies, exec);
            foreach (var script in Scripts)
            {
                // Exact type equality, so a script tagged with a base class or an interface of the
                // executable is skipped.
                if (script.Language == exec.GetType())
                {
                    exec.Execute(script.Code);
                }
            }
        }

        public ScopeParameters()
        {
            Variables = new List<Variable>();
            Assemblies = new List<AssemblyWrapper>();
            Scripts = new List<Script>();
        }


        public void AddAppDomainAssemblies()
        {
            // Concat keeps duplicates, so calling this twice lists each assembly twice.
            Assemblies = Assemblies.Concat(AssemblyHelper.CurrentAppDomainAssemblies).ToList();
        }

        public void AddFlameAssemblies()
        {
            Assemblies = Assemblies.Concat(AssemblyHelper.CurrentFlameAssemblies).ToList();
        }
    }
}
