/*
 * Holds one Ruby executor, created when the class is initialized.
 */
using IronPython.Hosting;
using Flame.Reflection;

namespace Flame.Dlr
{
    public static class Loader
    {
        static readonly IronRubyExec ruby = new IronRubyExec();
    }
}
