using System;
using System.Collections.Generic;

namespace Evnelin {
    /// <summary>
    /// Provides methods to get, set, and serialize data.
    /// </summary>
    [Serializable]
    public class AttributeSet : Dictionary<string, string> {
        /// <summary>
        /// Serializes this instance in to a user-readable form.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            return Utility.AttributesToString(this);
        }

        /// <summary>
        /// Deserializes the specified attributes.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        public void Deserialize(string attributes)
        {
            // Clears first, so a null parse result leaves the set empty.
            this.Clear();

            var dictionary = Utility.StringToAttributes(attributes);

            if (dictionary != null)
            {
                foreach (var entry in dictionary)
                    this[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Returns a copy of this instance
        /// </summary>
        public AttributeSet Copy()
        {
            var result = new AttributeSet();

            foreach (var entry in this)
            {
                result[entry.Key] = entry.Value;
            }

            return result;
        }

        /// <summary>
        /// Returns a copy of this instance with the values of the specificed attributes merged in.
        /// </summary>
        /// <param name="with">The attributes.</param>
        public AttributeSet Merge(AttributeSet with)
        {
            if (with == null)
                return Copy();

            var result = with.Copy();

            foreach (var entry in this)
            {
                result[entry.Key] = entry.Value;
            }

            return result;
        }

        /// <summary>
        /// Returns the number of attributes contained
        /// </summary>
        public override string ToString()
        {
            return "Attributes: " + Count.ToString();
        }

        /// <summary>
        /// Gets the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public T Get<T>(string key, T defaultValue)
        {
            if (!this.ContainsKey(key))
                return defaultValue;

            string value = this[key];

            if (string.IsNullOrEmpty(value))
                return defaultValue;

            value = value.Trim();

            return Utility.TryParseInvariant(value, defaultValue);
        }

        /// <summary>
        /// Sets the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Set<T>(string key, T value)
        {
            this[key] = value.ToString();
        }

        /// <summary>
        /// Merges a1 with a2
        /// </summary>
        /// <param name="a1">The a1.</param>
        /// <param name="a2">The a2.</param>
        /// <returns></returns>
        public static AttributeSet operator +(AttributeSet a1, AttributeSet a2)
        {
            return a1.Merge(a2);
        }


    }
}
