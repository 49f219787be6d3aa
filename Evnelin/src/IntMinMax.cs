using System;
using System.ComponentModel;
using System.IO;
using Evnelin;

namespace Evnelin {
	/// <summary>
	/// Holds an integer range as a minimum and a maximum.
	/// </summary>
	public class IntMinMax : IBinarySerializable {
		internal int memberMinimum;
		internal int memberMaximum;


		public IntMinMax() {
				
		}

		public IntMinMax(int minimum, int maximum) {
			this.memberMinimum = minimum;
			this.memberMaximum = maximum;
		}

        [Description("The lowerbound value of the spread.")]
        [DisplayName("Begin")]
        [Category("Information")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int Minimum {
			get {
				return memberMinimum;
			}
			set {
				memberMinimum = value;
			}
		}
		

        [Category("Information")]
        [Description("The upperbound value of the spread.")]
        [DisplayName("Maximum")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int Maximum {
			get {
				return memberMaximum;
			}
			set {
				memberMaximum = value;
			}
		}

        /// <summary>
        /// Returns a random value in the spread.
        /// </summary>
        public int Random() {
            // If Maximum is below Minimum, Math.Max collapses the upper bound to Minimum.
            return Evnelin.Mathematics.Random.Next(memberMinimum, Math.Max(memberMinimum, memberMaximum));
		}

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public virtual IntMinMax Copy()
		{
			return new IntMinMax(
					memberMinimum,
					memberMaximum
			);
		}

        /// <summary>
        /// Serialize the values in Binary format.
        /// </summary>
        /// <param name="writer">BinaryWriter</param>
        public void BinarySerialize(BinaryWriter writer)
        {
			// Writes Minimum, then Maximum; BinaryDeserialize reads them back in the same order.
			writer.Write(memberMinimum);
			writer.Write(memberMaximum);
        }

        /// <summary>
        /// Deserialize from Binary format.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void BinaryDeserialize(BinaryReader reader)
        {
			memberMinimum = reader.ReadInt32();
			memberMaximum = reader.ReadInt32();
        }

        /// <summary>
        /// Information that identifies the class.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return "Integer MinMax";
        }
    }
}
