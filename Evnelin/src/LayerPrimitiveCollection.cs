/*
 * Holds an ordered list of layer primitives in which list order is drawing order. Draw walks from
 * index 0 upward, so later items are painted over earlier ones, and the reordering methods change
 * stacking by moving items within the list. Items can also be found by name. In XML, each child
 * element is named after a primitive's runtime type. On reading, that name is resolved through
 * Engine.LayerPrimitiveTypes, an instance is created and it is told to read its own element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO.Compression;

namespace Evnelin
{
    [Serializable]
    public class LayerPrimitiveCollection : List<LayerPrimitive>, IXmlTransform
    {
        public LayerPrimitiveCollection() { }

        public LayerPrimitiveCollection(int capacity)
        {
            // Capacity only reserves storage; the collection still starts with a count of zero.
            Capacity = capacity;
        }

        public virtual void Draw(UpdateState state, Camera camera)
        {
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                this[i].Draw(state, camera);
            }
        }

        /// <summary>
        /// A linear scan returns the first item whose name matches, so with duplicate names the
        /// earliest wins. If nothing matches it returns null.
        /// </summary>
        public LayerPrimitive this[string name]
        {
            get
            {
                int count = Count;

                for (int i = 0; i < count; i++)
                {
                    if (this[i].memberName == name)
                    {
                        return this[i];
                    }
                }

                return null;
            }
        }

        public void BringToFront(LayerPrimitive item)
        {
            // Removing and then appending puts the item last, so it is drawn on top. List.Remove
            // does nothing for an item that is absent, so an absent item simply gets appended.
            base.Remove(item);
            base.Add(item);
        }

        public void SendToBack(LayerPrimitive item)
        {
            base.Remove(item);
            base.Insert(0, item);
        }

        public void MoveUp(LayerPrimitive item)
        {
            int index = base.IndexOf(item);

            // This swaps the item with the one before it, moving it one step toward the back. For
            // example, [A,B,C] with MoveUp(C) becomes [A,C,B].
            if (index == 0)
            {
                return;
            }

            LayerPrimitive temp = this[index - 1];
            this[index - 1] = item;
            this[index] = temp;
        }

        public void MoveDown(LayerPrimitive item)
        {
            int index = base.IndexOf(item);

            // This swaps the item with the one after it, so [A,B,C] with MoveDown(A) becomes
            // [B,A,C]. The last item is left where it is.
            if (index == Count - 1)
            {
                return;
            }

            LayerPrimitive temp = this[index + 1];
            this[index + 1] = item;
            this[index] = temp;
        }

        #region IXmlTransform Members

        public virtual void WriteXml(XmlElement element)
        {
            XmlDocument document = element.OwnerDocument;
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                // The element name is the type's short name, which is the key ReadXml passes to
                // FindType.
                XmlTransformer.AddElement(element, this[i].GetType().Name, this[i]);
            }
        }

        public virtual void ReadXml(XmlElement element)
        {
            XmlDocument document = element.OwnerDocument;
            
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElement = node as XmlElement;
                                            
                    // If a name does not resolve to a type, the return ends reading entirely.
                    // Later siblings are skipped, and items already added stay in the list.
                    Type type = Evnelin.Engine.LayerPrimitiveTypes.FindType(childElement.Name);

                    if (type == null)
                    {
                        return;
                    }

                    // Activator needs a public parameterless constructor on each primitive type;
                    // LayerCircle provides one.
                    LayerPrimitive primitive = (LayerPrimitive)Activator.CreateInstance(type);
                    primitive.ReadXml(childElement);
                    // Items are appended, so reading adds to whatever the collection already
                    // holds.
                    base.Add(primitive);
                }
            }
            
        }

        #endregion
    }
}
