/*
 * Defines a circle primitive with a location and a radius. It draws itself as a ring of cyan line
 * segments around the camera-transformed centre. Intersection tests branch on the other
 * primitive's runtime type: circle, line or rectangle. The state is saved to XML and to binary
 * after the base entity's own data. A bounding rectangle is computed only when it is needed and
 * then cached, and the Location and Radius setters mark that cache stale.
 */
#region References

using System;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using System.ComponentModel;
using System.IO;

#endregion

namespace Evnelin
{
    [Serializable]
    public class LayerCircle : LayerPrimitive
    {
        internal Vector2 memberLocation;
        internal float memberRadius;
        /// <summary>
        /// cachedRectangle is trusted only while requiresRectUpdate is false. Because the flag
        /// starts true, the first read of Rectangle always builds it.
        /// </summary>
        private RectangleF cachedRectangle;
        private bool requiresRectUpdate = true;

        public LayerCircle()
        {
            memberName = "Circle";
        }

        /// <summary>
        /// This constructor writes the fields directly rather than through the setters. The initial
        /// true flag still makes the first Rectangle read compute the bounds.
        /// </summary>
        public LayerCircle(Vector2 location, float radius)
        {
            memberLocation = location;
            memberRadius = radius;
            memberName = "Circle";
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Browsable(true)]
        [Description("The location of the circle.")]
        [DisplayName("Location")]
        public Vector2 Location
        {
            get { return memberLocation; }
            set
            {
                memberLocation = value;
                requiresRectUpdate = true;
            }
        }

        [DisplayName("Radius")]
        [Category("Appearance")]
        [Browsable(true)]
        [Description("The radius of the circle")]
        [DefaultValue(0)]
        public float Radius
        {
            get { return memberRadius; }
            set
            {
                memberRadius = value;
                requiresRectUpdate = true;
            }
        }

        [Browsable(false)]
        public Size Size
        {
            get
            {
                RectangleF rect = this.Rectangle;
                // Width and height are truncated to whole numbers, so a radius of 2.75 gives a
                // width of 5.5, which becomes 5.
                return new Size((int)rect.Width, (int)rect.Height);
            }
        }
        
        [Browsable(false)]
        public RectangleF Rectangle
        {
            get
            {
                if (requiresRectUpdate)
                {
                    Vector2 loc = memberLocation;
                    // The bounds are the square that encloses the circle. For example, a location
                    // of (10,20) and a radius of 5 give a rectangle at (5,15) that is 10 wide and
                    // 10 high.
                    cachedRectangle = new RectangleF(loc.X - memberRadius, loc.Y - memberRadius, memberRadius * 2, memberRadius * 2);
                    requiresRectUpdate = false;
                }
                return cachedRectangle;
            }
        }

        public override void Draw(UpdateState state, Camera camera)
        {
            // The angle steps in 4-unit increments from 0 to 360. The loop runs 91 times, so the
            // last vertex lands on 360 and closes the ring back at the first point.
            int circleVertices = 90;

            bool hasLastVert = false;
            Vector2 lastVert = new Vector2();

            // Only the centre goes through the camera transform. The radius offsets are added
            // afterwards, after the camera transform.
            Vector2 translated = camera.TransformVector2(memberLocation);

            for (int i = 0; i < circleVertices + 1; i++)
            {
                float angle = ((360f / circleVertices) * i);
                float xPos = Mathematics.Cos(angle) * memberRadius;
                float yPos = Mathematics.Sin(angle) * memberRadius;

                Vector2 vert = new Vector2(xPos, yPos) + translated;

                // The first pass only records a vertex. Lines are drawn from the second pass
                // onward, which gives 90 segments in total.
                if (hasLastVert)
                {
                    state.Renderer.DrawLine(lastVert, vert, Color.Cyan);
                }

                lastVert = vert;
                hasLastVert = true;
            }
        }

        public static LayerCircle Create(Vector2 location, float radius)
        {
            // The fields are set directly, but the flag's initial true value still forces the
            // bounds to be computed on the first read.
            LayerCircle circle = new LayerCircle();
            circle.memberLocation = location;
            circle.memberRadius = radius;

            return circle;
        }

        public override LayerPrimitive Copy()
        {
            // The name is not copied from the source. The constructor sets it to "Circle".
            LayerCircle circle = new LayerCircle(memberLocation, memberRadius);
            circle.memberAttributes = memberAttributes;
            circle.memberTag = memberTag;
            return circle;
        }

        public override bool Intersects(LayerPrimitive primitive)
        {
            // Any primitive that is not a circle, a line or a rectangle, including null, makes the
            // method return false.
            LayerCircle circle = primitive as LayerCircle;

            if (circle != null)
            {
                return Mathematics.IntersectCircleCircle(memberLocation, memberRadius, circle.memberLocation, circle.memberRadius);
            }
            else
            {
                LayerLine line = primitive as LayerLine;

                if (line != null)
                {
                    return Mathematics.IntersectCircleLine(memberLocation, memberRadius, line.memberFrom, line.memberTo);
                }
                else
                {
                    LayerRectangle rect = primitive as LayerRectangle;

                    return (rect != null) && Mathematics.IntersectRectangleCircle(rect.Rectangle, memberLocation, memberRadius);
                }
            }
        }

        #region IXmlTransform Members

        public override void WriteXml(XmlElement element)
        {
            // The base entity's data is written first, then the Location and Radius child
            // elements.
            base.WriteXml(element);

            XmlDocument doc = element.OwnerDocument;

            XmlTransformer.AddElement(element, "Location", memberLocation);
            XmlTransformer.AddElement(element, "Radius", memberRadius);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);

            XmlDocument doc = element.OwnerDocument;
            
            // Children are matched by element name. Unknown elements are skipped, and a missing
            // Location or Radius leaves the current value in place.
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElement = node as XmlElement;

                    switch (node.Name)
                    {                        
                        case "Location":
                            memberLocation = XmlTransformer.ReadElementVector2(childElement);
                            break;
                        case "Radius":
                            memberRadius = XmlTransformer.ReadElementFloat(childElement, default(float));
                            break;
                    }
                }
            }
        }

        #endregion

        #region IBinarySerializable Members

        public override void BinarySerialize(BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            // The write order of base data, then Location, then Radius must match
            // BinaryDeserialize. That method goes through the setters, so the cached bounds are
            // marked stale.
            writer.Write(this.Location);
            writer.Write(this.Radius);
        }

        public override void BinaryDeserialize(BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            this.Location = reader.ReadVector2();
            this.Radius = reader.ReadSingle();
        }

        #endregion
    }
}
