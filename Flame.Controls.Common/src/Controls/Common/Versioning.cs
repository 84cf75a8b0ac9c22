/*
 * Holds a single public integer constant, version_0, set to 1000.
 */
namespace Flame.Controls.Common
{
    public class Versioning
    {
        /// <summary>
        /// Being const, this value is copied into referencing assemblies when they compile.
        /// </summary>
        public const int version_0 = 1000;
    }
}
