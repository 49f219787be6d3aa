/*
 * Holds a start colour and an end colour, picks random colours between them, and shows them as two
 * editable colour properties in a property grid. The spread is stored as eight bytes. The
 * expandable converter lets the grid open the spread to its Start and End, and ToString gives the
 * fixed caption shown while it is collapsed.
 */
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColorSpread : IBinarySerializable
    {
        /// <summary>
        /// Because these are fields, they can be passed by ref to Mathematics.RandomColor and have
        /// single channels set in place. A property would return a copy of the Color struct
        /// instead.
        /// </summary>
        internal Color memberStart;
        internal Color memberEnd;

        #region Class Methods

        /// <summary>
        /// Default constuctor
        /// </summary>
        public ColorSpread() { }

        /// <summary>
        /// Creates a spread range
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public ColorSpread(Color start, Color end)
        {
            memberStart = start;
            memberEnd = end;
        }

        #endregion

        #region Initial Properties

        /// <summary>
        /// Gets or sets the lower spread value
        /// </summary>
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DisplayName("Begin")]
        [Description("The lowerbound value in the spread")]
        [Category("Information")]
        public Color Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        /// <summary>
        /// Gets or sets the upper spread value
        /// </summary>
        [Browsable(true)]
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Description("The upperbound value in the spread")]
        [Category("Information")]
        [DisplayName("End")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public Color End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        #endregion

        #region Public Methods

        public ColorSpread Copy()
        {
            // Color is a value type, so the new spread shares no state with this one.
            return new ColorSpread(memberStart, memberEnd);
        }

        /// <summary>
        /// Gets a random color from the spread range
        /// </summary>
        public Color Random()
        {
            // Both bounds are passed by ref, which gives the callee direct access to this spread's
            // own fields rather than to copies.
            return Mathematics.RandomColor(ref memberStart, ref memberEnd);
        }

        #endregion

        #region Serialize/Deserialize

        public void BinarySerialize(BinaryWriter writer)
        {
            // Each colour is written as A, R, G, B, the same order ReadColor reads. Either
            // colour's four bytes can therefore also be read back with ReadColor.
            writer.Write(this.memberStart.A);
            writer.Write(this.memberStart.R);
            writer.Write(this.memberStart.G);
            writer.Write(this.memberStart.B);
            writer.Write(this.memberEnd.A);
            writer.Write(this.memberEnd.R);
            writer.Write(this.memberEnd.G);
            writer.Write(this.memberEnd.B);
        }

        public void BinaryDeserialize(BinaryReader reader)
        {
            // Reads the eight bytes in the order they were written, overwriting both colours
            // channel by channel.
            this.memberStart.A = reader.ReadByte();
            this.memberStart.R = reader.ReadByte();
            this.memberStart.G = reader.ReadByte();
            this.memberStart.B = reader.ReadByte();
            this.memberEnd.A = reader.ReadByte();
            this.memberEnd.R = reader.ReadByte();
            this.memberEnd.G = reader.ReadByte();
            this.memberEnd.B = reader.ReadByte();
        }

        #endregion

        /// <summary>
        /// Gets a fixed display text for the spread
        /// </summary>
        public override string ToString()
        {
            return "Color Spread";
        }
    }
}
