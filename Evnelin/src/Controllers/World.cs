/*
 * Holds three global force settings (gravity, wind and drag) and moves them between memory, a
 * binary stream and an XML element. The attributes on the properties expose them in a property
 * grid, and the type converter lets the object expand in place there. Binary serialization writes
 * and reads the three floats in one fixed order, so the two methods must keep the same layout.
 * Copy returns an independent instance with the same three values.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Evnelin.Controllers
{
    /// <summary>
    /// Represents a basic physics simulation, mainly used for gravity, wind, or other global forces on entities.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class World : IXmlTransform, IBinarySerializable
    {
        /// <summary>
        /// All three fields start at 0 when the parameterless constructor is used, which matches
        /// the DefaultValue(0f) on each property.
        /// </summary>
        internal float memberGravity;
        internal float memberWind;
        internal float memberDrag;
        
        public World()
        {
        }

        /// <summary>
        /// Creates a new World controller with the specified parameters.
        /// </summary>
        public World(float gravity, float wind, float drag)
        {
            memberDrag = drag;
            memberGravity = gravity;
            memberWind = wind;
        }

        /// <summary>
        /// The gravity value to use in entity calculations.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0f)]
        [Description("The gravity value to apply to all entities that use the world. Use a negative value for anti gravity.")]
        [DisplayName("Gravity")]
        [Category("Logic")]
        public float Gravity
        {
            get { return memberGravity; }
            set { memberGravity = value; }
        }

        /// <summary>
        /// The wind to apply to the affected entities.
        /// </summary>
        [Browsable(true)]
        [Description("The wind to apply to entities using the world object. Negative wind shifts entities left, positive wind shifts entities right.")]
        [Category("Logic")]
        [DisplayName("Wind")]
        [DefaultValue(0f)]
        public float Wind
        {
            get { return memberWind; }
            set { memberWind = value; }
        }

        /// <summary>
        /// As with the other two properties, the setter stores any float, including negative values
        /// or NaN, without checks.
        /// </summary>
        [Category("Logic")]
        [Browsable(true)]
        [DefaultValue(0f)]
        [Description("The drag effect to apply to entities.")]
        [DisplayName("Drag")]
        public float Drag
        {
            get { return memberDrag; }
            set { memberDrag = value; }
        }

        /// <summary>
        /// Writes drag, gravity and wind in that order, each as a four-byte float.
        /// BinaryDeserialize must read them in the same order, or the values land in the wrong
        /// fields.
        /// </summary>
        public void BinarySerialize(System.IO.BinaryWriter writer)
        {
            writer.Write(memberDrag);
            writer.Write(memberGravity);
            writer.Write(memberWind);
        }

        /// <summary>
        /// Reads exactly twelve bytes in the same order that BinarySerialize writes them. If the
        /// stream is shorter than that, ReadSingle throws.
        /// </summary>
        public void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            memberDrag = reader.ReadSingle();
            memberGravity = reader.ReadSingle();
            memberWind = reader.ReadSingle();
        }

        /// <summary>
        /// Copies the fields directly into a new instance. Because all three are floats, the copy
        /// shares no state with the original.
        /// </summary>
        public World Copy()
        {
            return new World()
            {
                memberDrag = this.memberDrag,
                memberGravity = this.memberGravity,
                memberWind = this.memberWind
            };
        }


        /// <summary>
        /// Adds one child element per setting and a Magnets element with no value passed. ReadXml
        /// has no case for Magnets, so that element is skipped on reading.
        /// </summary>
        public void WriteXml(System.Xml.XmlElement element)
        {
            System.Xml.XmlDocument doc = element.OwnerDocument;

            XmlTransformer.AddElement(element, "Gravity", memberGravity);
            XmlTransformer.AddElement(element, "Wind", memberWind);
            XmlTransformer.AddElement(element, "Drag", memberDrag);            
            XmlTransformer.AddElement(element, "Magnets");
        }

        public void ReadXml(System.Xml.XmlElement element)
        {
            System.Xml.XmlDocument doc = element.OwnerDocument;

            // Walks only the direct children and skips text and comment nodes. Element order does
            // not matter, a missing element leaves that setting unchanged, and a repeated element
            // lets its last occurrence win.
            for (System.Xml.XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    System.Xml.XmlElement childElement = (System.Xml.XmlElement)node;

                    switch (node.Name)
                    {
                        case "Gravity":
                            // Each setting goes through its property setter, with 0 passed as the
                            // default value to ReadElementFloat.
                            this.Gravity = XmlTransformer.ReadElementFloat(childElement, 0.0f);
                            break;
                        case "Wind":
                            this.Wind = XmlTransformer.ReadElementFloat(childElement, 0.0f);
                            break;
                        case "Drag":
                            this.Drag = XmlTransformer.ReadElementFloat(childElement, 0.0f);
                            break;
                    }
                }
            }
        }
    }
}
