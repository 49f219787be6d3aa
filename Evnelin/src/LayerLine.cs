using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;

namespace Evnelin
{
    /// <summary>
    /// A line segment primitive between From and To, with a cached axis-aligned bounding rectangle
    /// that is rebuilt lazily after either endpoint changes.
    /// </summary>
    [Serializable]
    public class LayerLine : LayerPrimitive
    {
        internal Vector2 memberFrom;

		[Category("Appearance")]
		[DisplayName("From")]
		[Description("The first point of the line. The starting point.")]
		[DefaultValue(typeof(Vector2), "0,0")]
		[Browsable(true)]
		public Vector2 From
		{
			get { return this.memberFrom; }
			set
			{
				this.memberFrom = value;
				// Marks the cached bounds stale so the next Rectangle read rebuilds them; writing
				// memberFrom directly skips this.
				this.requiresRectUpdate = true;
			}
		}
        internal Vector2 memberTo;

		[DisplayName("To")]
		[Category("Appearance")]
		[Browsable(true)]
		[Description("The second point of the line. The ending point.")]
		[DefaultValue(typeof(Vector2), "0,0")]
		public Vector2 To
		{
			get { return this.memberTo; }
			set
			{
				this.memberTo = value;
				this.requiresRectUpdate = true;
			}
		}

		[Browsable(false)]
		public Size Size
		{
			get
			{
				RectangleF rect = this.Rectangle;
				return new Size((int)(rect.Width), (int)(rect.Height));
			}
		}

		[Browsable(false)]
		public RectangleF Rectangle
		{
			get
			{
				if (this.requiresRectUpdate)	// if the rectangle is marked for update, update it
				{
					Vector2 posone = this.memberFrom;		// i'll need these values to change around
					Vector2 postwo = this.memberTo;


					if (postwo.X < posone.X)				// if to.x < from.x
					{
						posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
						postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
					}
					if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
					{
						posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
						postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
					}											// i hope this make sense

					// Width and height are never negative here, e.g. From (5,2) and To (1,8) give
					// X=1, Y=2, Width=4, Height=6.
					this.cachedRectangle = new RectangleF(posone.X, posone.Y, (postwo.X - posone.X), (postwo.Y - posone.Y));
																// as a minimal rectangle is [from.x .. to.x] = [to.x .. from.x] and [from.y .. to.y] = [to.y .. from.y]
																// the width and height are NEVER negative. so, problems such as "IntersectLines(from, to, rec.pos, rec.pos+rec.size)"
					this.requiresRectUpdate = false;			// won't occur.
				}

				return this.cachedRectangle;
			}
		}
        /// <summary>
        /// Only valid while requiresRectUpdate is false; Create, the two-argument constructor and
        /// Normalize write the fields without clearing it, and start from true.
        /// </summary>
        private RectangleF cachedRectangle;
		private Boolean requiresRectUpdate = true;

		/// <summary>
		/// Reorders the endpoints so From holds the smaller X and Y and To the larger, axis by
		/// axis; a line from (0,4) to (4,0) becomes (0,0) to (4,4), so the slope can flip.
		/// </summary>
		public void Normalize()
		{
			Vector2 posone = this.memberFrom;		// i'll need these values to change around
			Vector2 postwo = this.memberTo;


			if (postwo.X < posone.X)				// if to.x < from.x
			{
				posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
				postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
			}
			if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
			{
				posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
				postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
			}											// i hope this make sense

			// Assigns the fields rather than the properties, so the cached rectangle is not marked
			// for rebuild.
			this.memberFrom=posone;
			this.memberTo=postwo;
		}

        /// <summary>
        /// Sets the fields directly, leaving the name at the default constructor's "Line".
        /// </summary>
        public static LayerLine Create(Vector2 from, Vector2 to)
        {
			LayerLine line = new LayerLine();
            line.memberFrom = from;
			line.memberTo = to;
			return line;
		}

        public LayerLine()
        {
			this.memberName = "Line";
        }

		public LayerLine(Vector2 from, Vector2 to)
        {
			this.memberFrom = from;
			this.memberTo = to;
			this.memberName = "Line";
        }
		
		public override void Draw(UpdateState state, Camera camera)
		{
			state.Renderer.DrawLine(camera.TransformVector2(this.memberFrom), camera.TransformVector2(this.memberTo), Color.Cyan);
		}

		public override LayerPrimitive Copy()
        {
            LayerLine line = new LayerLine(this.memberFrom, this.memberTo);
			// Attributes and tag are assigned, not rebuilt, so a reference-type value would be
			// shared with the copy.
			line.memberAttributes = this.memberAttributes;
			line.memberTag = this.memberTag;
			return line;
        }

		public override bool Intersects(LayerPrimitive primitive)
		{
			LayerLine line = primitive as LayerLine;
			if (line != null)
				return this.IntersectPoint(line).HasValue;

			LayerRectangle rectangle = primitive as LayerRectangle;
			if (rectangle != null)
			{
				RectangleF rect = rectangle.Rectangle;
				// The bounding boxes must overlap first; after that an endpoint inside the
				// rectangle is enough, otherwise each of the four edges is tested in turn.
				if (rect.Intersects(this.Rectangle))
				{
					if (rect.Contains(this.memberTo) || rect.Contains(this.memberFrom))
						return true;
					if (!Mathematics.IntersectLines(
						this.memberFrom, this.memberTo,
						new Vector2(rect.X, rect.Y), new Vector2(rect.X + rect.Width, rect.Y)).HasValue)
					{
						if (!Mathematics.IntersectLines(
							this.memberFrom, this.memberTo,
							new Vector2(rect.X, rect.Y), new Vector2(rect.X, rect.Y + rect.Height)).HasValue)
						{
							if (!Mathematics.IntersectLines(
								this.memberFrom, this.memberTo,
								new Vector2(rect.X + rect.Width, rect.Y), new Vector2(rect.X + rect.Width, rect.Y + rect.Height)).HasValue)
							{
								if (!Mathematics.IntersectLines(
									this.memberFrom, this.memberTo,
									new Vector2(rect.X, rect.Y + rect.Height), new Vector2(rect.X + rect.Width, rect.Y + rect.Height)).HasValue)
								{
									return false;
								}
							}
						}
					}
					return true;
				}
			}

			LayerCircle circle = primitive as LayerCircle;
			if (circle != null)
			{
				return Mathematics.IntersectCircleLine(circle.memberLocation, circle.memberRadius, this.memberFrom, this.memberTo);
			}

			return false;
		}

		public Vector2? IntersectPoint(LayerLine otherLine)
		{
			// The bounding-box test is a cheap reject before the exact line intersection.
			if (otherLine.Rectangle.Intersects(this.Rectangle))
				return Mathematics.IntersectLines(this.memberFrom, this.memberTo, otherLine.memberFrom, otherLine.memberTo);

			return null;
		}

		/// <summary>
		/// Returns lines with any endpoint closer than the radius to either endpoint of this one,
		/// this line included if it is on the layer; returns null, not an empty list, when nothing
		/// matches.
		/// </summary>
		public List<LayerLine> GetLinesCloseToThis(Layer onLayer, float withinRadialDistance)
        {
            List<LayerLine> lines = null;
            for (int i = 0; i < onLayer.memberPrimitives.Count; ++i)
            {
                if (onLayer.memberPrimitives[i] is LayerLine)
                {
                    LayerLine line = onLayer.memberPrimitives[i] as LayerLine;
                    if (Mathematics.Distance(line.memberFrom, this.memberFrom) < withinRadialDistance ||
                        Mathematics.Distance(line.memberFrom, this.memberTo) < withinRadialDistance ||
                        Mathematics.Distance(line.memberTo, this.memberFrom) < withinRadialDistance ||
                        Mathematics.Distance(line.memberTo, this.memberTo) < withinRadialDistance)
                    {
                        if (lines == null)
                            lines = new List<LayerLine> { line };
                        else
                            lines.Add(line);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Checks to see if a Y exists at a certain X on this linear path.
        /// </summary>
        public Vector2 WalkLineY(float x)
        {
			Vector2 posone = this.memberFrom;		// i'll need these values to change around
			Vector2 postwo = this.memberTo;

			if (postwo.X < posone.X)				// if to.x < from.x
			{
				posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
				postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
			}
			if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
			{
				posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
				postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
			}											// i hope this make sense


			// Both axes are sorted independently, so the slope is taken from the endpoints as
			// given; a line that falls as X grows has a negative slope.
			float numerator = this.memberTo.Y - this.memberFrom.Y;
			float denominator = this.memberTo.X - this.memberFrom.X;

			// A vertical line (zero width) has no slope, so the lower Y is returned instead of
			// dividing by zero.
			if (denominator != 0)
			{
				float slope = numerator / denominator;

				// Given a span (0,0)-(4,2), x=2 gives slope 0.5 and Y=1. X is not clamped;
				// check IsWalkLineYInBounds first.
				return new Vector2(x, this.memberFrom.Y + (slope * (x - this.memberFrom.X)));
			}
			else
			{
				return new Vector2(x, posone.Y);
			}
        }

		/// <summary>
		/// Checks to see if a Y exists at a certain X on this linear path.
		/// </summary>
		public Boolean IsWalkLineYInBounds(float x)
		{
			Vector2 posone = this.memberFrom;		// i'll need these values to change around
			Vector2 postwo = this.memberTo;

			if (postwo.X < posone.X)				// if to.x < from.x
			{
				posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
				postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
			}
			if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
			{
				posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
				postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
			}											// i hope this make sense


			// Inclusive on both ends, so an endpoint's X counts as in bounds.
			return (x >= posone.X && x <= postwo.X);
        }

		/// <summary>
		/// Checks to see if a X exists at a certain Y on this linear path.
		/// </summary>
		public Vector2 WalkLineX(float y)
		{
			Vector2 posone = this.memberFrom;		// i'll need these values to change around
			Vector2 postwo = this.memberTo;

			if (postwo.X < posone.X)				// if to.x < from.x
			{
				posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
				postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
			}
			if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
			{
				posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
				postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
			}											// i hope this make sense


			// The slope is taken from the endpoints as given, as in WalkLineY.
			float numerator = this.memberTo.Y - this.memberFrom.Y;
			float denominator = this.memberTo.X - this.memberFrom.X;

			// A horizontal line (zero height) returns the smaller X rather than dividing by zero.
			if (numerator != 0)
			{
				float slope = denominator / numerator;

				// Inverse slope, dx per dy, e.g. a span (0,0)-(4,2) at y=1 gives X=2.
				return new Vector2(this.memberFrom.X + (slope * (y - this.memberFrom.Y)), y);
			}
			else
			{
				return new Vector2(posone.X, y);
			}
		}

		/// <summary>
		/// Checks to see if a X exists at a certain Y on this linear path.
		/// </summary>
		public Boolean IsWalkLineXInBounds(float y)
		{
			Vector2 posone = this.memberFrom;		// i'll need these values to change around
			Vector2 postwo = this.memberTo;

			if (postwo.X < posone.X)				// if to.x < from.x
			{
				posone.X = postwo.X;				// posone.x takes to.x, whereas postwo.x becomes
				postwo.X = this.memberFrom.X;	// the value that is minimally expected ([from.x .. to.x] = [to.x .. from.x])
			}
			if (postwo.Y < posone.Y)				// to.y is less than from.y (to.y is smaller than what it should be, if it were bigger)
			{
				posone.Y = postwo.Y;				// posone.y takes to.y, but postwo.y becomes from.y
				postwo.Y = this.memberFrom.Y;	// therefore, it'll be [from.y .. to.y] = [to.y .. from.y], if it were [from.y .. to.y] originally
			}											// i hope this make sense


			return (y >= posone.Y && y <= postwo.Y);
        }

        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            XmlDocument document = element.OwnerDocument;

            XmlTransformer.AddElement(element, "From", this.memberFrom);
            XmlTransformer.AddElement(element, "To", this.memberTo);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            XmlDocument document = element.OwnerDocument;

            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement child = node as XmlElement;
                    switch (node.Name)
                    {
                        case "From":
                            this.memberFrom = XmlTransformer.ReadElementVector2(child);
                            break;
                        case "To":
                            this.memberTo = XmlTransformer.ReadElementVector2(child);
                            break;
                    }
                }
        }

        /// <summary>
        /// Writes the base data, then From and To; BinaryDeserialize must read in the same order.
        /// </summary>
        public override void BinarySerialize(BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            writer.Write(this.From);
            writer.Write(this.To);
        }
        public override void BinaryDeserialize(BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            // Goes through the setters so the cached rectangle is rebuilt after loading.
            this.From = reader.ReadVector2();
            this.To = reader.ReadVector2();
        }
    }
}
