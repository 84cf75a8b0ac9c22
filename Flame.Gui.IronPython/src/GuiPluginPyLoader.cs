/*
 * Creates one script engine per Load call, exposes the form info to scripts as flame, and runs
 * each .py file of a folder in it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Flame.Controls;
using Flame.Dlr;

namespace Flame.Gui.IronPython
{
    [GuiPlugin]
    public static class GuiPluginPyLoader
    {
        private static void exec(IExecutable e, string path)
        {
            Result executeResult = e.Execute(File.ReadAllText(path));
            // The engine reports a failure as an Exception in Result.Data, so rethrowing it here
            // aborts Load and leaves later files unrun.
            if (executeResult.Data is Exception)
                throw executeResult.Data as Exception;
        }

        public static void Load(string path, ScripterControlFormInfo scripterControlFormVariable)
        {
            var pyInterpreter = Manager.GetNewEngine("ipy");
            AssemblyHelper.Apply(AssemblyHelper.CurrentAppDomainAssemblies, pyInterpreter);
            pyInterpreter.AddVariable(new Variable { Name = "flame", Data = scripterControlFormVariable });
            // Only the top folder is searched, in no guaranteed order.
            var files = Directory.EnumerateFiles(path, "*.py");
            foreach (var fileName in files)
                exec(pyInterpreter, fileName);
        }
    }
}
