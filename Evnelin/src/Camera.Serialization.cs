/*
 * Saves and restores the camera's settings in two forms: as named child XML elements, and as a
 * binary stream in a fixed order. Each method first runs the base Entity version, so the base data
 * comes before the camera's in either form. The XML reader matches children by name, so their
 * order does not matter. The binary pair only works if values are written and read in exactly the
 * same sequence.
 */
namespace Evnelin
{
    using System.Xml;
    using Microsoft.Xna.Framework;

    public partial class Camera
    {
        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            var document = element.OwnerDocument;
            
            XmlTransformer.AddElement(element, "Location", this.memberLocation);

            XmlTransformer.AddElement(element, "Scale", this.memberScale);

            XmlTransformer.AddElement(element, "RotationRadians", this.memberRotationRadians);

            XmlTransformer.AddElement(element, "Visible", this.memberVisible);

            XmlTransformer.AddElement(element, "PivotPoint", this.memberPivotPoint);

            XmlTransformer.AddElement(element, "ViewPort", this.memberViewPort);

            XmlTransformer.AddElement(element, "CustomViewPort", this.memberCustomViewPort);

            XmlTransformer.AddElement(element, "ClearColor", this.memberClearColor);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            var document = element.OwnerDocument;

            // Walks the direct children only. Text, comment and whitespace nodes fail the NodeType
            // test, and names not listed below are ignored, so a missing child leaves that field
            // at its current value.
            for (XmlNode elementNode = element.FirstChild; elementNode != null; elementNode = elementNode.NextSibling)
            {
                if (elementNode.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElement = (XmlElement)elementNode;
                    // Fields are assigned directly rather than through the properties, so this
                    // method does not raise the modified flag.
                    switch (elementNode.Name)
                    {
                        case "Location":
                            this.memberLocation = XmlTransformer.ReadElementVector2(childElement);
                            break;
                        case "Scale":
                            this.memberScale = XmlTransformer.ReadElementVector2(childElement);
                            break;
                        case "RotationRadians":
                            // The second arguments here and for Visible and CustomViewPort (0,
                            // true, false) match the constructor and field-initializer defaults.
                            this.memberRotationRadians = XmlTransformer.ReadElementFloat(childElement, 0);
                            break;
                        case "Visible":
                            this.memberVisible = XmlTransformer.ReadElementBoolean(childElement, true);
                            break;
                        case "PivotPoint":
                            this.memberPivotPoint = XmlTransformer.ReadElementVector2(childElement);
                            break;
                        case "ViewPort":
                            this.memberViewPort = XmlTransformer.ReadElementRectangle(childElement);
                            break;
                        case "CustomViewPort":
                            this.memberCustomViewPort = XmlTransformer.ReadElementBoolean(childElement, false);
                            break;
                        case "ClearColor":
                            this.memberClearColor = XmlTransformer.ReadElementColor(childElement);
                            break;
                    }
                }
            }
        }

        public override string ToString()
        {
            // A newly constructed camera gives "Camera: [Untitled]".
            return "Camera: " + this.memberName;
        }

        public override void BinarySerialize(System.IO.BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            // This order is the stream layout: ClearColor, Location, PivotPoint, RotationRadians,
            // Scale, Visible, CustomViewPort, ViewPort. BinaryDeserialize reads the same sequence,
            // so a change to one must be mirrored in the other, or every later value is misread.
            writer.Write(this.ClearColor);

            writer.Write(this.Location);

            writer.Write(this.PivotPoint);

            writer.Write(this.RotationRadians);

            writer.Write(this.Scale);

            writer.Write(this.Visible);

            writer.Write(this.CustomViewPort);

            writer.Write(this.ViewPort);
        }

        public override void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            base.BinaryDeserialize(reader);

            // Assigning through the properties raises the modified flag for Location, Scale,
            // RotationRadians, ViewPort and a changed PivotPoint, so the next GetMatrix rebuilds
            // both matrices.
            this.ClearColor = reader.ReadColor();

            this.Location = reader.ReadVector2();

            this.PivotPoint = reader.ReadVector2();

            this.RotationRadians = reader.ReadSingle();

            this.Scale = reader.ReadVector2();

            this.Visible = reader.ReadBoolean();

            this.CustomViewPort = reader.ReadBoolean();

            this.ViewPort = reader.ReadRectangle();
        }
    }
}
