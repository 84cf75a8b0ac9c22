/*
 * Registers both executors with Languages, each under a full name and a short alias.
 */
using Flame.Base;
using Flame.Reflection;
using IronPython.Hosting;

namespace Flame.Dlr.Net40
{
    [Flame.Base.DlrPlugin]
    public static class DlrPlugin
    {
        public static void Load()
        {
            Languages.Set(typeof(IronPythonExec), new[] { "IronPython", "ipy" });
            Languages.Set(typeof(IronRubyExec), new[] { "IronRuby", "irb" });
        }
    }
}
