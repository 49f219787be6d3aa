/*
 * Stores named groups of 2D vertices and round-trips them through one compact string. In that
 * string, groups are separated by '|', a name is joined to its points by '=', and coordinates are
 * separated by ';' in invariant culture. WriteXml and ReadXml wrap that string in a Groups
 * element. PointF is a plain pair of floats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;

namespace Evnelin
{
	[Serializable()]
	public struct PointF
	{
		private float memberX;
		private float memberY;

		public PointF(float x, float y)
		{
			memberX = x;
			memberY = y;
		}

		#region Properties
		public float X
		{
			get { return memberX; }
			set { memberX = value; }
		}

		public float Y
		{
			get { return memberY; }
			set { memberY = value; }
		}
		#endregion
	}

	/// <summary>
	/// Represents a set of Geometry groups.
	/// </summary>
	[Serializable()]
	public class GeometrySet : IXmlTransform
	{
		internal Dictionary<string, Vector2[]> memberGroups = new Dictionary<string, Vector2[]>();

		public GeometrySet()
		{
		}

		#region Properties
		/// <summary>
		/// Exposes the live dictionary itself, so changes made through it affect this set.
		/// </summary>
		public Dictionary<string, Vector2[]> Groups { get { return memberGroups; } }
		#endregion

		#region Indexer
		public Vector2[] this[string group]
		{
			// Throws for an unknown name; GetGroup returns null instead.
			get { return memberGroups[group]; }
			set { memberGroups[group] = value; }
		}
		#endregion

		public void SetGroup(string group, Vector2[] vertices)
		{
			memberGroups[group] = vertices;
		}

		public Vector2[] GetGroup(string group)
		{
			if (memberGroups.ContainsKey(group))
			{
				return memberGroups[group];
			}

			return null;
		}

		public bool Contains(string group)
		{
			return memberGroups.ContainsKey(group);
		}

		/// <summary>
		/// Returns a string containing all of the vertices in the geometry set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;
			int i;
			foreach (var geom in memberGroups)
			{
				if (geom.Value != null)
				{
					if (!first)
					{
						builder.Append("|");
					}

					builder.Append(geom.Key);
					builder.Append("=");

					for (i = 0; i < geom.Value.Length; i++)
					{
						if (i > 0)
						{
							builder.Append(";");
						}

						builder.Append(geom.Value[i].X.ToString(CultureInfo.InvariantCulture));
						builder.Append(";");
						builder.Append(geom.Value[i].Y.ToString(CultureInfo.InvariantCulture));
					}

					first = false;
				}
			}

			return builder.ToString();
		}

		public static GeometrySet FromString(string geometryString)
		{
			List<Vector2> points = new List<Vector2>();
			GeometrySet geometrySet = new GeometrySet();

			if (!string.IsNullOrEmpty(geometryString))
			{
				var groups = geometryString.Split('|');
				if (groups != null && groups.Length > 0)
				{
					foreach (var groupInfo in groups)
					{
						var parts = groupInfo.Split('=');
						// A segment that does not split into exactly two parts is ignored, so a
						// name that contains '=' is lost.
						if (parts.Length == 2)
						{
							var groupName = parts[0];
							var pointTokens = parts[1].Split(';');
							points.Clear();
							// "a=" or "a=5" yields a single token, so the group gets an empty
							// array.
							if (pointTokens != null && pointTokens.Length > 1)
							{
								for (int i = 0; i < pointTokens.Length; i += 2)
								{
									// A token that cannot be parsed becomes 0 instead of throwing.
									float x = Utility.TryParseInvariant(pointTokens[i], 0f);
									float y = Utility.TryParseInvariant(pointTokens[i + 1], 0f);
									points.Add(new Vector2(x, y));
								}
							}

							// ToArray takes a snapshot, so reusing the points list for the next
							// group is harmless. A repeated name overwrites the earlier group.
							geometrySet[groupName] = points.ToArray();
						}
					}
				}
			}

			return geometrySet;
		}

        public string Serialize()
        {
            return ToString();
        }

        /// <summary>
        /// Replaces the whole dictionary, so groups absent from the string are dropped.
        /// </summary>
        public void Deserialize(string geometrySet)
        {
            var parsed = GeometrySet.FromString(geometrySet);
            memberGroups = parsed.memberGroups;
        }

		/// <summary>
		/// Cloning each Vector2 array gives the copy independent vertices, since Vector2 is a value
		/// type.
		/// </summary>
		public GeometrySet Copy()
		{
			var copy = new GeometrySet();
			foreach (var kvp in memberGroups)
			{
				// A group whose array is null stays null in the copy.
				copy.memberGroups.Add(kvp.Key, kvp.Value == null ? null : (Vector2[])kvp.Value.Clone());
			}

			return copy;
		}

		public void WriteXml(XmlElement element)
		{
			var xml = element.OwnerDocument;
			XmlTransformer.AddElement(element, "Groups", Serialize());
		}

		public void ReadXml(XmlElement element)
		{
			var xml = element.OwnerDocument;

			foreach (XmlNode node in element)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					var child = (XmlElement)node;

					switch (node.Name)
					{
						case "Groups":
                            memberGroups = null;
							Deserialize(XmlTransformer.ReadElementString(child));
							break;
					}
				}
			}
		}
	}
}
