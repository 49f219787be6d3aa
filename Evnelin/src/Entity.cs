using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace Evnelin
{    
    /// <summary>
    /// Represents the base class for all serializable and updateable types.
    /// </summary>    
    public class Entity : IXmlTransform, IBinarySerializable
    {
        /// <summary>
        /// Raised when the Name property is changed.
        /// </summary>
        public event NameChangedEventHandler NameChanged;
        /// <summary>
        /// Raises the NameChanged event.
        /// </summary>
        protected internal void OnNameChanged(string oldName)
        {
            if (this.NameChanged != null)
                this.NameChanged(this, new NameChangedEventArgs(oldName));
        }

        internal string memberName;
        internal AttributeSet memberAttributes;
        internal object memberTag;
        
        /// <summary>
        /// Gets or sets the descriptive name of the entity.
        /// </summary>
        [Description("Gets or sets the descriptive name of the entity.")]
        [DisplayName("Name")]
        [Category("Data")]
        [Browsable(true)]
        public virtual string Name
        {
            get { return memberName; }
            set 
            {
                // The name is validated only when it changes, and NameChanged fires only then,
                // after the new value is stored.
                if (value != memberName)
                {
                    ValidateName(value, false);
                    string oldName = memberName;
                    memberName = value;
                    OnNameChanged(oldName);
                }
            }
        }
        /// <summary>
        /// A collection of name-value pair attributes assigned to the entity.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        [Editor("Evnelin.GameEditor.Design.AttributeSetTypeEditor, Evnelin.GameEditor", typeof(UITypeEditor))]
        [Description("General attributes assigned to the object.")]
        [DisplayName("Attributes")]
        public virtual AttributeSet Attributes
        {
            get { return memberAttributes; }
            set { memberAttributes = value; }
        }
        /// <summary>
        /// Miscellaneous data assigned to the entity.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [Category("Data")]
        [DisplayName("Tag")]
        [Description("Miscellaneous information attached to the entity.")]
        [Browsable(true)]
        [DefaultValue("")]
        public object Tag
        {
            get { return memberTag; }
            set { memberTag = value; }
        }

        /// <summary>
        /// memberAttributes stays null until first needed; ClearAttributes returns it to null
        /// rather than emptying it.
        /// </summary>
        public void EnsureAttributes()
        {
            if (this.memberAttributes == null)
                this.memberAttributes = new AttributeSet();
        }

        public void SetAttribute(string key, string value)
        {
            if (this.memberAttributes == null)
                this.memberAttributes = new AttributeSet();

            this.memberAttributes[key] = value;
        }
        public string GetAttribute(string key)
        {
            if (this.memberAttributes == null)
                return null;

            if(this.memberAttributes.ContainsKey(key))
                return this.memberAttributes[key];

            return null;
        }
        public void ClearAttributes()
        {
            this.memberAttributes = null;
        }

        protected internal static void ValidateName(string name, bool allowEmpty)
        {
            if (!allowEmpty)
            {
                // When allowEmpty is true, a null name still throws on the Contains call below.
                if (name == null || name.Length == 0)
                    throw new EvnelinException("Name cannot be empty.");
            }
            
            char[] invalidFilenameChars = @"@\/|?""*<>:".ToCharArray();

            for (int i = 0; i < invalidFilenameChars.Length; i++)
            {
                if (name.Contains(invalidFilenameChars[i].ToString()))
                {
                    throw new EvnelinException("The name specified contains invalid characters.");
                }
            }
        }

        /// <summary>
        /// Tests whether the specified entity is referencing the object. Derived classes should override this method to provide custom semantic testing.
        /// </summary>
        public virtual bool IsUsingResource(Entity entity, int index)
        {
            return false;
        }

        /// <summary>
        /// Drops all references associated with the specified entity. Derived classes should override this method to provide custom semantic.
        /// </summary>
        public virtual void DropResource(Entity entity)
        {

        }
        /// <summary>
        /// Drops all references associated with the specified entity. Derived classes should override this method to provide custom semantic.
        /// </summary>
        public virtual void DropResource(Entity entity, int index)
        {

        }

        /// <summary>
        /// Updates frame references to the specified graphic.
        /// </summary>
        public virtual void RemapGraphicFrames(Graphic graphic, Dictionary<int, int> remaps)
        {

        }

        /// <summary>
        /// Updates the object's references to the specified entity.
        /// </summary>
        public virtual void UpdateResource(string current, Entity newResource)
        {
            // The base handles only shallow-copy Actors: it remaps the module part after a module
            // rename, or repoints to a replaced Actor.
            if (this is Actor)
            {
                Actor actor = this as Actor;
                if (actor.IsShallowCopy)
                {
                    if (newResource is Module && current.StartsWith("@"))
                    {
                        // A prefix match on current and its separator, so names under another
                        // module whose name begins the same way are left alone.
                        if (actor.ShallowCopyName.StartsWith(current + "\\"))
                        {
                            actor.shallowHookupName = Utility.RemapModule(newResource.Name, actor.shallowHookupName);
                        }
                    }
                    else if (newResource is Actor)
                    {
                        if (actor.shallowHookupName == current)
                        {
                            actor.memberShallowCopyOf = newResource as Actor;
                            actor.shallowHookupName = (newResource as Actor).QualifiedName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serialize the object to binary format.
        /// </summary>
        public virtual void BinarySerialize(System.IO.BinaryWriter writer)
        {
            // A null name is stored as "", and BinaryDeserialize reads it back as "".
            writer.Write(Name ?? "");
            writer.Write(this.Attributes);

            string tagString = null;
            // Only non-empty string tags persist; other tag types and "" are dropped and read back
            // as null.
            if (Tag != null && Tag is string && (Tag as string).Length > 0)
            {
                tagString = (Tag as string);
            }
            writer.WriteStringNullAware(tagString);
        }

        /// <summary>
        /// Deserialize the object from binary format.
        /// </summary>
        public virtual void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            // Assigns fields directly, skipping name validation and NameChanged; the read order
            // must match BinarySerialize.
            this.memberName = reader.ReadString();
            this.memberAttributes = reader.ReadAttributeSet();
            this.memberTag = reader.ReadStringNullAware();
        }

        /// <summary>
        /// Serialize the object to Xml format.
        /// </summary>
        public virtual void WriteXml(System.Xml.XmlElement element)
        {
            System.Xml.XmlDocument doc = element.OwnerDocument;

            element.SetAttribute("Name", memberName);
            XmlTransformer.AddElement(element, "Attributes", Utility.AttributesToString(memberAttributes));
            if (memberTag != null && memberTag is string && (memberTag as string).Length > 0)
            {
                XmlTransformer.AddElement(element, "Tag", memberTag as string);
            }
        }
        /// <summary>
        /// Deserialize the object from Xml format.
        /// </summary>
        public virtual void ReadXml(System.Xml.XmlElement element)
        {
            System.Xml.XmlDocument doc = element.OwnerDocument;

            // Assigns the field directly, skipping name validation and NameChanged, as
            // BinaryDeserialize does, so an unnamed entity loads again.
            this.memberName = element.GetAttribute("Name");
            for (System.Xml.XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    System.Xml.XmlElement childElement = (System.Xml.XmlElement)node;

                    switch (node.Name)
                    {
                        case "Attributes":
                            this.memberAttributes = Utility.StringToAttributes(XmlTransformer.ReadElementString(childElement));
                            break;
                        case "Tag":
                            this.memberTag = XmlTransformer.ReadElementString(childElement);
                            break;
                    }
                }
            }
        }
    }

    public delegate void NameChangedEventHandler(object sender, NameChangedEventArgs e);

    public class NameChangedEventArgs : EventArgs
    {
        private string old;

        public string OldName
        {
            get { return this.old; }
        }

        /// <summary>
        /// Creates a new NameChangedEventArgs instance using the specified old name.
        /// </summary>
        /// <param name="oldName">Specifies a different name for the Oldname property.</param>
        public NameChangedEventArgs(string oldName)
        {
            this.old = oldName;
        }
    }
}
