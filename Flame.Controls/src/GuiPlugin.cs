using System;
using System.IO;
using System.Reflection;

namespace Flame.Controls
{
    /// <summary>
    /// Indicates that the target class represents a gui plugin.
    /// </summary>
    public class GuiPlugin : Attribute
    {
        /// <summary>
        /// Creates a new GuiPlugin.
        /// </summary>
        public GuiPlugin()
            : base()
        {
        }
    }

    /// <summary>
    /// Loads all gui plugins.
    /// </summary>
    public static class GuiPluginLoader
    {
        /// <summary>
        /// Loads all gui plugins in the target directory.
        /// </summary>
        /// <param name="path">The directory to search for plugin assemblies.</param>
        /// <param name="scripterControlFormVariable">The form info passed to each plugin's Load method.</param>
        public static void LoadAll(string path, ScripterControlFormInfo scripterControlFormVariable)
        {
            // A missing folder is not an error; nothing is loaded.
            if (!Directory.Exists(path))
                return;

            foreach (string filename in Directory.EnumerateFiles(path, "*.dll"))
            {
                try
                {
                    Assembly asm = Assembly.LoadFrom(filename);
                    // If any type in the library fails to load, this throws and the whole library
                    // goes to the catch, even after earlier plugins in it already ran Load.
                    foreach (Type typ in asm.GetTypes())
                        if (typ.IsDefined(typeof(GuiPlugin), false))
                            typ.InvokeMember("Load", BindingFlags.InvokeMethod, null, null,new object[] { path, scripterControlFormVariable});
                }
                catch
                {
                    /*The Assembly could not be loaded, copy it next to the executable*/
                    FileInfo finfo = new FileInfo(filename);
                    var copyTarget = Flame.Dlr.PathsHelper.GetExePath(finfo.Name);
                    // An existing copy is never overwritten, so a library that keeps failing does
                    // not make File.Copy throw on later runs.
                    if (!File.Exists(copyTarget))
                    {
                        File.Copy(filename, copyTarget);
                    }
                }
            }
        }
    }
}
