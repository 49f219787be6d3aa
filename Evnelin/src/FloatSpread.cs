using System.ComponentModel;
using System.IO;

namespace Evnelin
{
    /// <summary>
    /// A class which defines a range of floating point (<see cref="T:System.Single">float</see>) values.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FloatSpread : IBinarySerializable
    {
        /// <summary>
        /// The fields are internal, so code elsewhere in the assembly can change them without going
        /// through Start and End. ExpandableObjectConverter lets a property grid expand the spread
        /// into Begin and End.
        /// </summary>
        internal float memberStart, memberEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.FloatSpread"/> class.
        /// </summary>
        public FloatSpread()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.FloatSpread"/> class. Uses specified start and end values.
        /// </summary>
        /// <param name="start">The starting value.</param>
        /// <param name="end">The ending value.</param>
        public FloatSpread(float start, float end)
        {
            memberStart = start;
            memberEnd = end;
        }

        /// <summary>
        /// Gets or sets the start of the spread.
        /// </summary>
        [Category("Information")]
        [Description("The lowerbound value in the spread")]
        [Browsable(true)]

        [DisplayName("Begin")]
        [DefaultValue(0.0f)]
        public float Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        /// <summary>
        /// Gets or sets the end of the spread.
        /// </summary>
        [Category("Information")]
        [Description("The upperbound value in the spread")]
        [Browsable(true)]

        [DisplayName("End")]
        [DefaultValue(0.0f)]
        public float End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        /// <summary>
        /// Returns a random value within the range.
        /// </summary>
        /// <returns></returns>
        public float Random()
        {
            // The upper bound is raised to at least Start, so an End below Start collapses the
            // spread to Start. For example, Start 5 and End 2 call RandomFloat(5, 5).
            return Mathematics.RandomFloat(memberStart, System.Math.Max(memberStart, memberEnd));
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public FloatSpread Copy()
        {
            return new FloatSpread(memberStart, memberEnd);
        }

        /// <summary>
        /// Writes the state of the current instance to a binary stream.
        /// </summary>
        /// <param name="writer"></param>
        public void BinarySerialize(BinaryWriter writer)
        {
            // Eight bytes: Start, then End, as 32-bit floats, read back in the same order by
            // BinaryDeserialize.
            writer.Write(memberStart);
            writer.Write(memberEnd);
        }

        /// <summary>
        /// Reads the state of the current instance from a binary stream.
        /// </summary>
        /// <param name="reader"></param>
        public void BinaryDeserialize(BinaryReader reader)
        {
            memberStart = reader.ReadSingle();
            memberEnd = reader.ReadSingle();
        }

        /// <summary>
        /// Returns a <see cref="System.String">string</see> representing the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String">string</see> equal to Float Spread.
        /// </returns>
        public override string ToString()
        {
            // This returns a fixed label, not the values.
            return "Float Spread";
        }
    }
}
