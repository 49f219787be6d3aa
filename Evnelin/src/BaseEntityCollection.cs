/*
 * Keeps an ordered list of entities that all belong to one owner of type P, and reads and writes
 * that list as XML. Add, AddRange, Insert and InsertRange hand each new item to the abstract
 * SetParent with the owner. Remove, RemoveAt and Clear hand each removed item to SetParent with
 * default(P), so each subclass decides how an entity records its owner. Lookups by name compare
 * memberName with ==. Where only one entity is returned, the first match wins. ReadXml builds
 * entities and passes them through Add, so loaded items get their owner too.
 */
namespace Evnelin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// The members below hide List&lt;T&gt; members with new rather than overriding them, so code
    /// that holds this object as a List&lt;T&gt; calls the base methods and SetParent never runs.
    /// </summary>
    public abstract class BaseEntityCollection<T, P> : List<T>, IXmlTransform
        where T : Entity, IXmlTransform, new()
    {
        /// <summary>
        /// Owner passed to SetParent on every add. Subclasses may reassign it directly, which
        /// changes the owner given to later adds but leaves items already in the list untouched.
        /// </summary>
        protected internal P memberParent;

        public BaseEntityCollection(P parent)
        {
            this.memberParent = parent;
        }

        public BaseEntityCollection(P parent, int capacity)
            : base(capacity)
        {
            this.memberParent = parent;
        }

        [Browsable(false)]
        public P Parent
        {
            get
            {
                return this.memberParent;
            }
        }

        /// <summary>
        /// Returns the first entity whose memberName equals name, or default(T) when none matches.
        /// Later entities with the same name can only be reached through FindAll.
        /// </summary>
        public T this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].memberName == name)
                    {
                        return this[i];
                    }
                }

                return default(T);
            }
        }

        public bool Contains(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].memberName == name)
                {
                    return true;
                }
            }

            return false;
        }

        internal abstract void SetParent(T entity, P parent);

        public new virtual void Add(T item)
        {
            base.Add(item);
            this.SetParent(item, this.memberParent);
        }

        /// <summary>
        /// Only an item found in the list has its owner cleared, so removing an entity that is not
        /// here leaves its current owner as it was.
        /// </summary>
        public new virtual bool Remove(T item)
        {
            if (base.Contains(item))
            {
                var result = base.Remove(item);
                this.SetParent(item, default(P));
                return result;
            }

            return false;
        }

        /// <summary>
        /// Removes only the first name match, and goes through RemoveAt so its owner is cleared.
        /// Later entries with the same name remain.
        /// </summary>
        public virtual bool Remove(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].memberName == name)
                {
                    this.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public new virtual void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                base.Add(item);
                this.SetParent(item, this.memberParent);
            }
        }

        public new virtual void Clear()
        {
            // Items are copied out before base.Clear so their owners can still be cleared after
            // the list is emptied.
            var list = new List<T>(this);
            base.Clear();
            foreach (T item in list)
            {
                this.SetParent(item, default(P));
            }
        }

        public new virtual void Insert(int index, T item)
        {
            base.Insert(index, item);
            this.SetParent(item, this.memberParent);
        }

        public new virtual void InsertRange(int index, IEnumerable<T> collection)
        {
            base.InsertRange(index, collection);
            foreach (T item in collection)
            {
                this.SetParent(item, this.memberParent);
            }
        }

        /// <summary>
        /// RemoveAll, RemoveRange and TrimExcess all throw NotSupportedException. Bulk removal has
        /// to go through Remove, RemoveAt or Clear, which clear owners one item at a time.
        /// </summary>
        public new virtual int RemoveAll(Predicate<T> match)
        {
            throw new NotSupportedException("RemoveAll is not supported for this collection type.");
        }

        public new virtual void RemoveAt(int index)
        {
            T item = this[index];
            base.RemoveAt(index);
            this.SetParent(item, default(P));
        }

        public new virtual void RemoveRange(int index, int count)
        {
            throw new NotSupportedException("Range Remove is not supported for this collection type.");
        }

        public new virtual void TrimExcess()
        {
            throw new NotSupportedException("Trim is not supported for this collection type.");
        }

        public List<T> FindAll(string name)
        {
            var result = new List<T>();
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].memberName == name)
                {
                    result.Add(this[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Reorders with the base List&lt;T&gt; methods, so the item's owner is not touched. The
        /// item moves to the last index, e.g. [a,b,c] with a becomes [b,c,a].
        /// </summary>
        public void BringToFront(T item)
        {
            base.Remove(item);
            base.Add(item);
        }

        /// <summary>
        /// The item moves to index 0, e.g. [a,b,c] with c becomes [c,a,b], again without any
        /// SetParent call.
        /// </summary>
        public void SendToBack(T item)
        {
            base.Remove(item);
            base.Insert(0, item);
        }

        /// <summary>
        /// Swaps the item with its predecessor through the List&lt;T&gt; indexer, which calls no
        /// SetParent. An item already at index 0 stays put.
        /// </summary>
        public void MoveUp(T item)
        {
            int itemIndex = this.IndexOf(item);
            if (itemIndex == 0)
            {
                return;
            }
            T swapItem = this[itemIndex - 1];
            this[itemIndex - 1] = item;
            this[itemIndex] = swapItem;
        }

        /// <summary>
        /// Swaps with the next item, e.g. MoveDown(a) on [a,b,c] gives [b,a,c]. The last item is
        /// left where it is.
        /// </summary>
        public void MoveDown(T item)
        {
            int itemIndex = this.IndexOf(item);
            if (itemIndex == this.Count - 1)
            {
                return;
            }
            T swapItem = this[itemIndex + 1];
            this[itemIndex + 1] = item;
            this[itemIndex] = swapItem;
        }

        /// <summary>
        /// Writes one child element per item, each named after T's type name, in list order;
        /// ReadXml reads children back in that same order.
        /// </summary>
        public virtual void WriteXml(XmlElement element)
        {
            foreach (T item in this)
            {
                XmlTransformer.AddElement(element, typeof(T).Name, item);
            }
        }

        /// <summary>
        /// Appends rather than replaces, so existing items stay. Text, comment and other
        /// non-element children are skipped. Each element becomes a new T filled by its own
        /// ReadXml, then goes through Add so it gets this collection's owner.
        /// </summary>
        public virtual void ReadXml(XmlElement element)
        {
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement item = (XmlElement)node;
                    T component = new T();
                    component.ReadXml(item);
                    this.Add(component);
                }
            }
        }
    }
}
