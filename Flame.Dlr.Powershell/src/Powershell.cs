using System;
using System.Collections.Generic;
using System.Management.Automation.Runspaces;
using Flame.Dlr.Powershell.Properties;
using Flame.Reflection;

namespace Flame.Dlr
{
    /// <summary>
    /// An exception that indicates that PowerShell could not be initialized.
    /// </summary>
    public class PowerShellNoComponentException : FlameException
    {
        /// <summary>
        /// Creates an exception that instructs the user on how to install Windows Server 2008 PowerShell on Windows Vista.
        /// </summary>
        /// <param name="exception">The inner exception.</param>
        public PowerShellNoComponentException(Exception exception)
            : base(Resources.PowerShellNoComponent, exception)
        { }
    }

    /// <summary>
    /// Enables the execution and modification of a PowerShell programming environment.
    /// </summary>
    public class PowerShellExec : IExecutable
    {
        private Runspace _runspace;
        private List<Variable> _vars;
        private Exception _exception;
        /// <summary>
        /// Creates a PowerShell execution environment.
        /// </summary>
        public PowerShellExec()
        {
            _vars = new List<Variable>();
            // The list must exist before this call, which clears it.
            ClearScope(null);
            _runspace = null;
            try
            {
                _runspace = RunspaceFactory.CreateRunspace();
                _runspace.Open();
                // Becoming the thread's default runspace lets script blocks run later on this
                // thread without an explicit runspace.
                Runspace.DefaultRunspace = _runspace;
            }
            catch (Exception ex)
            {
                // The failure is kept rather than rethrown so the host can still construct the
                // language and show install guidance on first use; a runspace that did not open is
                // dropped, so that guidance is what Execute answers.
                _runspace = null;
                _exception = ex;
            }
        }
        /// <summary>
        /// Executes a PowerShell script.
        /// </summary>
        /// <param name="text">The PowerShell script to execute.</param>
        /// <returns>A PowerShell execution result descriptor.</returns>
        public Result Execute(string text)
        {
            // If the runspace could not be created or opened, every call reports the missing
            // component with the original failure attached instead of throwing.
            if (_runspace == null)
                return new Result { Data = new PowerShellNoComponentException(_exception) };
            var run = _runspace.CreatePipeline();
            foreach (var v in _vars)
            {
                // Every bound variable is copied into the shared session before each script, so
                // reassigning one in script is overwritten on the next run.
                run.Runspace.SessionStateProxy.SetVariable(v.Name, v.Data);
            }
            object result;
            try
            {
                run.Commands.AddScript(text);
                result = run.Invoke();
            }
            catch (Exception ex)
            {
                // Script errors come back as the result data, so callers must check whether the
                // data is an exception.
                result = ex;
            }
            return new Result { Data = result };
        }
        /// <summary>
        /// Deallocates unmanaged resources.
        /// </summary>
        ~PowerShellExec()
        {
            if (_runspace != null)
                _runspace.Close();
        }
        /// <summary>
        /// Adds a scripting variable to this environment.
        /// </summary>
        /// <param name="variable">The variable to add.</param>
        public void AddVariable(Variable variable)
        {
            _vars.Add(variable);
        }

        /// <summary>
        /// Clears the scripting variables bound to this environment.
        /// </summary>
        /// <param name="scopeParameters">The new set of scope parameters to use.</param>
        public void ClearScope(ScopeParameters scopeParameters)
        {
            _vars.Clear();
            if (scopeParameters != null)
                scopeParameters.Apply(this);
        }

        public ResultAssembly AddAssembly(AssemblyWrapper assembly)
        {
            Exception exception = null;
            try
            {
                // Single quotes are doubled because the path sits in a single-quoted PowerShell
                // string; a null location becomes an empty path. A failed load comes back as the
                // result's data.
                exception = Execute("Add-Type -Path '" + (assembly.Location ?? string.Empty).Replace("'", "''") + "'").Data as Exception;
            }
            catch (Exception ex)
            {
                // Execute reports script failures inside its result rather than throwing, so this
                // path only sees exceptions thrown outside the script.
                exception = ex;
            }
            ResultAssembly result = new ResultAssembly();
            result.Exception = exception;
            result.Loaded = exception == null;
            result.Language = this.GetType();
            return result;
        }

        public IIntellisense Intellisense
        {
            get { return null; }
        }
    }
}
