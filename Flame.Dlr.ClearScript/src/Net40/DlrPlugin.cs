/*
 * Registers the ClearScript JavaScript executor under the language names js and clearscript.
 */
using Flame.Base;
using Flame.Dlr;

namespace Flame.Dlr.Net40
{
    [Flame.Base.DlrPlugin]
    public static class DlrPlugin
    {
        public static void Load()
        {
            Languages.Set(typeof(Javascript_ClearScript_Exex), new[] { "js", "clearscript" });
        }
    }
}
