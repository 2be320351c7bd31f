// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System.Collections.Generic;

namespace Prism.Common
{
    /// <summary>
    /// Named values handed to a view or a dialog.
    /// </summary>
    public abstract class ParametersBase
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            _values.Add(key, value);
        }

        /// <summary>
        /// Gives the value of the key, or the default of T when the key is missing or of another type.
        /// </summary>
        public T GetValue<T>(string key)
        {
            TryGetValue(key, out T value);
            return value;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (_values.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            value = default;
            return false;
        }
    }
}
