/*
 * Tells whether an executable loaded an assembly, which executable type answered, and any
 * exception.
 */
using System;

namespace Flame.Dlr
{
    public class ResultAssembly
    {
        public Type Language { get; set; }
        public bool Loaded { get; set; }
        public Exception Exception { get; set; }
    }
}
