/*
 * Finds types marked with the InputPlugin attribute in a folder's DLLs. A missing folder gives an
 * empty list. When loading or scanning a file throws, the loop copies that file to the path
 * PathsHelper.GetExePath gives for its name, unless a file already exists there, and then moves on
 * to the next file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Flame.Dlr;

namespace Flame.Controls.Common
{
    public class InputPlugin : Attribute
    {
        public InputPlugin()
        {
        }
    }
    public static class InputPluginLoader
    {
        public static List<Type> LoadAll(string path)
        {
            var types = new List<Type>();
            if (!Directory.Exists(path))
            {
                return types;
            }

            foreach (var file in Directory.EnumerateFiles(path, "*.dll"))
            {
                try
                {
                    var assembly = Assembly.LoadFrom(file);
                    foreach (var type in assembly.GetTypes())
                    {
                        // With inherit set to false, a type counts only if it carries the
                        // attribute itself.
                        if (type.IsDefined(typeof(InputPlugin), false))
                        {
                            types.Add(type);
                        }
                    }
                }
                catch
                {
                    var fileInfo = new FileInfo(file);
                    var exePath = PathsHelper.GetExePath(fileInfo.Name);
                    if (!File.Exists(exePath))
                        File.Copy(file, exePath);
                }
            }
            return types;
        }
    }
}
