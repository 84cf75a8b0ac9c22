/*
 * A key-value store whose dictionary is static, so every Share instance reads and writes the same
 * entries. set adds or overwrites, get returns null for a missing key, and keys returns a copied
 * array.
 */
using System.Collections.Generic;
using System.Linq;

namespace Flame.Dlr
{
    public class Share
    {
        public void set(object name, object value)
        {
            if (_map.ContainsKey(name))
            {
                _map[name] = value;
            }
            else
            {
                _map.Add(name, value);
            }
        }

        public object get(object name)
        {
            return _map.ContainsKey(name) ? _map[name] : null;
        }

        private static Dictionary<object, object> _map = new Dictionary<object, object>();
        public object[] keys { get { return _map.Keys.ToArray(); } }
    }
}
