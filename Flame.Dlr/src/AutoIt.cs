/*
 * Writes a script to a new temporary file and starts the configured executable with that file's
 * path as its only argument.
 */
using System.Diagnostics;
using System.IO;

namespace Flame
{
    public class AutoIt
    {
        private string _exePath;
        public AutoIt(string exePath)
        {
            _exePath = exePath;
        }


        public void Start(string script)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, script);
            Process.Start(_exePath, path);
        }
    }
}
