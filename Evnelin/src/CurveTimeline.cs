/*
 * Keeps an editable curve of whole-number time/value keys on a timeline of TimeMilliseconds
 * length, using an XNA Curve underneath. Sort keeps the keys in time order and recomputes their
 * tangents: smooth in Cubic mode, linear in the other mode. AddPoint, the Mode setter and both
 * loaders end in Sort, so evaluation sees ordered keys with tangents set. Positions and values are
 * truncated to int when read back, enumerated or saved, and tangents are never saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Collections;

namespace Evnelin
{
	public class CurveTimeline : IXmlTransform, IBinarySerializable, IEnumerable<KeyValuePair<int, int>>
	{
		internal Curve curve = new Curve();
		private int memberTimeMilliseconds = 100;
		private CurveTimelineMode memberMode = CurveTimelineMode.Cubic;

		public CurveTimeline()
		{
			Clear();
		}

		#region Public Properties
		/// <summary>
		/// Drops keys past the new end, then adds an end key carrying the last remaining key's
		/// value. For keys at 0, 50 and 100, setting 80 removes 100 and adds a key at 80 with the
		/// value at 50. The setter needs at least one key at or before the new end.
		/// </summary>
		[Category("Appearance")]
		[DisplayName("TimeMilliseconds")]
		[Description("Gets or sets the number of milliseconds the curve runs for")]
		[Browsable(true)]
		[DefaultValue(100)]
		public int TimeMilliseconds
		{
			get
			{
				return memberTimeMilliseconds;
			}
			set
			{
				memberTimeMilliseconds = value;

				// Enumerates a snapshot array so keys can be removed from the live collection
				// inside the loop.
				foreach (var key in curve.Keys.ToArray())
				{
					if (key.Position > value)
					{
						curve.Keys.Remove(key);
					}
				}

				var lastPoint = curve.Keys[curve.Keys.Count - 1];
				if (lastPoint.Position != value)
				{
					// The last value is cast back to the whole number AddPoint takes.
					AddPoint(value, (int)lastPoint.Value);
				}
			}
		}

		/// <summary>
		/// Sort is called so the tangents are rebuilt for the new mode.
		/// </summary>
		[Category("Appearance")]
		[DisplayName("Mode")]
		[Description("The curve timeline interpolation mode.")]
		[Browsable(true)]
		[DefaultValue(CurveTimelineMode.Cubic)]
		public CurveTimelineMode Mode
		{
			get { return memberMode; }
			set
			{
				memberMode = value;
				Sort();
			}
		}

		/// <summary>
		/// Starts from 0, so a curve whose values are all negative reports 0.
		/// </summary>
		[Browsable(false)]
		public int Maximum
		{
			get
			{
				int max = 0;
				foreach (var key in curve.Keys)
				{
					max = (int)Math.Max(key.Value, max);
				}

				return max;
			}
		}
		#endregion

        /// <summary>
        /// Returns null without changes when a key already sits at that time. Otherwise it returns
        /// the new key after re-sorting.
        /// </summary>
        public CurveKey AddPoint(int time, int value)
        {
            if (!curve.Keys.Any(k => k.Position == time))
            {
                var key = new CurveKey(time, value);
                curve.Keys.Add(key);
                Sort();
                return key;
            }
            return null;
        }

		public bool RemovePoint(int time)
		{
			bool found = false;
			foreach (var key in curve.Keys)
			{
				// Breaks right after removing so the enumeration does not continue over the
				// changed collection.
				if ((int)key.Position == time)
				{
					curve.Keys.Remove(key);
					found = true;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// The index is a position in the time-sorted key list, not a time.
		/// </summary>
		public void EditPoint(int index, int value)
		{
			var point = curve.Keys[index];
			point.Value = value;
		}

		public int Evaluate(int time)
		{
			return (int)curve.Evaluate(time);
		}

        /// <summary>
        /// Truncates the curve value, then clamps it to 0..max. With max 100, 130.7 becomes 100 and
        /// -3.2 becomes 0.
        /// </summary>
        public int Evaluate(int time, int max)
        {
            var value = (int)curve.Evaluate(time);
            if (value < 0)
            {
                value = 0;
            }
            if (value > max)
            {
                value = max;
            }
            return value;
        }

		public void Sort()
		{
			// Sorts a copy and re-adds the keys in order, because the key collection is rebuilt
			// rather than sorted in place.
			var sortedPoints = new List<CurveKey>(curve.Keys.ToArray());
			sortedPoints.Sort((a, b) => { return a.Position.CompareTo(b.Position); });

			curve.Keys.Clear();
			foreach(var point in sortedPoints)
			{
				curve.Keys.Add(point);
			}

			if (memberMode == CurveTimelineMode.Cubic)
			{
				curve.ComputeTangents(CurveTangent.Smooth);
			}
			else
			{
				curve.ComputeTangents(CurveTangent.Linear);
			}
		}

		#region Clear

		public void Clear()
		{
			curve.Keys.Clear();
			AddPoint(0, 0);
			AddPoint(memberTimeMilliseconds, 0);
		}

        /// <summary>
        /// TimeMilliseconds is set before the keys are cleared, because its setter reads the last
        /// existing key.
        /// </summary>
        public void Clear(int time, int value)
        {
            TimeMilliseconds = time;
            curve.Keys.Clear();
            AddPoint(0, value);
            AddPoint(memberTimeMilliseconds, value);
        }
		#endregion

		/// <summary>
		/// Fields are copied directly, not through the setters, to avoid trimming side effects.
		/// Each key is rebuilt with its tangents and continuity, so the copy shares no CurveKey
		/// objects with this one.
		/// </summary>
		public CurveTimeline Copy()
		{
			var copy = new CurveTimeline();
			copy.memberMode = this.memberMode;
			copy.memberTimeMilliseconds = this.memberTimeMilliseconds;
			copy.curve.PostLoop = this.curve.PostLoop;
			copy.curve.PreLoop = this.curve.PreLoop;

			copy.curve.Keys.Clear();
			for (int i = 0; i < this.curve.Keys.Count; i++)
			{
				var key = this.curve.Keys[i];
				copy.curve.Keys.Add(new CurveKey(key.Position, key.Value, key.TangentIn, key.TangentOut, key.Continuity));
			}

			return copy;
		}

		#region IBinarySerializable Members

		/// <summary>
		/// The layout is: time, mode, key count, then one (position, value) pair of Int32 values
		/// per key. BinaryDeserialize reads in the same order.
		/// </summary>
		public void BinarySerialize(BinaryWriter writer)
		{
			writer.Write(memberTimeMilliseconds);
			writer.Write((int)memberMode);

			// points
			writer.Write(curve.Keys.Count);
			foreach (var point in curve.Keys)
			{
				writer.Write((int)point.Position);
				writer.Write((int)point.Value);
			}
		}

		public void BinaryDeserialize(BinaryReader reader)
		{
			memberTimeMilliseconds = reader.ReadInt32();
			memberMode = (CurveTimelineMode)reader.ReadInt32();

			curve.Keys.Clear();

			var pointCount = reader.ReadInt32();
			for (int i = 0; i < pointCount; i++)
			{
				int time = reader.ReadInt32();
				int value = reader.ReadInt32();

				curve.Keys.Add(new CurveKey(time, value));
			}

			// Sorts once after all keys are read, as ReadXml does, so tangents are set.
			Sort();
		}

		#endregion

		#region IXmlTransform Members

		public virtual void WriteXml(XmlElement element)
		{
			XmlDocument doc = element.OwnerDocument;

			XmlTransformer.AddElement(element, "TimeMilliseconds", memberTimeMilliseconds);
			XmlTransformer.AddElement(element, "Mode", memberMode);

			{
				XmlElement points = XmlTransformer.AddElement(element, "Keys");
				foreach (var point in curve.Keys)
				{
					XmlElement pointElement = XmlTransformer.AddElement(points, "Key");
					pointElement.SetAttribute("Time", ((int)point.Position).ToString());
					pointElement.SetAttribute("Value", ((int)point.Value).ToString());
				}
			}
		}

		/// <summary>
		/// TimeMilliseconds and Mode go through their setters, which trim and sort whatever keys
		/// exist at that point. A later Keys element then replaces all keys, and the final Sort
		/// orders them and sets their tangents.
		/// </summary>
		public virtual void ReadXml(XmlElement element)
		{
			XmlDocument doc = element.OwnerDocument;

			foreach (XmlNode node in element)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlElement child = (XmlElement)node;

					switch (node.Name)
					{
						case "TimeMilliseconds":
							TimeMilliseconds = XmlTransformer.ReadElementInt32(child, 0);
							break;
						case "Mode":
							Mode = XmlTransformer.ReadElementEnum<CurveTimelineMode>(child);
							break;
						case "Keys":
							curve.Keys.Clear();

							foreach (XmlNode keyNode in child.ChildNodes)
							{
								if (keyNode.Name == "Key")
								{
									var keyElement = (XmlElement)keyNode;
									int time = int.Parse(keyElement.GetAttribute("Time"));
									int value = int.Parse(keyElement.GetAttribute("Value"));

									var key = new CurveKey(time, value);
									curve.Keys.Add(key);
								}
							}
							break;
					}
				}
			}

			Sort();
		}

		#endregion

		#region IEnumerable<KeyValuePair<int, int>> Members

		/// <summary>
		/// Yields keys in their current sorted order as truncated (time, value) pairs.
		/// </summary>
		public IEnumerator<KeyValuePair<int, int>> GetEnumerator()
		{
			foreach (var key in curve.Keys)
			{
				yield return new KeyValuePair<int, int>((int)key.Position, (int)key.Value);
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			throw (new NotImplementedException("Not Supported. Use the generic method instead."));
		}

		#endregion

        public override string ToString()
        {
            return string.Format("Curve: {0} keys", curve.Keys.Count);
        }
    }
}
