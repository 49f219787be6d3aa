/*
 * Describes a start and end color plus an interpolation method, and produces a color between them
 * or a random color between them. Both Interpolate overloads clamp their position to 0..1, scale
 * each channel to 0..1, and blend channel by channel with the chosen curve. BinarySerialize and
 * BinaryDeserialize read and write the same fixed layout, so their order must change together. The
 * attributes and ToString tailor how a property grid shows and edits the range.
 */
using System;
using System.Xml;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Evnelin;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid open this object and edit Start, End and
    /// InterpolationMethod as child rows.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ColorRange
        : IBinarySerializable
    {
        #region Constructors

        /// <summary>
        /// Leaves both colors at default(Color), all channels zero, and the method at the enum's
        /// zero value.
        /// </summary>
        public ColorRange() { }

        /// <summary>
        /// Without an explicit method, this overload uses Linear.
        /// </summary>
        public ColorRange(Color start, Color end)
        {
            memberStart = start;
            memberEnd = end;
            memberInterpolationMethod = InterpolationMethod.Linear;
        }

        public ColorRange(Color start, Color end, InterpolationMethod method)
        {
            memberStart = start;
            memberEnd = end;
            memberInterpolationMethod = method;
        }

        #endregion

        #region Accesors (XmlAttribute)

        /// <summary>
        /// The numeric prefixes in the display names make a property grid's alphabetical sort list
        /// start, end, then method.
        /// </summary>
        [DisplayName("1. Start")]
        [Description("The starting value in the range")]
        [Category("Information")]
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        public Microsoft.Xna.Framework.Color Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        [DisplayName("2. End")]
        [Description("The ending value in the range")]
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Browsable(true)]
        [Category("Information")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public Microsoft.Xna.Framework.Color End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        [DisplayName("3. Interpolation Method")]
        [Description("The method used to interpolate between the start and end values")]
        [DefaultValue(InterpolationMethod.Linear)]
        [Browsable(true)]
        [Category("Information")]
        public InterpolationMethod InterpolationMethod
        {
            get { return memberInterpolationMethod; }
            set { memberInterpolationMethod = value; }
        }

        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// Layout is 12 bytes: start as A, R, G, B bytes, end in the same order, then the method as
        /// an Int32. BinaryDeserialize reads this exact order back.
        /// </summary>
        public void BinarySerialize(System.IO.BinaryWriter writer)
        {
            writer.Write(memberStart.A);
            writer.Write(memberStart.R);
            writer.Write(memberStart.G);
            writer.Write(memberStart.B);
            writer.Write(memberEnd.A);
            writer.Write(memberEnd.R);
            writer.Write(memberEnd.G);
            writer.Write(memberEnd.B);
            writer.Write((Int32)memberInterpolationMethod);
        }

        public void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            memberStart.A = reader.ReadByte();
            memberStart.R = reader.ReadByte();
            memberStart.G = reader.ReadByte();
            memberStart.B = reader.ReadByte();

            memberEnd.A = reader.ReadByte();
            memberEnd.R = reader.ReadByte();
            memberEnd.G = reader.ReadByte();
            memberEnd.B = reader.ReadByte();

            // An Int32 with no matching enum member is stored as read and falls through to the
            // default branch when interpolating.
            memberInterpolationMethod = (InterpolationMethod)reader.ReadInt32();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Turns elapsed and total time into a fraction, then blends like the Single overload.
        /// Example: current 30, totalTime 120 gives 0.25. A positive current with totalTime 0
        /// divides to infinity and clamps to 1.
        /// </summary>
        public Color Interpolate(Int32 current, Int32 totalTime)
        {
            Single delta = (Single)current / (Single)totalTime;
            delta = (delta > 1) ? 1 : delta;
            delta = (delta < 0) ? 0 : delta;

            // Channels are moved from bytes 0..255 to 0..1 so they blend as fractions and fit the
            // float Color constructor.
            Single startRed = (Single)memberStart.R / 255.0f;
            Single startGreen = (Single)memberStart.G / 255.0f;
            Single startBlue = (Single)memberStart.B / 255.0f;
            Single startAlpha = (Single)memberStart.A / 255.0f;

            Single endRed = (Single)memberEnd.R / 255.0f;
            Single endGreen = (Single)memberEnd.G / 255.0f;
            Single endBlue = (Single)memberEnd.B / 255.0f;
            Single endAlpha = (Single)memberEnd.A / 255.0f;

            Single red, green, blue, alpha;

            switch (memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    // Example: start red 0, end red 255, delta 0.25 gives 0.25, which comes back
                    // as a red byte of about 64.
                    red = startRed + ((endRed - startRed) * delta);
                    green = startGreen + ((endGreen - startGreen) * delta);
                    blue = startBlue + ((endBlue - startBlue) * delta);
                    alpha = startAlpha + ((endAlpha - startAlpha) * delta);
                    break;

                case InterpolationMethod.Cubic:
                    // Smoothstep curve that is flat at both ends. Example: delta 0.25 becomes
                    // 0.0625 × 2.5 = 0.15625.
                    delta = delta * delta * (3 - 2 * delta);
                    red = startRed + ((endRed - startRed) * delta);
                    green = startGreen + ((endGreen - startGreen) * delta);
                    blue = startBlue + ((endBlue - startBlue) * delta);
                    alpha = startAlpha + ((endAlpha - startAlpha) * delta);
                    break;

                case InterpolationMethod.CubicToLinear:
                    // Hermite with tangent 0 at the start and tangent equal to the end value at
                    // the end. It still returns the start at 0 and the end at 1.
                    red = MathHelper.Hermite(startRed, 0, endRed, endRed, delta);
                    green = MathHelper.Hermite(startGreen, 0, endGreen, endGreen, delta);
                    blue = MathHelper.Hermite(startBlue, 0, endBlue, endBlue, delta);
                    alpha = MathHelper.Hermite(startAlpha, 0, endAlpha, endAlpha, delta);
                    break;

                case InterpolationMethod.LinearToCubic:
                    // The mirror of CubicToLinear: the tangent equals the end value at the start
                    // and is 0 at the end.
                    red = MathHelper.Hermite(startRed, endRed, endRed, 0, delta);
                    green = MathHelper.Hermite(startGreen, endGreen, endGreen, 0, delta);
                    blue = MathHelper.Hermite(startBlue, endBlue, endBlue, 0, delta);
                    alpha = MathHelper.Hermite(startAlpha, endAlpha, endAlpha, 0, delta);
                    break;

                default:
                    // An unrecognised method yields opaque black.
                    red = 0;
                    green = 0;
                    blue = 0;
                    alpha = 1;
                    break;
            }

            return new Microsoft.Xna.Framework.Color(red, green, blue, alpha);
        }

        /// <summary>
        /// Takes the blend position directly as a fraction. Out-of-range values clamp, so -0.5 acts
        /// as 0 and 2 acts as 1. The curve branches match the time-based overload and must be kept
        /// in step with it.
        /// </summary>
        public Color Interpolate(Single amount)
        {
            amount = (amount > 1) ? 1 : amount;
            amount = (amount < 0) ? 0 : amount;

            Single startRed = (Single)memberStart.R / 255.0f;
            Single startGreen = (Single)memberStart.G / 255.0f;
            Single startBlue = (Single)memberStart.B / 255.0f;
            Single startAlpha = (Single)memberStart.A / 255.0f;

            Single endRed = (Single)memberEnd.R / 255.0f;
            Single endGreen = (Single)memberEnd.G / 255.0f;
            Single endBlue = (Single)memberEnd.B / 255.0f;
            Single endAlpha = (Single)memberEnd.A / 255.0f;

            Single red, green, blue, alpha;

            switch (memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    red = startRed + ((endRed - startRed) * amount);
                    green = startGreen + ((endGreen - startGreen) * amount);
                    blue = startBlue + ((endBlue - startBlue) * amount);
                    alpha = startAlpha + ((endAlpha - startAlpha) * amount);
                    break;

                case InterpolationMethod.Cubic:
                    amount = amount * amount * (3 - 2 * amount);
                    red = startRed + ((endRed - startRed) * amount);
                    green = startGreen + ((endGreen - startGreen) * amount);
                    blue = startBlue + ((endBlue - startBlue) * amount);
                    alpha = startAlpha + ((endAlpha - startAlpha) * amount);
                    break;

                case InterpolationMethod.CubicToLinear:
                    red = MathHelper.Hermite(startRed, 0, endRed, endRed, amount);
                    green = MathHelper.Hermite(startGreen, 0, endGreen, endGreen, amount);
                    blue = MathHelper.Hermite(startBlue, 0, endBlue, endBlue, amount);
                    alpha = MathHelper.Hermite(startAlpha, 0, endAlpha, endAlpha, amount);
                    break;

                case InterpolationMethod.LinearToCubic:
                    red = MathHelper.Hermite(startRed, endRed, endRed, 0, amount);
                    green = MathHelper.Hermite(startGreen, endGreen, endGreen, 0, amount);
                    blue = MathHelper.Hermite(startBlue, endBlue, endBlue, 0, amount);
                    alpha = MathHelper.Hermite(startAlpha, endAlpha, endAlpha, 0, amount);
                    break;

                default:
                    red = 0;
                    green = 0;
                    blue = 0;
                    alpha = 1;
                    break;
            }

            return new Microsoft.Xna.Framework.Color(red, green, blue, alpha);
        }

        public ColorRange Copy()
        {
            // Color is a struct, so the new range gets its own copies of both colors.
            return new ColorRange(memberStart, memberEnd, memberInterpolationMethod);
        }

        public Color Random()
        {
            // Both endpoint fields are passed by reference to the shared random-color helper.
            return Mathematics.RandomColor(ref this.memberStart, ref this.memberEnd);
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // This fixed label is what a property grid shows on the collapsed row.
            return "Color Range";
        }

        #endregion

        #region Members

        /// <summary>
        /// These fields are internal so other engine code can read and write the values without the
        /// properties.
        /// </summary>
        internal Color memberStart;
        internal Color memberEnd;
        internal InterpolationMethod memberInterpolationMethod;

        #endregion
    }
}
