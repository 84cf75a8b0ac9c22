/*
 * Contracts for a call-tip popup that shows method overloads, and for its list of overload strings
 * with a current index.
 */
using System;
using System.Collections.Generic;

namespace Flame.Controls.Common
{
    public interface ICallTip
    {
        bool IsActive { get; }
        void ShowOverload(Int32 position, UInt32 startIndex, Int32 highlightStart, Int32 highlightEnd);
        void ShowOverload();
        IOverloadList IOverloadList { get; }
    }

    public interface IOverloadList : ICollection<String>
    {
        int CurrentIndex { get; }
    }
}
