/*
 * A pair of Vector2 bounds that yields random vectors between them, shown as an expandable group
 * in a property grid and stored as four floats. Random draws X from the two X bounds and Y from
 * the two Y bounds separately.
 */
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;

namespace Evnelin
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Vector2Spread : IBinarySerializable
	{
		internal Vector2 memberStart;
		[Browsable(true),DisplayName("Begin"),Description("The lowerbound value in the spread"),Category("Information"),DefaultValue(typeof(Vector2), "0,0")]
		public Vector2 Start
		{
			get { return memberStart; }
			set { memberStart = value; }
		}

		internal Vector2 memberEnd;
		[DisplayName("End"),DefaultValue(typeof(Vector2), "0,0"),Description("The upperbound value in the spread"),Browsable(true),Category("Information")]
		public Vector2 End
		{
			get { return memberEnd; }
			set { memberEnd = value; }
		}

		public Vector2Spread() { }
		public Vector2Spread(Vector2 start, Vector2 end)
		{
			memberStart = start;
			memberEnd = end;
		}

		public Vector2Spread Copy()
		{
			return new Vector2Spread(memberStart, memberEnd);
		}

		public Vector2 Random()
		{
			return new Vector2(
				Mathematics.RandomFloat(memberStart.X, memberEnd.X),
				Mathematics.RandomFloat(memberStart.Y, memberEnd.Y));
		}

		/// <summary>
		/// Writes start X, start Y, end X, end Y; BinaryDeserialize reads them back in this same
		/// order, so the two methods must change together.
		/// </summary>
		public void BinarySerialize(BinaryWriter writer)
		{
			writer.Write(memberStart.X);
			writer.Write(memberStart.Y);
			writer.Write(memberEnd.X);
			writer.Write(memberEnd.Y);
		}

		public void BinaryDeserialize(BinaryReader reader)
		{
			memberStart.X = reader.ReadSingle();
			memberStart.Y = reader.ReadSingle();
			memberEnd.X = reader.ReadSingle();
			memberEnd.Y = reader.ReadSingle();
		}

		public override string ToString()
		{
			// The fixed text is what a property grid shows on the collapsed row; the bounds appear
			// in the expanded rows.
			return "Vector2 Spread";
		}
	}
}
