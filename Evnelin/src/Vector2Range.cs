/*
 * Describes two 2D points and a curve between them, and produces points along that curve, random
 * points inside it, copies and a fixed-layout binary form. Both Interpolate overloads clamp
 * progress to 0..1 and share the same four curves. One takes elapsed and total time, the other a
 * ready fraction. The attributes let a property grid show the range as an expandable item with
 * numbered, ordered fields.
 */
namespace Evnelin
{
    using System.ComponentModel;
    using System.IO;
    using Microsoft.Xna.Framework;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Vector2Range
    {
        internal Vector2 memberStart;
        internal Vector2 memberEnd;
        internal InterpolationMethod memberInterpolationMethod;

        /// <summary>
        /// Leaves both points at (0,0) and the method at the enum's zero value.
        /// </summary>
        public Vector2Range()
        {
        }

        public Vector2Range(Vector2 start, Vector2 end)
        {
            this.memberStart = start;
            this.memberEnd = end;
            this.memberInterpolationMethod = InterpolationMethod.Linear;
        }

        public Vector2Range(Vector2 start, Vector2 end, InterpolationMethod method)
        {
            this.memberStart = start;
            this.memberEnd = end;
            this.memberInterpolationMethod = method;
        }

        [DisplayName("1. Start")]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Description("The starting value in the range")]
        [Category("Information")]
        [Browsable(true)]
        public Vector2 Start
        {
            get
            {
                return this.memberStart;
            }
            set
            {
                this.memberStart = value;
            }
        }

        [Category("Information")]
        [DisplayName("2. End")]
        [Description("The ending value in the range")]
        [Browsable(true)]
        [DefaultValue(typeof(Vector2), "0,0")]
        public Vector2 End
        {
            get
            {
                return this.memberEnd;
            }
            set
            {
                this.memberEnd = value;
            }
        }

        [DisplayName("3. Interpolation Method")]
        [Description("The method used to interpolate between the start and end values")]
        [Category("Information")]
        [Browsable(true)]
        [DefaultValue(InterpolationMethod.Linear)]
        public InterpolationMethod InterpolationMethod
        {
            get
            {
                return this.memberInterpolationMethod;
            }
            set
            {
                this.memberInterpolationMethod = value;
            }
        }

        /// <summary>
        /// Writes 20 bytes: start X, start Y, end X and end Y as 4-byte floats, then the method as
        /// a 4-byte int. BinaryDeserialize must read them in the same order.
        /// </summary>
        public void BinarySerialize(BinaryWriter writer)
        {
            writer.Write(this.memberStart.X);
            writer.Write(this.memberStart.Y);
            writer.Write(this.memberEnd.X);
            writer.Write(this.memberEnd.Y);
            writer.Write((int)this.memberInterpolationMethod);
        }

        public void BinaryDeserialize(BinaryReader reader)
        {
            this.memberStart.X = reader.ReadSingle();
            this.memberStart.Y = reader.ReadSingle();
            this.memberEnd.X = reader.ReadSingle();
            this.memberEnd.Y = reader.ReadSingle();
            // An int that matches no method is kept as-is, and Interpolate then returns (0,0).
            this.memberInterpolationMethod = (InterpolationMethod)reader.ReadInt32();
        }

        /// <summary>
        /// Progress is current / totalTime, clamped to 0..1. E.g. start (0,0), end (10,20), current
        /// 25 and totalTime 100 give 0.25, and Linear returns (2.5, 5). With totalTime 0, a
        /// positive current clamps to 1 and a negative one to 0, while a current of 0 gives NaN,
        /// which passes both clamps.
        /// </summary>
        public Vector2 Interpolate(int current, int totalTime)
        {
            float progress = (float)current / (float)totalTime;
            progress = progress > 1f ? 1f : progress;
            progress = progress < 0f ? 0f : progress;

            float startX = this.memberStart.X;
            float startY = this.memberStart.Y;
            float endX = this.memberEnd.X;
            float endY = this.memberEnd.Y;
            float x, y;
            switch (this.memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    x = startX + (endX - startX) * progress;
                    y = startY + (endY - startY) * progress;
                    break;
                case InterpolationMethod.Cubic:
                    // Smoothstep easing: 0.25 becomes 0.0625 * 2.5 = 0.15625, so the example above
                    // gives (1.5625, 3.125). The inputs 0, 0.5 and 1 map to themselves.
                    progress = progress * progress * (3 - 2 * progress);
                    x = startX + (endX - startX) * progress;
                    y = startY + (endY - startY) * progress;
                    break;
                case InterpolationMethod.CubicToLinear:
                    // Hermite curve with zero slope at the start, and the end value itself used as
                    // the slope at the end.
                    x = MathHelper.Hermite(startX, 0f, endX, endX, progress);
                    y = MathHelper.Hermite(startY, 0f, endY, endY, progress);
                    break;
                case InterpolationMethod.LinearToCubic:
                    // Mirror of the previous case: the end value is the slope at the start and the
                    // slope at the end is zero.
                    x = MathHelper.Hermite(startX, endX, endX, 0f, progress);
                    y = MathHelper.Hermite(startY, endY, endY, 0f, progress);
                    break;
                default:
                    x = 0f;
                    y = 0f;
                    break;
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// Uses the same curves as the time-based overload, but amount is already the fraction. It
        /// is clamped to 0..1, so 1.5 behaves like 1.
        /// </summary>
        public Vector2 Interpolate(float amount)
        {
            amount = amount > 1f ? 1f : amount;
            amount = amount < 0f ? 0f : amount;

            var startX = this.memberStart.X;
            var startY = this.memberStart.Y;
            var endX = this.memberEnd.X;
            var endY = this.memberEnd.Y;
            float x, y;
            switch (this.memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                    x = startX + (endX - startX) * amount;
                    y = startY + (endY - startY) * amount;
                    break;
                case InterpolationMethod.Cubic:
                    amount = amount * amount * (3 - 2 * amount);
                    x = startX + (endX - startX) * amount;
                    y = startY + (endY - startY) * amount;
                    break;
                case InterpolationMethod.CubicToLinear:
                    x = MathHelper.Hermite(startX, 0f, endX, endX, amount);
                    y = MathHelper.Hermite(startY, 0f, endY, endY, amount);
                    break;
                case InterpolationMethod.LinearToCubic:
                    x = MathHelper.Hermite(startX, endX, endX, 0f, amount);
                    y = MathHelper.Hermite(startY, endY, endY, 0f, amount);
                    break;
                default:
                    x = 0f;
                    y = 0f;
                    break;
            }
            return new Vector2(x, y);
        }

        public Vector2Range Copy()
        {
            // Vector2 is a struct, so the copy shares no state with this range.
            return new Vector2Range(memberStart, memberEnd, memberInterpolationMethod);
        }

        public Vector2 Random()
        {
            // Each axis is drawn on its own from start to end, and an axis whose end is below its
            // start stays at the start value.
            return new Vector2(Mathematics.RandomFloat(this.memberStart.X, System.Math.Max(this.memberStart.X, this.memberEnd.X)), Mathematics.RandomFloat(this.memberStart.Y, System.Math.Max(this.memberStart.Y, this.memberEnd.Y)));
        }

        /// <summary>
        /// Returns a fixed label, so a property grid shows this text on the collapsed row instead
        /// of the values.
        /// </summary>
        public override string ToString()
        {
            return "Vector2 Range";
        }
    }
}
