using System;
using System.Collections;
using System.Collections.Generic;
using Flame.Controls.Common;

namespace Flame.Scintilla
{
    /// <summary>
    /// Exposes ScintillaNET's overload list as IOverloadList by forwarding each call to it viewed
    /// as a List of strings.
    /// </summary>
    internal class ScintillaNETOverloadList : IOverloadList
    {
        private ScintillaNET.OverloadList _overloadList;
        public ScintillaNETOverloadList(ScintillaNET.OverloadList overloadList)
        {
            _overloadList = overloadList;
        }

        public int CurrentIndex
        {
            get { return _overloadList.CurrentIndex; }
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Every member relies on the wrapped list being a List of strings; otherwise the cast
            // yields null and the call throws.
            return (_overloadList as List<string>).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (_overloadList as List<string>).GetEnumerator();
        }

        public void Add(string item)
        {
            (_overloadList as List<string>).Add(item);
        }

        public void Clear()
        {
            (_overloadList as List<string>).Clear();
        }

        public bool Contains(string item)
        {
            return (_overloadList as List<string>).Contains(item);
        }

        public void CopyTo(string[] array, int arrayIndex)
        {
            (_overloadList as List<string>).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return (_overloadList as List<string>).Count; }
        }

        public bool Remove(string item)
        {
            return (_overloadList as List<string>).Remove(item);
        }

        /// <summary>
        /// The list is always writable, since Add, Remove and Clear pass straight through.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }
    }
}
