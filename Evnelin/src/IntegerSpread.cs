/*
 * Represents an integer range with a start and an end. The range can be edited through a property
 * grid, copied, written to or read from a binary stream, and sampled for a random value. No order
 * is enforced between the two bounds, so Start may be greater than End.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Evnelin
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class IntegerSpread : IBinarySerializable
    {
        public IntegerSpread()
        {
        }

        public IntegerSpread(int start, int end)
        {
            memberStart = start;
            memberEnd = end;
        }

        /// <summary>
        /// Gets or sets the lowerbound value of the spread.
        /// </summary>
        [Description("The lowerbound value of the spread."), DefaultValue(0), DisplayName("Begin"), Category("Information"), Browsable(true)]
        public int Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        /// <summary>
        /// Gets or sets the upperbound value of the spread.
        /// </summary>
        [Description("The upperbound value of the spread."), DisplayName("End"), DefaultValue(0), Category("Information"), Browsable(true)]
        public int End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }


        /// <summary>
        /// Passes Start as the lower bound and the larger of Start and End as the upper bound. A
        /// spread from 5 to 2 therefore gives 5 for both bounds instead of an inverted range.
        /// </summary>
        public int Random()
        {
            return Mathematics.Random.Next(memberStart, Math.Max(memberStart, memberEnd));
        }

        public virtual IntegerSpread Copy()
        {
            return new IntegerSpread(memberStart, memberEnd);
        }


        /// <summary>
        /// Writes Start and then End as two 32-bit integers. BinaryDeserialize reads them back in
        /// that same order, so the two methods must change together.
        /// </summary>
        public void BinarySerialize(BinaryWriter writer)
        {
            writer.Write(memberStart);
            writer.Write(memberEnd);
        }

        public void BinaryDeserialize(BinaryReader reader)
        {
            memberStart = reader.ReadInt32();
            memberEnd = reader.ReadInt32();
        }

        public override string ToString()
        {
            return "Integer Spread";
        }

        internal int memberStart;
        internal int memberEnd;
    }
}
