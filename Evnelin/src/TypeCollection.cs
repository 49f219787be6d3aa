using System;
using System.Collections.Generic;

namespace Evnelin
{
    /// <summary>
    /// The types the engine can create by name when loading.
    /// </summary>
    public class TypeCollection : List<Type>
    {
        /// <summary>
        /// Finds a type by its short name (as written by GetType().Name); null when unknown.
        /// </summary>
        public Type FindType(string name)
        {
            return this.Find(type => type.Name == name);
        }
    }
}
