/*
 * Call-tip overload names as a string list, plus the selected index.
 */
using System.Collections.Generic;

namespace Flame.Controls.Common
{
    public abstract class AOverloadList : List<string>, IOverloadList
    {
        public abstract int CurrentIndex { get; }
    }
}
