using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Implements the base library type for entities.
    /// </summary>
    /// <typeparam name="T">The type in the library. Must inherit from <see cref="Entity"/>.</typeparam>
    [Serializable]
    public abstract class BaseEntityLibrary<T> : ICollection<T>, IXmlTransform where T : Entity, new()
    {

        /// <summary>
        /// Reference and Dereference set or clear the parent before calling these, so
        /// implementations already see the new parent.
        /// </summary>
        internal abstract void ReferenceItems(EvnelinGame game, Module module);                                                            
        internal abstract void DereferenceItems();
        
        /// <summary>
        /// The dictionary that stores entities.
        /// </summary>
        protected internal Dictionary<string, T> dictionary = new Dictionary<string, T>();

        /// <summary>
        /// The parent <see cref="Module">Module</see> the library belongs to.
        /// </summary>
        protected internal Module memberParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseEntityLibrary{T}"/> class. Specific to the parent module.
        /// </summary>
        /// <param name="module">The parent module.</param>
        public BaseEntityLibrary(Module module)
        {
            memberParent = module;
        }

        /// <summary>
        /// Gets the <see cref="T:Evnelin.BaseEntityLibrary`1"/> with the specified name.
        /// </summary>
        /// <value></value>
        public T this[string name]
        {
            get
            {
                // A missing name gives null instead of throwing, since T is a class.
                if (dictionary.ContainsKey(name))
                {
                    return dictionary[name];
                }
                return default(T);
            }
        }

        /// <summary>
        /// Gets the library's parent module.
        /// </summary>
        [Browsable(false)]
        public Module Parent
        { 
            get { return memberParent; }
        }

        /// <summary>
        /// Adds the item to the library.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public virtual bool Add(T item)
        {
            // Names are unique keys, so a null item or a taken name is refused with false and the
            // existing entry is kept. A null Name throws from the dictionary lookup.
            if (item == null || dictionary.ContainsKey(item.Name))
            {
                return false;
            }

            dictionary.Add(item.Name, item);
            return true;
        }

        /// <summary>
        /// Removes the item from the library.
        /// </summary>
        /// <param name="name">The name of the item to remove.</param>
        /// <returns><b>true</b> if the item was removed.</returns>
        public virtual bool Remove(string name)
        {
            if (!dictionary.ContainsKey(name))
            {
                return false;
            }

            dictionary.Remove(name);

            return true;
        }

        /// <summary>
        /// Rename an entity in the collection.
        /// </summary>
        /// <param name="entityToRename">The name of the entity to rename.</param>
        /// <param name="newName">The new name of the entity.</param>
        public virtual void Rename(string entityToRename, string newName)
        {
            if (!dictionary.ContainsKey(entityToRename))
            {
                // Both checks run before anything changes, so a failed rename leaves the library
                // untouched.
                throw new EvnelinException("Entity with name: '" + entityToRename + "' does not exist!");
            }

            if (dictionary.ContainsKey(newName))
            {
                throw new EvnelinException("Entity with name: '" + newName + "' already exists in the collection!");
            }

            T entity = dictionary[entityToRename];

            // The key moves first, then the entity's name field is set directly. Key and name must
            // always agree, or Remove(T) and later lookups miss the entity.
            dictionary.Remove(entityToRename);
            dictionary.Add(newName, entity);
            entity.memberName = newName;
        }

        /// <summary>
        /// Returns a value indicating whether this collection contains specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            return dictionary.ContainsKey(name);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            dictionary.Clear();
        }

        /// <summary>
        /// Takes a prefix and returns a unique entity name from the collection.
        /// </summary>
        /// <param name="prefix">The prefix of the name.</param>
        /// <returns>A string containing the next entity name.</returns>
        public string GetNextEntityName(string prefix)
        {
            // The bare prefix is tried first, then "prefix [1]", "prefix [2]" and so on. With
            // "Sprite" and "Sprite [1]" taken, the result is "Sprite [2]".
            var name = prefix;
            var suffix = 1;

            while (Contains(name))
            {
                name = string.Format("{0} [{1}]", prefix, suffix);
                suffix++;
            }

            return name;
        }

        /// <summary>
        /// Gets a random entity from the library.
        /// </summary>
        /// <returns>
        /// A random entity.
        /// </returns>
        public T GetRandomEntity()
        {
            if (dictionary.Count == 0)
            {
                return null;
            }

            // Next excludes its upper bound, so number runs from 0 to Count - 1 and the walk below
            // reaches it. Each pick costs up to Count steps in the dictionary's enumeration order.
            int number = Mathematics.Random.Next(0, dictionary.Count);
            int index = 0;

            foreach (T entity in this)
            {
                if (index == number)
                {
                    return entity;
                }

                index++;

            }
            return null;
        }

        /// <summary>
        /// References any items in the library to the given <see cref="Module">Module</see>.
        /// </summary>
        /// <param name="game">The game.</param>
        /// <param name="module">The module.</param>
        public void Reference(EvnelinGame game, Module module)
        {
            memberParent = module;
            ReferenceItems(game, module);
        }

        /// <summary>
        /// Removes all references in the library.
        /// </summary>
        public void Dereference()
        {
            memberParent = null;
            DereferenceItems();
        }

        /// <summary>
        /// Gets the enumerator of the collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The iterator is lazy over the dictionary, so adding or removing entries during
            // enumeration makes the next step throw InvalidOperationException.
            foreach (var pair in dictionary)
            {
                yield return pair.Value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Only the generic enumerator works; anything that enumerates through plain
            // IEnumerable fails here.
            throw new NotSupportedException("Enumeration through non generics is not supported.");
        }

        /// <summary>
        /// Creates an Xml element that represents the current instance.
        /// </summary>
        /// <param name="element">The element.</param>
        public virtual void WriteXml(XmlElement element)
        {
            var document = element.OwnerDocument;

            foreach (var item in dictionary)
            {
                // Each entity becomes a child element named after type T, which is the name
                // ReadXml matches on.
                XmlTransformer.AddElement(element, typeof(T).Name, item.Value);
            }
        }

        /// <summary>
        /// Reads an Xml element to values in the current instance.
        /// </summary>
        /// <param name="element">The element.</param>
        public virtual void ReadXml(XmlElement element)
        {
            var document = element.OwnerDocument;
            // Existing entries are dropped first, so reading replaces the library rather than
            // merging. Only element children named after T are read, and any others are skipped.
            dictionary.Clear();

            for (var node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == typeof(T).Name)
                {
                    var entity = new T();
                    entity.ReadXml((XmlElement)node);

                    // Unlike Add, a duplicate name in the XML throws from Dictionary.Add, after
                    // the earlier entries are already loaded.
                    dictionary.Add(entity.Name, entity);
                }
            }

        }

        #region ICollection<T>

        /// <summary>
        /// Adds the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        void ICollection<T>.Add(T item)
        {
            // Same rule as the public Add, but failures are silent because this Add returns
            // nothing.
            if (item == null || dictionary.ContainsKey(item.Name))
            {
                return;
            }

            dictionary.Add(item.Name, item);
        }

        /// <summary>
        /// Copies the elements of this collection to an <see cref="System.Array">Array</see> at a given index.
        /// </summary>
        /// <param name="array">The array to copy to.</param>
        /// <param name="arrayIndex">Start index.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            List<T> list = new List<T>();
            foreach (T item in this)
            {
                list.Add(item);
            }

            // Copying stops at the array end instead of throwing, so a short array gets only the
            // first entries.
            for (int i = 0; i < list.Count && arrayIndex + i < array.Length; i++)
            {
                array[arrayIndex + i] = list[i];
            }
        }

        /// <summary>
        /// Returns a <see cref="System.Int32">Int32</see> indicating the count of items in the collection.
        /// </summary>
        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>
        /// Returns whether this collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Attempts to remove the given item from the collection.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>
        /// True if successful, false if unable to remove.
        /// </returns>
        public bool Remove(T item)
        {
            // Removal is by name, so any entry with the same name goes, even a different instance.
            // A null item throws.
            return dictionary.Remove(item.Name);
        }

        /// <summary>
        /// Returns a <see cref="System.Boolean">Boolean</see> indicating whether the collection contains the given item.
        /// </summary>
        /// <param name="item">The item to seek.</param>
        /// <returns><b>true</b> if the collection contains the given item.</returns>
        public bool Contains(T item)
        {
            // This compares values by scanning every entry, unlike Contains(string), which looks
            // up the key.
            return dictionary.ContainsValue(item);
        }

        #endregion
    }
}
