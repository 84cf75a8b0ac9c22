using Flame.Reflection;
using Flame.Dlr;

namespace Flame.Dlr.Net40
{
    /// <summary>
    /// Provides access to Flame's PowerShell scripting language.
    /// </summary>
    [Flame.Base.DlrPlugin]
    public static class DlrPlugin
    {
        /// <summary>
        /// Initializes Flame's PowerShell scripting language.
        /// </summary>
        public static void Load()
        {
            // Registers the type under both its display name and the script file extension, so
            // either can select it.
            Languages.Set(typeof(PowerShellExec), new string[] { "PowerShell", "ps1" });
        }
    }
}
