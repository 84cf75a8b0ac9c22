namespace Flame.Controls.Common
{
    public class Versioning
    {
        /// <summary>
        /// The literal uses digit separators and equals 1000.
        /// </summary>
        public const int version_0 = 1_000;
    }
}
