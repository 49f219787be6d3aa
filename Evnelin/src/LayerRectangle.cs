#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Microsoft.Xna.Framework;




#endregion

namespace Evnelin
{
	/// <summary>
	/// Defines a LayerRectangle instance inside a layer
	/// </summary>
	[Serializable]
	public class LayerRectangle : LayerPrimitive
	{
		/// <summary>
		/// Initializes a new layer rectangle instance
		/// </summary>
		public LayerRectangle()
		{
			memberName = "Rectangle";
		}

		/// <summary>
		/// Initializes a new layer rectangle instance
		/// </summary>
		/// <param name="from">The from value.</param>
		/// <param name="to">The to value.</param>
		public LayerRectangle(Vector2 from, Vector2 to)
		{
			memberFrom = from;
			memberTo = to;
			memberName = "Rectangle";
		}

		/// <summary>
		/// Initializes a new layer rectangle instance
		/// </summary>
		/// <param name="rectangle">The rectangle bounds.</param>
		public LayerRectangle(RectangleF rectangle)
		{
			Rectangle = rectangle;
			memberName = "Rectangle";
		}

		/// <summary>
		/// Gets or sets the starting point of the rectangle
		/// </summary>
		/// <value>The starting point.</value>
		[Description("The first point of the rectangle. The starting point.")]
		[DisplayName("From")]
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(typeof(Vector2), "0,0")]
		public Vector2 From
		{
			get { return memberFrom; }
			set
			{
				memberFrom = value;
				requiresRectUpdate = true;
			}
		}

		/// <summary>
		/// Gets or sets the ending point of the rectangle
		/// </summary>
		/// <value>The ending point.</value>
		[Category("Appearance")]
		[DefaultValue(typeof(Vector2), "0,0")]
		[Browsable(true)]
		[Description("The second point of the rectangle. The ending point.")]
		[DisplayName("To")]
		public Vector2 To
		{
			get { return memberTo; }
			set
			{
				memberTo = value;
				requiresRectUpdate = true;
			}
		}
		
		/// <summary>
		/// Gets the size of the rectangle
		/// </summary>
		/// <value>The size of the rectangle.</value>
		[Browsable(false)]
		public Size Size
		{
			get
			{
				RectangleF rect = Rectangle;
				return new Size((int)rect.Width, (int)rect.Height);
			}
		}

		/// <summary>
		/// Gets or sets the area of the rectangle
		/// </summary>
		/// <value>The bound rectangle.</value>
		[Category("Appearance")]
		[DefaultValue(typeof(RectangleF), "0,0,0,0")]
		[Browsable(true)]
		[DisplayName("Rectangle")]
		[Description("The rectangular area of the rectangle.")]
		public RectangleF Rectangle
		{
			// The cached rectangle is rebuilt only when From or To changed through their setters;
			// writing memberFrom or memberTo directly leaves a stale cache.
			get
			{
				if (requiresRectUpdate)
				{
					Vector2 from = memberFrom;
					Vector2 to = memberTo;

					// Swapping corners gives a non-negative width and height; for From (10,2) and
					// To (4,8) the result is X 4, Y 2, width 6, height 6.
					if (to.X < from.X)
					{
						from.X = to.X;
						// memberFrom still holds the unswapped value, so it supplies the larger
						// coordinate after from.X was overwritten.
						to.X = memberFrom.X;
					}

					if (to.Y < from.Y)
					{
						from.Y = to.Y;
						to.Y = memberFrom.Y;
					}

					cachedRectangle = new RectangleF(
						from.X,
						from.Y,
						to.X - from.X,
						to.Y - from.Y);

					requiresRectUpdate = false;
				}

				return cachedRectangle;
			}

			// Setting the rectangle stores its corners as From and To, so a negative width or
			// height yields To before From.
			set
			{
				memberFrom = new Vector2(value.X, value.Y);
				memberTo = new Vector2(value.X + value.Width, value.Y + value.Height);
				// The value is cached as given, without the corner ordering the getter applies.
				cachedRectangle = value;
				requiresRectUpdate = false;
			}
		}

		/// <summary>
		/// Orders the points so that the starting point is the top left corner.
		/// </summary>
		public void Normalize()
		{
			// Unlike the Rectangle getter, this rewrites the stored points themselves, and it
			// leaves the cache flag untouched because the bounds do not change.
			Vector2 from = memberFrom;
			Vector2 to = memberTo;

			if (to.X < from.X)
			{
				from.X = to.X;
				to.X = memberFrom.X;
			}

			if (to.Y < from.Y)
			{
				from.Y = to.Y;
				to.Y = memberFrom.Y;
			}

			memberFrom = from;
			memberTo = to;
		}

		/// <summary>
		/// Creates a new instance of <see cref="LayerRectangle"/>. 
		/// </summary>
		/// <param name="from">The from.</param>
		/// <param name="to">To.</param>
		/// <returns>The generated primitive instance.</returns>
		public static LayerRectangle Create(Vector2 from, Vector2 to)
		{
			// The initializer writes the fields directly; this works because requiresRectUpdate
			// starts true on a new instance.
			return new LayerRectangle { memberFrom = from, memberTo = to };
		}

		/// <summary>
		/// Creates a new instance of <see cref="LayerRectangle"/>.
		/// </summary>
		/// <param name="rectangle">The rectangle bounds.</param>
		/// <returns>The generated primitive instance.</returns>
		public static LayerRectangle Create(RectangleF rectangle)
		{
			return new LayerRectangle { Rectangle = rectangle };
		}

		/// <summary>
		/// Draws the LayerRectangle object
		/// </summary>
		/// <param name="state">State of all drawing.</param>
		/// <param name="camera">Camera viewing this object.</param>
		public override void Draw(UpdateState state, Camera camera)
		{
			// Drawing uses the raw points rather than the normalized rectangle, so reversed points
			// produce a negative width or height here.
			Vector2 transform1 = camera.TransformVector2(memberFrom);
			Vector2 transform2 = camera.TransformVector2(memberTo);
			RectangleF rect = new RectangleF(transform1.X, transform1.Y, transform2.X - transform1.X, transform2.Y - transform1.Y);
			state.Renderer.DrawRectangle(rect, Microsoft.Xna.Framework.Color.Cyan);
		}

		/// <summary>
		/// Creates a copy of this LayerRectangle object
		/// </summary>
		/// <returns>The new instance of LayerRectangle.</returns>
		public override LayerPrimitive Copy()
		{
			LayerRectangle rect = new LayerRectangle(memberFrom, memberTo);
			// Attributes and tag are assigned, not cloned, so the copy shares any reference-type
			// values with this instance.
			rect.memberAttributes = memberAttributes;
			rect.memberTag = memberTag;
			return rect;
		}

		/// <summary>
		/// Determines if this LayerRectangle object interescts with the <see cref="LayerPrimitive"/> passed.
		/// </summary>
		/// <param name="primitive">The primitive to test.</param>
		/// <returns>The true if the layer primitive interescts with this layer rectangle; otherwise false.</returns>
		public override bool Intersects(LayerPrimitive primitive)
		{
			if (primitive is LayerLine)
			{
				LayerLine line = (LayerLine)primitive;
				RectangleF rect = Rectangle;

				// The bounding-box test rejects lines that are clearly apart before the edge tests
				// run.
				if (rect.Intersects(line.Rectangle))
				{
					// An endpoint inside the rectangle means intersection even when the line
					// crosses no edge.
					if (rect.Contains(line.memberTo) ||
						rect.Contains(line.memberFrom))
						return true;
					else
					{
						// The four edges are tested in turn (top, left, right, bottom); the first
						// hit ends the search.
						Vector2? value = Mathematics.IntersectLines(line.memberFrom, line.memberTo, new Vector2(rect.X, rect.Y), new Vector2(rect.X + rect.Width, rect.Y));
						if (value == null)
						{
							value = Mathematics.IntersectLines(line.memberFrom, line.memberTo, new Vector2(rect.X, rect.Y), new Vector2(rect.X, rect.Y + rect.Height));
							if (value == null)
							{
								value = Mathematics.IntersectLines(line.memberFrom, line.memberTo, new Vector2(rect.X + rect.Width, rect.Y), new Vector2(rect.X + rect.Width, rect.Y + rect.Height));
								if (value == null)
								{
									value = Mathematics.IntersectLines(line.memberFrom, line.memberTo, new Vector2(rect.X, rect.Y + rect.Height), new Vector2(rect.X + rect.Width, rect.Y + rect.Height));
									if (value == null)
									return false;
								}
							}
						}

						return true;
					}
				}
			}
			else if (primitive is LayerRectangle)
			{
				LayerRectangle rectangle = (LayerRectangle)primitive;
				return Rectangle.Intersects(rectangle.Rectangle);
			}
			else if (primitive is LayerCircle)
			{
				LayerCircle circle = (LayerCircle)primitive;
				return Mathematics.IntersectRectangleCircle(Rectangle, circle.memberLocation, circle.memberRadius);
			}

			// Any primitive type not listed above, including a line whose bounds miss this
			// rectangle, counts as not intersecting.
			return false;
		}

		/// <summary>
		/// Determines if this layer rectangle intersects another layer rectangle
		/// </summary>
		/// <param name="rectangle">The rectangle to check against.</param>
		/// <returns>True if this rectangle intersects the passed layer rectangle; otherwise false.</returns>
		public bool Intersects(LayerRectangle rectangle)
		{
			return Rectangle.Intersects(rectangle.Rectangle);
		}

		/// <summary>
		/// Determines if this layer rectangle intersects a rectangle
		/// </summary>
		/// <param name="rectangle">The rectangle to check against.</param>
		/// <returns>True if this rectangle intersects the passed rectangle; otherwise false.</returns>
		public bool Intersects(RectangleF rectangle)
		{
			return Rectangle.Intersects(rectangle);
		}

		/// <summary>
		/// Determines if this rectangle contains the point specified
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <returns>True if this rectangle contains the point; otherwise false.</returns>
		public bool Contains(Vector2 point)
		{
			bool returnValue;
			// This uses the ref/out Contains overload instead of a returning call.
			Rectangle.Contains(ref point, out returnValue);
			return returnValue;
		}

		/// <summary>
		/// Writes the layer rectangle xml element
		/// </summary>
		/// <param name="element">The element to write to.</param>
		public override void WriteXml(System.Xml.XmlElement element)
		{
			base.WriteXml(element);
			System.Xml.XmlDocument doc = element.OwnerDocument;

			// Element names "From" and "To" must match the cases read back in ReadXml.
			XmlTransformer.AddElement(element, "From", memberFrom);
			XmlTransformer.AddElement(element, "To", memberTo);
		}

		/// <summary>
		/// Reads the layer rectangle xml element
		/// </summary>
		/// <param name="element">The element to read from.</param>
		public override void ReadXml(System.Xml.XmlElement element)
		{
			base.ReadXml(element);
			System.Xml.XmlDocument doc = element.OwnerDocument;

			for (System.Xml.XmlNode node = element.FirstChild; node != null;
				node = node.NextSibling)
			{
				if (node.NodeType == System.Xml.XmlNodeType.Element)
				{
					System.Xml.XmlElement nodeElement = (System.Xml.XmlElement)node;

					switch (node.Name)
					{
						// Assigning through the properties marks the cached rectangle for
						// rebuilding.
						case "From": From = XmlTransformer.ReadElementVector2(nodeElement); break;
						case "To": To = XmlTransformer.ReadElementVector2(nodeElement); break;
					}
				}
			}
		}

		/// <summary>
		/// Performs a c# binary serialization
		/// </summary>
		/// <param name="writer">The writer to serialize to.</param>
		public override void BinarySerialize(BinaryWriter writer)
		{
			// The base class data is written first; BinaryDeserialize must read in this same
			// order.
			base.BinarySerialize(writer);

			writer.Write(From);
			writer.Write(To);
		}

		/// <summary>
		/// Performs a c# binary deserialization
		/// </summary>
		/// <param name="reader">The reader to deserialize from.</param>
		public override void BinaryDeserialize(BinaryReader reader)
		{
			base.BinaryDeserialize(reader);

			// Reading through the properties marks the cached rectangle for rebuilding.
			From = reader.ReadVector2();
			To = reader.ReadVector2();
		}

		/// <summary>
		/// The starting point of the rectangle.
		/// </summary>
		internal Vector2 memberFrom;

		/// <summary>
		/// The ending point of the rectangle.
		/// </summary>
		internal Vector2 memberTo;

		/// <summary>
		/// Holds the cached rectangle from the points
		/// </summary>
		private RectangleF cachedRectangle;

		/// <summary>
		/// Determines if the rectangle needs to be updated
		/// </summary>
		private bool requiresRectUpdate = true;
	}
}
