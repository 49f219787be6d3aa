/*
 * Extension methods that let a BinaryWriter write the engine's colors, vectors, rectangles, ranges
 * and serializable objects as flat binary fields. Plain values are written field by field in a
 * fixed order, so a matching reader must read the same fields in the same order with the same
 * types. Strings, attribute and geometry sets, worlds, blenders and layer effect collections first
 * write a boolean presence flag and stop after false, so the reader must check that flag before
 * reading anything else. Range, spread and timeline types pass the writer to their own
 * BinarySerialize and so decide their own layout.
 */
using System;
using System.IO;
using Evnelin.Controllers;
using Evnelin.Effects;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    public static class BinaryWriterExtensions
    {

        /// <summary>
        /// Writes four bytes with alpha first, then red, green and blue; a reader that reads red
        /// first would shift every channel.
        /// </summary>
        public static void Write(this BinaryWriter writer, Color color)
        {
            writer.Write(color.A);
            writer.Write(color.R);
            writer.Write(color.G);
            writer.Write(color.B);
        }

        public static void Write(this BinaryWriter writer, Vector2 vector)
        {
            writer.Write(vector.X);
            writer.Write(vector.Y);
        }

        public static void Write(this BinaryWriter writer, Rectangle rectangle)
        {
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }

        public static void Write(this BinaryWriter writer, Size size)
        {
            writer.Write(size.Width);
            writer.Write(size.Height);
        }

        public static void Write(this BinaryWriter writer, RectangleF rectangle)
        {
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }

        public static void Write(this BinaryWriter writer, Crop crop)
        {
            writer.Write(crop.Left);
            writer.Write(crop.Top);
            writer.Write(crop.Right);
            writer.Write(crop.Bottom);
        }

        /// <summary>
        /// Only the tick count is stored, as an 8-byte long, so new TimeSpan(ticks) restores the
        /// value exactly.
        /// </summary>
        public static void Write(this BinaryWriter writer, TimeSpan value)
        {
            writer.Write(value.Ticks);
        }

        /// <summary>
        /// Catches enums and other boxed values that have no closer overload; Convert.ToInt32
        /// stores them as a 4-byte int and throws OverflowException for values outside Int32 range,
        /// such as a long-based enum member above 2147483647.
        /// </summary>
        public static void Write(this BinaryWriter writer, ValueType value)
        {
            writer.Write(Convert.ToInt32(value));
        }

        /// <summary>
        /// Stored as the 36-character hyphenated text from ToString with a length prefix, so
        /// reading needs ReadString and Guid.Parse rather than 16 raw bytes.
        /// </summary>
        public static void Write(this BinaryWriter writer, Guid value)
        {
            writer.Write(value.ToString());
        }

        /// <summary>
        ///   Writes a string to a binary stream, saving a bit more time if the string is null.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        public static void WriteStringNullAware(this BinaryWriter writer, string value)
        {
            // A null value costs one byte; "ab" costs four with the default UTF-8 encoding: the
            // true flag, a one-byte length prefix and two character bytes.
            if (value == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            writer.Write(value);
        }

        public static void Write(this BinaryWriter writer, AttributeSet set)
        {
            if (set == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);

            // This isn't the most efficient way to serialize attribute sets, but it works for me.
            writer.Write(Utility.AttributesToString(set));
        }

        public static void Write(this BinaryWriter writer, GeometrySet set)
        {
            if (set == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);

            // This isn't the most efficient way to serialize geometry sets, either. 
            // But it works until a better way can be created.
            writer.Write(set.Serialize());
        }

        /// <summary>
        /// No flag is written for ranges, so the reader must already know a range follows and call
        /// the matching BinaryDeserialize; FloatSpread, for example, writes its start and end as
        /// two floats.
        /// </summary>
        public static void Write(this BinaryWriter writer, FloatRange range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, ColorRange range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, ColorSpread range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, FloatSpread range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, IntegerRange range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, IntegerSpread range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, Vector2Range range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, Vector2Spread range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, Vector3Range range)
        {
            range.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, CurveTimeline timeline)
        {
            timeline.BinarySerialize(writer);
        }

        /// <summary>
        /// The flag comes before the world's own data, so a reader must read the boolean first and
        /// create a world only when it is true.
        /// </summary>
        public static void Write(this BinaryWriter writer, World world)
        {
            if (world == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            world.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, Blender blender)
        {
            if (blender == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            blender.BinarySerialize(writer);
        }

        public static void Write(this BinaryWriter writer, LayerEffectCollection layerEffects)
        {
            if (layerEffects == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            layerEffects.BinarySerialize(writer);
        }

    }
}
