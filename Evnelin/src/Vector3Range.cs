using System;
using System.IO;
using System.ComponentModel;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    ///   A class which defines a range of <see cref="Vector3">Vectors (3D)</see>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Vector3Range
    {
        internal Vector3 memberStart;
        internal Vector3 memberEnd;

        internal InterpolationMethod memberInterpolationMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.Vector3Range"/> class.
        /// </summary>
        public Vector3Range() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.Vector3Range"/> class. Specific to the given parameters.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public Vector3Range(Vector3 start, Vector3 end)
        {
            memberStart = start;
            memberEnd = end;
            // This sets Linear; the parameterless constructor leaves the method at the enum's zero
            // value.
            memberInterpolationMethod = InterpolationMethod.Linear;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.Vector3Range"/> class.  Specific to the given parameters.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="method">The method.</param>
        public Vector3Range(Vector3 start, Vector3 end, InterpolationMethod method)
        {
            memberStart = start;
            memberEnd = end;
            memberInterpolationMethod = method;
        }

        /// <summary>
        /// Gets or sets the start value in the range.
        /// </summary>
        [Category("Information")]
        [Description("The starting value in the range")]
        [Browsable(true)]

        [DisplayName("1. Start")]
        [DefaultValue(typeof(Vector3), "0,0")]
        public Vector3 Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        /// <summary>
        /// Gets or sets the end value in the range.
        /// </summary>
        [Category("Information")]
        [Description("The ending value in the range")]
        [Browsable(true)]

        [DisplayName("2. End")]
        [DefaultValue(typeof(Vector3), "0,0")]
        public Vector3 End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        /// <summary>
        /// Gets or sets the interpolation method used to interpolate values from the range.
        /// </summary>
        [Category("Information")]
        [Description("The method used to interpolate between the start and end values")]
        [Browsable(true)]

        [DisplayName("3. Interpolation Method")]
        [DefaultValue(InterpolationMethod.Linear)]
        public InterpolationMethod InterpolationMethod
        {
            get { return memberInterpolationMethod; }
            set { memberInterpolationMethod = value; }
        }

        /// <summary>
        /// Writes the state of the current instance to a binary stream.
        /// </summary>
        /// <param name="writer"></param>
        public void BinarySerialize(BinaryWriter writer)
        {
            // Layout is start X, Y, Z, end X, Y, Z as 32-bit floats, then the method as a
            // 32-bit int. BinaryDeserialize reads the same order.
            writer.Write(memberStart.X);
            writer.Write(memberStart.Y);
            writer.Write(memberStart.Z);

            writer.Write(memberEnd.X);
            writer.Write(memberEnd.Y);
            writer.Write(memberEnd.Z);

            writer.Write((int)memberInterpolationMethod);
        }

        /// <summary>
        /// Reads the state of the current instance from a binary stream.
        /// </summary>
        /// <param name="reader"></param>
        public void BinaryDeserialize(BinaryReader reader)
        {
            memberStart.X = reader.ReadSingle();
            memberStart.Y = reader.ReadSingle();
            memberStart.Z = reader.ReadSingle();

            memberEnd.X = reader.ReadSingle();
            memberEnd.Y = reader.ReadSingle();
            memberEnd.Z = reader.ReadSingle();

            memberInterpolationMethod = (InterpolationMethod)reader.ReadInt32();
        }

        /// <summary>
        /// Interpolates between the current instances' start and end vectors.
        /// </summary>
        /// <param name="current">The value of the vector. Must not be greater than totalTime.</param>
        /// <param name="totalTime">The total duration of the interpolation process.</param>
        /// <returns></returns>
        public Vector3 Interpolate(int current, int totalTime)
        {
            // For example, current 30 and totalTime 120 give 0.25. With totalTime 0, a positive
            // current gives infinity, which clamps to 1, but a zero current gives NaN, which
            // passes both clamps unchanged.
            float progress = (float)current / (float)totalTime;
            // Clamp the number between 0 and 1 (because interpolation only works between those)
            progress = progress > 1f ? 1f : progress;
            progress = progress < 0f ? 0f : progress;

            float startX = memberStart.X;
            float startY = memberStart.Y;
            float startZ = memberStart.Z;

            float endX = memberEnd.X;
            float endY = memberEnd.Y;
            float endZ = memberEnd.Z;

            float lerpX, lerpY, lerpZ;

            switch (memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    lerpX = startX + ((endX - startX) * progress);
                    lerpY = startY + ((endY - startY) * progress);
                    lerpZ = startZ + ((endZ - startZ) * progress);
                    break;
                case InterpolationMethod.Cubic:
                    // Smoothstep, 3t² - 2t³, eases in and out: 0.5 stays 0.5, and 0.25 becomes
                    // 0.15625.
                    progress = progress * progress * (3f - 2f * progress);
                    lerpX = startX + ((endX - startX) * progress);
                    lerpY = startY + ((endY - startY) * progress);
                    lerpZ = startZ + ((endZ - startZ) * progress);
                    break;
                case InterpolationMethod.CubicToLinear:
                    // Hermite with a start tangent of 0 leaves the start flat. The end tangent is
                    // the end value itself, not the span between start and end.
                    lerpX = MathHelper.Hermite(startX, 0f, endX, endX, progress);
                    lerpY = MathHelper.Hermite(startY, 0f, endY, endY, progress);
                    lerpZ = MathHelper.Hermite(startZ, 0f, endZ, endZ, progress);
                    break;
                case InterpolationMethod.LinearToCubic:
                    // This mirrors CubicToLinear: it leaves the start with a tangent equal to the
                    // end value and arrives flat.
                    lerpX = MathHelper.Hermite(startX, endX, endX, 0f, progress);
                    lerpY = MathHelper.Hermite(startY, endY, endY, 0f, progress);
                    lerpZ = MathHelper.Hermite(startZ, endZ, endZ, 0f, progress);
                    break;
                // An unknown method value, such as an out-of-range int read back from a stream,
                // yields the zero vector rather than either end.
                default:
                    lerpX = 0f;
                    lerpY = 0f;
                    lerpZ = 0f;
                    break;
            }

            return new Vector3(lerpX, lerpY, lerpZ);
        }

        /// <summary>
        /// Returns an interpolated instance between the start and end vectors in the range.
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public Vector3 Interpolate(float amount)
        {
            // Same clamp and same four methods as the time-based overload; both overloads must be
            // kept in step.
            amount = amount > 1f ? 1f : amount;
            amount = amount < 0f ? 0f : amount;

            float startX = memberStart.X;
            float startY = memberStart.Y;
            float startZ = memberStart.Z;

            float endX = memberEnd.X;
            float endY = memberEnd.Y;
            float endZ = memberEnd.Z;

            float lerpX, lerpY, lerpZ;

            switch (memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    lerpX = startX + ((endX - startX) * amount);
                    lerpY = startY + ((endY - startY) * amount);
                    lerpZ = startZ + ((endZ - startZ) * amount);
                    break;
                case InterpolationMethod.Cubic:
                    amount = amount * amount * (3f - 2f * amount);
                    lerpX = startX + ((endX - startX) * amount);
                    lerpY = startY + ((endY - startY) * amount);
                    lerpZ = startZ + ((endZ - startZ) * amount);
                    break;
                case InterpolationMethod.CubicToLinear:
                    lerpX = MathHelper.Hermite(startX, 0f, endX, endX, amount);
                    lerpY = MathHelper.Hermite(startY, 0f, endY, endY, amount);
                    lerpZ = MathHelper.Hermite(startZ, 0f, endZ, endZ, amount);
                    break;
                case InterpolationMethod.LinearToCubic:
                    lerpX = MathHelper.Hermite(startX, endX, endX, 0f, amount);
                    lerpY = MathHelper.Hermite(startY, endY, endY, 0f, amount);
                    lerpZ = MathHelper.Hermite(startZ, endZ, endZ, 0f, amount);
                    break;
                default:
                    lerpX = 0f;
                    lerpY = 0f;
                    lerpZ = 0f;
                    break;
            }

            return new Vector3(lerpX, lerpY, lerpZ);
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public Vector3Range Copy()
        {
            // Vector3 is a value type, so the copy shares no state with this instance.
            return new Vector3Range(memberStart, memberEnd, memberInterpolationMethod);
        }

        /// <summary>
        /// Returns a positive random vector from the range.
        /// </summary>
        /// <returns>
        /// A random <see cref="Vector3">Vector (3D)</see>, taken from start and end.
        /// </returns>
        public Vector3 Random()
        {
            // Each axis is drawn on its own, and an axis whose end is below its start stays at the
            // start value.
            return new Vector3(
                Mathematics.RandomFloat(memberStart.X, System.Math.Max(memberStart.X, memberEnd.X)),
                Mathematics.RandomFloat(memberStart.Y, System.Math.Max(memberStart.Y, memberEnd.Y)),
                Mathematics.RandomFloat(memberStart.Z, System.Math.Max(memberStart.Z, memberEnd.Z)));
        }

        /// <summary>
        /// Returns a <see cref="System.String">String</see> that represents the current instance.
        /// </summary>
        /// <returns>
        /// A string that represents the current instance.
        /// </returns>
        public override string ToString()
        {
            // This returns a fixed label, not the values.
            return "Vector3 Range";
        }

    }
}
