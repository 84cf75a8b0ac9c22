/*
 * Wraps ScintillaNET's overload list so the call tip's entries can be edited through
 * IOverloadList. Every member delegates to the wrapped list except IsReadOnly, which is fixed at
 * false because the list accepts Add, Remove and Clear. CurrentIndex reports which overload the
 * wrapped list currently marks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flame.Controls.Common;

namespace Flame.Scintilla
{
    /// <summary>
    /// Exposes ScintillaNET's overload list, a List of strings, as IOverloadList by forwarding each
    /// call to it.
    /// </summary>
    internal class ScintillaNETOverloadList : IOverloadList
    {
        private ScintillaNET.OverloadList _overloadList;
        /// <summary>
        /// Keeps the reference it is given, so this object and the call tip read and change the
        /// same list.
        /// </summary>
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
            return _overloadList.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator is required by IEnumerable and walks the same entries as the
        /// generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _overloadList.GetEnumerator();
        }

        public void Add(string item)
        {
            _overloadList.Add(item);
        }

        public void Clear()
        {
            _overloadList.Clear();
        }

        public bool Contains(string item)
        {
            return _overloadList.Contains(item);
        }

        public void CopyTo(string[] array, int arrayIndex)
        {
            _overloadList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _overloadList.Count; }
        }

        /// <summary>
        /// Returns false when the item is absent, matching the usual collection behaviour of the
        /// wrapped list.
        /// </summary>
        public bool Remove(string item)
        {
            return _overloadList.Remove(item);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
    }
}
